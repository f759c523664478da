/*
 * Drives a card-number check dialog. The entered or reader-supplied code is sent with the member
 * number and scene to IDataService.SwipeValidate, and a success closes the dialog with Yes.
 * OnDialogOpened has to run first, because it fills VipNo, scene and either the input hint or a
 * preset error from the dialog parameters. Errors are kept in DataModel.QueryTxtErr, and the view
 * is told about them through the OnQueryTextError callback, which LoadData, Read and EnterOK all
 * invoke. Close ends the dialog with Cancel.
 */
using System;
using System.Windows;
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs.Vip;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;

namespace K.CashierModule.ViewModels.Dialogs.Vip
{
    public class VipCardNoCheckViewModel : BaseViewModel, IDialogAware
    {
        #region 属性
        /// <summary>
        /// Callback the view sets to react to DataModel.QueryTxtErr; it is invoked without a null
        /// check, so it must be assigned before LoadData, Read or EnterOK run.
        /// </summary>
        public Action OnQueryTextError;
        public string Title => "卡号校验";
        public event Action<IDialogResult> RequestClose;
        /// <summary>
        /// Scene value read from the opening parameters and passed unchanged into the SwipeValidate
        /// request.
        /// </summary>
        public string scene { get; set; }
        private readonly ICardDeviceService cardService;
        private readonly IDataService dataService;
        private readonly IDialogService dialogService;

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand ReadCommand { get; set; }
        public DelegateCommand EnterCommand { get; set; }
        /// <summary>
        /// 输入类型
        /// </summary>
        public QueryType _qt;
        /// <summary>
        /// 页面Model
        /// </summary>
        public VipCardNoCheckModel DataModel { get; set; }


        #endregion

        #region 构造
        public VipCardNoCheckViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            this.cardService = containerExtension.Resolve<ICardDeviceService>();
            this.dataService = containerExtension.Resolve<IDataService>();
            this.dialogService = containerExtension.Resolve<IDialogService>();
            //set model
            DataModel = new VipCardNoCheckModel();
            this.CloseCommand=new DelegateCommand(Close);
            this.ReadCommand = new DelegateCommand(Read);
            this.EnterCommand = new DelegateCommand(EnterOK);
        }
        #endregion

        #region 加载数据
        /// <summary>
        /// Shows an error that OnDialogOpened may have preset from a maskMsg containing "{!}"; with
        /// no error text it does nothing.
        /// </summary>
        public void LoadData()
        {
            if (!string.IsNullOrEmpty(DataModel.QueryTxtErr))
            {
                OnQueryTextError();
            }
        }
        #endregion

        #region 读卡器验证
        private void Read()
        {
            try
            {
                // The reader callback's body runs through the application Dispatcher, so DataModel
                // and the error callback are touched on the UI thread.
                cardService.Read((t) =>
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        // A null result, or one without a "result" key, is ignored. A missing
                        // "message" counts as no error, and an empty or whitespace message submits
                        // the code at once through EnterOK. Any other message is shown as an
                        // error.
                        if (t != null && t.ContainsKey("result"))
                        {
                            DataModel.QueryTxt = t["result"];
                            DataModel.QueryTxtErr = t.ContainsKey("message") ? t["message"] : "";
                            if (string.IsNullOrWhiteSpace(DataModel.QueryTxtErr))
                            {
                                EnterOK();
                            }
                            else
                            {
                                OnQueryTextError();
                            }
                        }
                    });
                });
            }
            catch (Exception ex)
            {
                // Failures are only logged; the dialog stays open with its current text.
                logger?.Error("读卡方法报错：" + ex.Message);
            }
        }

        #endregion

        #region 确定
        /// <summary>
        /// Validates DataModel.QueryTxt against the member number on the calling thread and closes
        /// with Yes on success. Otherwise it stores the response message, or null when no response
        /// came back.
        /// </summary>
        private void EnterOK()
        {
            SwipValidateModel model = new SwipValidateModel();
            model.token = GlobalClass.User.Token;
            model.code = DataModel.QueryTxt;
            model.vip_no = DataModel.VipNo;
            model.scene = scene;
            var response = dataService.SwipeValidate(model);
            if (response != null && response.Code == CodeType.Success)
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
            }
            else
            {
                DataModel.QueryTxtErr=response?.Message;
            }
            // Reached on both outcomes, so the view re-reads the error text even after a close
            // request.
            OnQueryTextError();
        }
        #endregion

        #region 关闭点击


        private void Close()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }
        #endregion

        #region IDialogAware 成员

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // A mask message containing "{!}" is an error to show: "{!}abc" becomes QueryTxtErr
            // "abc" and the hint is cleared. Any other text is appended in brackets to the
            // localized enter-card prompt.
            string maskMsg = parameters.GetValue<string>("maskMsg");
            if (maskMsg.Contains("{!}"))
            {
                DataModel.QueryTxtErr = maskMsg.Replace("{!}", "");
                DataModel.QueryMaskTxt = "";
            }
            else
            {
                DataModel.QueryMaskTxt = Lang.tip_enter_the_card_number+"("+maskMsg+")";
                
            }
            DataModel.VipNo = parameters.GetValue<string>("vipno");

            
            scene = parameters.GetValue<string>("scene");
        }
        #endregion

    }
}
