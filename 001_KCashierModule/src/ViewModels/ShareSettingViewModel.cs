/*
 * Backs the dialog for sharing cashier settings. It shows the QR code of the current share,
 * uploads the local settings, and opens the list dialog for using a shared setting. LoadData sends
 * operate "100" to the ShareSetting service and, when a QR address comes back, copies the share's
 * id, times and expiry flag into ShareSettingModel and renders the image on the UI dispatcher.
 * UploadShareSetting sends operate "200" with the serialized local settings and reloads on success
 * so the QR panel reflects the new upload. ShowLoading is shared by both background tasks, and
 * while it is set, UploadShareSetting does nothing.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using K.Core.ViewModels;
using J.Core.Ioc;
using J.Core.Commands;
using K.Service;
using K.Model.Requests;
using K.CashierModule.Models;
using K.Model.Responses;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.Core.Common;

namespace K.CashierModule.ViewModels
{
    public class ShareSettingViewModel:BaseViewModel, IDialogAware
    {
        private IDataService dataService;
        IDialogService dialogService;
        public ShareSettingModel ShareSettingModel { get; set; }

        public DelegateCommand UseShareSettingCommand { get; set; }
        public DelegateCommand UploadShareSettingCommand { get; set; }
        public ShareSettingViewModel(IContainerExtension containerExtension,IDialogService dialogService) :base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            this.dialogService = dialogService;
            ShareSettingModel = new ShareSettingModel();
            UseShareSettingCommand = new DelegateCommand(UseShareSetting);
            UploadShareSettingCommand = new DelegateCommand(UploadShareSetting);
        }
        public void LoadData()
        {
            ShareSettingModel.ShowLoading = true;
            Task.Factory.StartNew(() =>
            {
                // Operate "100" is the query; UploadShareSetting uses "200" on the same service
                // call.
                var request = new ShareSettingRequestModel() { token = GlobalClass.User.Token, operate = "100" };
                var result = dataService.ShareSetting(request);
                // Cleared as soon as the call returns, before the result is applied; if the call
                // threw, the continuation clears it instead.
                ShareSettingModel.ShowLoading = false;
                if (result.Code == CodeType.Success)
                {
                    //二维码的地址不为空时显示二维码，否则不显示
                    if (!string.IsNullOrEmpty(result.Data?.qr_code))
                    {
                        ShareSettingModel.IsShowQrCode = true;
                        // IsExpire is true only for the exact string "1"; a null, empty or any
                        // other value counts as not expired.
                        ShareSettingModel.IsExpire = !string.IsNullOrEmpty(result.Data?.is_expire) && result.Data.is_expire == "1";
                        ShareSettingModel.ID = result.Data.id;
                        ShareSettingModel.QrCode = result.Data.qr_code;
                        ShareSettingModel.UploadTime = result.Data.upload_time;
                        ShareSettingModel.ExpireTime = result.Data.expire_time;
                        // The fields above are set on the worker thread; only the image is built
                        // on the dispatcher, because a WPF ImageSource belongs to the thread that
                        // creates it.
                        CreateQrCodeImg();
                    }
                    else
                    {
                        // An empty or missing QR address hides the QR area but leaves the earlier
                        // id, times and image in the model untouched.
                        ShareSettingModel.IsShowQrCode = false;
                    }
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(()=> {
                        dialogService.ShowDialog("PosSaveView", new DialogParameters("text=" + Controls.Properties.Lang.label_tips + "&msg=" + result.Message + "&alignment=center&saveerror=1&isshowcancelbtn=1&oktext=" + Controls.Properties.Lang.bt_ok));
                    });
                }
            }).ContinueWith(t=> {
                ShareSettingModel.ShowLoading = false;
            });
        }

        /// <summary>
        /// 根据二维码地址创建显示的二维码
        /// </summary>
        private void CreateQrCodeImg()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Renders the stored address as a 300 by 300 QR image, so QrCode must be set
                // before this is called.
                var image = QRCodeHelper.CreateQRCode(ShareSettingModel.QrCode, 300, 300);
                ShareSettingModel.QrCodeImg = image.ToImageSource();
            });
        }

        private void UseShareSetting()
        {
            // A Yes result carrying result=close, which the list dialog returns after a setting
            // has been applied, closes this dialog too, so both windows go away together.
            dialogService.ShowDialog("ShareSettingListView", res => {
                if(res.Result == ButtonResult.Yes && res.Parameters.GetValue<string>("result") == "close")
                {
                    //该页面的窗体也一起关闭
                    RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters("result=close")));
                }
            });
        }

        #region 上传收银台设置
        private void UploadShareSetting()
        {
            // Ignores the command while a load or upload is running.
            if (ShareSettingModel.ShowLoading)
            {
                return;
            }

            ShareSettingModel.ShowLoading = true;
            Task.Factory.StartNew(() =>
            {
                var result = SettingHelper.GetSetting();
                if (result.IsSucess)
                {
                    var request = new ShareSettingRequestModel();
                    request.token = GlobalClass.User.Token;
                    request.operate = "200";
                    // Three payloads go up together: the serialized settings from GetSetting, the
                    // serialized common settings, and the string from GetUsedSetting in
                    // req_err_msg.
                    request.req_data = Newtonsoft.Json.JsonConvert.SerializeObject(result.Data);

                    var setting = SettingHelper.GetCommonSetting();
                    request.req_common_data = Newtonsoft.Json.JsonConvert.SerializeObject(setting);
                    request.req_err_msg = SettingHelper.GetUsedSetting();

                    var response = dataService.ShareSetting(request);
                    if (response.Code == CodeType.Success)
                    {
                        // Refreshes the QR panel after a successful upload; LoadData starts its
                        // own task and raises ShowLoading again.
                        LoadData();

                        //提示上传成功
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // The success notice uses the non-modal Show, while every failure path
                            // uses the PosSaveView dialog through ShowDialog.
                            dialogService.Show("InfoDialog", new DialogParameters($"icontype={IconTypes.success}&message={Controls.Properties.Lang.tip_upload_suc}"));
                        });
                    }
                    else
                    {
                        // Cleared here, before the error dialog is shown, rather than waiting for
                        // the continuation.
                        ShareSettingModel.ShowLoading = false;
                        Application.Current.Dispatcher.Invoke(() => {
                            dialogService.ShowDialog("PosSaveView", new DialogParameters("text=" + Controls.Properties.Lang.label_tips + "&msg=" + response.Message + "&alignment=center&saveerror=1&isshowcancelbtn=1&oktext=" + Controls.Properties.Lang.bt_ok));
                        });
                    }
                }
                else
                {
                    ShareSettingModel.ShowLoading = false;
                    Application.Current.Dispatcher.Invoke(() => {
                        dialogService.ShowDialog("PosSaveView", new DialogParameters("text=" + Controls.Properties.Lang.label_tips + "&msg=" + result.Message + "&alignment=center&saveerror=1&isshowcancelbtn=1&oktext=" + Controls.Properties.Lang.bt_ok));
                    });
                }
            }).ContinueWith(t => {
                ShareSettingModel.ShowLoading = false;
            });
        }
        #endregion

        public string Title => "";

        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// Always returns true, so the dialog can be closed even while a load or upload is still
        /// running.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
            return;
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            return;
        }
    }
}
