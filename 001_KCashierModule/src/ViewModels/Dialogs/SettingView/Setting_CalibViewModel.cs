/*
 * Camera calibration dialog. When the view loads, it selects camera 0, asks the AI service for a
 * scaled frame and shows the decoded image in the view's img control. A failure code or any
 * exception opens the PosSaveView message dialog with the error text instead. The return command
 * closes the dialog with no result.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Views.Dialogs.SettingView;
using K.Core.ViewModels;
using K.Service;
using System;

namespace K.CashierModule.ViewModels.Dialogs.SettingView
{
    /// <summary>
    /// 摄像头校准：显示摄像头当前画面
    /// </summary>
    public class Setting_CalibViewModel : BaseViewModel, IDialogAware
    {
        private IAiService _aiService;
        private IDialogService dialogService;

        public event Action<IDialogResult> RequestClose;

        public string Title => "校准设置";

        public DelegateCommand<Setting_CalibView> LoadCmd { get; set; }
        public DelegateCommand ReturnCmd { get; set; }

        public Setting_CalibViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            _aiService = containerExtension.Resolve<IAiService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            LoadCmd = new DelegateCommand<Setting_CalibView>(LoadMethod);
            ReturnCmd = new DelegateCommand(() => RequestClose?.Invoke(null));
        }

        /// <summary>
        /// Receives the view itself as the load command's parameter, so the image is set on the
        /// view control directly instead of through a binding.
        /// </summary>
        private void LoadMethod(Setting_CalibView view)
        {
            try
            {
                // Camera 0 is selected before the frame is requested, so the frame comes from that
                // camera.
                _aiService.SetCamera(0);
                var bitmap = _aiService.GetScaleBitmap();
                // Only the code "0" counts as success; any other code shows the returned message.
                if (bitmap.Code == "0")
                {
                    // The frame arrives as Base64 text and is decoded into an image source here.
                    view.img.Source = Controls.Controls.Helper.ControlHelper.decodeBase64ToImage(bitmap.ImageBase64);
                }
                else
                {
                    // The message text is put into the parameter string as it stands.
                    dialogService.ShowDialog("PosSaveView", new DialogParameters("text=获取图片失败&msg=" + bitmap.Message + "&balignment=stretch&alignment=center&saveerror=1"), null);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the camera, capture or decode steps is caught here and shown
                // in the same dialog, so loading never throws into the view.
                dialogService.ShowDialog("PosSaveView", new DialogParameters("text=获取图片失败&msg=" + ex.Message + "&balignment=stretch&alignment=center&saveerror=1"), null);
            }
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }
    }
}
