/*
 * Shows a voucher payment failure and lets the cashier retry it. OnDialogOpened stores the title
 * and message, an optional JSON product list and the retry settings (eventtype, isreturn,
 * curscene). Ok packs those settings into a MessageManager, publishes it through CommonActionEvent
 * and reads the outcome back from the same object. On success the dialog closes with Yes and the
 * result data as JSON; on failure it stays open and shows the new message. Close ends the dialog
 * with Cancel.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// 券支付失败弹窗：确定时按 eventtype 发 CommonActionEvent 重新支付，成功则带回支付结果
    /// </summary>
    public class VoucherPayFailViewModel : BaseViewModel, IDialogAware
    {
        #region 字段
        private EventsType eventType;
        private string isReturn;
        private string curScene;
        #endregion

        #region 属性
        public VoucherPayFailModel VoucherPayFailModel { get; set; }

        public string Title => VoucherPayFailModel.Title;

        public event Action<IDialogResult> RequestClose;

        public DelegateCommand OkCommand { get; set; }

        public DelegateCommand CloseCommand { get; set; }
        #endregion

        #region 构造
        public VoucherPayFailViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            VoucherPayFailModel = new VoucherPayFailModel();
            OkCommand = new DelegateCommand(Ok);
            CloseCommand = new DelegateCommand(Close);
        }
        #endregion

        #region 方法
        /// <summary>
        /// 重新支付
        /// </summary>
        private void Ok()
        {
            VoucherPayFailModel.IsCommiteWait = true;
            // Only the exact string "1" makes IsReturn true; a missing or different value gives
            // false.
            var mr = new MessageManager() { Type = eventType, IsReturn = isReturn == "1", Iscurscene = curScene };
            eventAggregator.GetEvent<CommonActionEvent>().Publish(mr);
            VoucherPayFailModel.IsCommiteWait = false;
            // Success, Data and Message are read straight after Publish, so subscribers have to
            // write the retry result into mr during that call.
            if (mr.Success)
            {
                // The & characters are swapped because DialogParameters parses the text as
                // key=value pairs split on &. An unescaped & inside the JSON would cut the result
                // short.
                string json = JsonConvert.SerializeObject(mr.Data).Replace("&", "~#");
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"result={json}")));
            }
            else
            {
                VoucherPayFailModel.Message = mr.Message;
            }
        }

        /// <summary>
        /// 关闭（调用方取消支付）
        /// </summary>
        private void Close()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }
        #endregion

        #region 弹窗
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            VoucherPayFailModel.Title = parameters.GetValue<string>("title");
            VoucherPayFailModel.Message = parameters.GetValue<string>("message");
            string items = CommHelper.ReplaceOrRestoreExceptionString(parameters.GetValue<string>("items"));
            // An empty or null items value leaves ProductList null rather than an empty list.
            VoucherPayFailModel.ProductList = string.IsNullOrEmpty(items) ? null : JsonConvert.DeserializeObject<List<string>>(items);
            VoucherPayFailModel.IsDeleteProduct = VoucherPayFailModel.ProductList?.Count > 0;
            // If parsing fails, TryParse sets eventType to the enum's default value, and Ok later
            // publishes with that value.
            Enum.TryParse(parameters.GetValue<string>("eventtype"), out eventType);
            isReturn = parameters.GetValue<string>("isreturn");
            curScene = parameters.GetValue<string>("curscene");
        }
        #endregion
    }
}
