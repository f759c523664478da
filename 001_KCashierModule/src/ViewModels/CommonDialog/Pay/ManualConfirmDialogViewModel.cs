/*
 * Confirms a payment by hand. The cashier's password is validated with the server, then a payment
 * with the fixed operate "3.2" is sent synchronously for the code received at navigation. On
 * success the serialized response becomes the OK dialog result and the close action runs. On any
 * failure the server message is shown and the input is refocused and selected for retyping.
 * OnNavigatedTo fills the model from BasePayModel plus the amount and code parameters.
 */
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.CommonDialog.Pay;
using K.CashierModule.Views.CommonDialog.Pay;
using K.Core.Common;
using K.Model.Requests;
using K.Model.Responses;
using Mapster;
using Newtonsoft.Json;
using System;
using System.Windows.Controls;

namespace K.CashierModule.ViewModels.CommonDialog.Pay
{
    public class ManualConfirmDialogViewModel : BasePayViewModel
    {
        #region 变量属性

        /// <summary>
        /// 当前View
        /// </summary>
        private ManualConfirmDialog CurrentView;

        /// <summary>
        /// 手工确认数据模型
        /// </summary>
        public ManualConfirmDialogModel ManualConfirmDialogModel { get; set; }

        #endregion

        #region 构造函数
        public ManualConfirmDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {

        }
        #endregion

        #region 页面加载
        /// <summary>
        /// 页面加载
        /// </summary>
        public void LoadMethod(ManualConfirmDialog obj)
        {
            //获取当前页面
            CurrentView = obj;
            // 自动聚焦文本  
            CurrentView.txt.Focus();

            // 全选文本  
            CurrentView.txt.SelectAll();
        }
        #endregion

        #region 支付确定

        /// <summary>
        /// 确定
        /// </summary>
        public override bool Enter(Action action)
        {
            // 判断是否输入了密码
            if (VilidPassWord())
            {
                #region 非现金支付
                var model = new PayModel
                {
                    token = GlobalClass.User.Token,
                    operate = "3.2",
                    code = ManualConfirmDialogModel.Code,
                    scene = ManualConfirmDialogModel.Scene,
                };
                // Both server calls block the calling thread. The payment is attempted only after
                // the password check passes.
                var response = dataService.OrderPay(model);
                #endregion

                string result = JsonConvert.SerializeObject(response);
                // DialogParameters is built from a query-style string where & separates entries.
                // Any & in the JSON is swapped for ~# so the whole response stays one value.
                result = result.Replace("&", "~#");
                #region 执行相关操作
                if (response?.Code == CodeType.Success) // 支付成功
                {
                    DialogResult = new DialogResult(ButtonResult.OK,
                            new DialogParameters($"result={result}"));

                    action?.Invoke();
                }
                else // 支付失败
                {
                    ManualConfirmDialogModel.TipTxt = response?.Message;

                    // 自动聚焦文本  
                    CurrentView.txt.Focus();

                    // 全选文本  
                    CurrentView.txt.SelectAll();
                }
                #endregion
            }
            // Always false, on success too. Closing is left to the action invoked after a
            // successful payment.
            return false;
        }

        /// <summary>
        ///  验证密码
        /// </summary>
        /// <returns></returns>
        private bool VilidPassWord()
        {
            var result = false;
            // The model's Input holds the password, checked together with the logged-in user's
            // token.
            var response = dataService.ValidPassword(GlobalClass.User.Token, ManualConfirmDialogModel.Input);


            #region 执行相关操作
            if (response?.Code == CodeType.Success)
            {
                result = true;

            }
            else
            {

                // A null response leaves TipTxt null, so no message shows, but the input is still
                // refocused and selected.
                ManualConfirmDialogModel.TipTxt = response?.Message;

                // 自动聚焦文本  
                CurrentView.txt.Focus();

                // 全选文本  
                CurrentView.txt.SelectAll();
            }
            #endregion

            return result;
        }
        #endregion

        #region 导航传值

        /// <summary>
        /// 导航传值
        /// </summary>
        /// <param name="navigationContext"></param>
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            // Mapped from the shared BasePayModel, then overridden by amount and code when
            // present. Enter pays against code.
            ManualConfirmDialogModel = BasePayModel.Adapt<ManualConfirmDialogModel>();
            if (navigationContext.Parameters.TryGetValue("amount", out string amount))
            {
                ManualConfirmDialogModel.Amt = amount;
            }
            if (navigationContext.Parameters.TryGetValue("code", out string code))
            {
                ManualConfirmDialogModel.Code = code;
            }

        }
        #endregion
    }
}
