/*
 * Lets the user calibrate the scale plate area on a camera snapshot by placing four points on a
 * canvas. LoadCmd hands over the view, and LoadMethod keeps it in CurrentView. LoadMethod then
 * fetches a snapshot into the view's image and loads the saved four points and render size into
 * the canvas and bindings. SaveMethod reads the points back from the canvas, sends them to the AI
 * service and closes the dialog. Service failures caught here are reported in a PosSaveView dialog
 * instead of propagating.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Views.Dialogs.SettingView;
using K.Controls.Controls.Helper;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Service;
using K.Service.Dtos.Ai;
using NLog;
using System;
using System.Drawing;
using System.Linq;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs.SettingView
{
    public class Setting_QuaCalibViewModel : BaseViewModel, IDialogAware
    {
        IDataService dataService;
        IDialogService dialogService;
        /// <summary>
        /// Set only by LoadMethod; ReGetImageMethod and SaveMethod reach the image and canvas
        /// through it, so they rely on LoadCmd having run first.
        /// </summary>
        K.CashierModule.Views.Dialogs.SettingView.Setting_QuaCalibView CurrentView = null;

        private readonly IAiService _aiService;
        private readonly ILogger _logger;
        string CurrentAIType;

        public event Action<IDialogResult> RequestClose;

        public string Title
        {
            get { return "秤盘标定"; }
        }

        /// <summary>
        /// The defaults of 640 by 480 apply until LoadMethod replaces them with the saved
        /// RenderWidth and RenderHeight.
        /// </summary>
        private double _selectWidth = 640;

        public double SelectWidth
        {
            get { return _selectWidth; }
            set { _selectWidth = value; OnPropertyChanged("SelectWidth"); }
        }
        private double _selectHeight = 480;

        public double SelectHeight
        {
            get { return _selectHeight; }
            set { _selectHeight = value; OnPropertyChanged("SelectHeight"); }
        }





        #region 命令
        /// <summary>
        /// 加载命令
        /// </summary>
        public DelegateCommand<K.CashierModule.Views.Dialogs.SettingView.Setting_QuaCalibView> LoadCmd { get; set; }

        /// <summary>
        /// 重新获取
        /// </summary> 
        public DelegateCommand ReGetImageCmd { get; set; }

        /// <summary>
        /// 保存
        /// </summary> 
        public DelegateCommand SaveCmd { get; set; }

        public DelegateCommand ReturnCmd { get; set; }
        #endregion



        public Setting_QuaCalibViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            _aiService = containerExtension.Resolve<IAiService>();

            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            _logger = containerExtension.Resolve<ILogger>();

            //绑定命令
            LoadCmd = new DelegateCommand<K.CashierModule.Views.Dialogs.SettingView.Setting_QuaCalibView>(LoadMethod);
            ReGetImageCmd = new DelegateCommand(ReGetImageMethod);
            SaveCmd = new DelegateCommand(SaveMethod);
            ReturnCmd = new DelegateCommand(CloseMethod);
        }
        #region 逻辑
        private void LoadMethod(K.CashierModule.Views.Dialogs.SettingView.Setting_QuaCalibView _view)
        {
            CurrentView = _view;
            // Runs after CurrentView is assigned because the snapshot is written straight into
            // CurrentView.img.
            ReGetImageMethod();
            try
            {
                var data = _aiService.GetScaleSetting();

                logger.Info($"SelectWidth0:{SelectWidth} SelectHeight:{SelectHeight}");
                // Indexes 0 to 3 are read without a length check; a settings result with fewer
                // than four points throws into the catch below, so width and height keep their
                // previous values.
                CurrentView.currentCanvas.Point1 = new System.Windows.Point(data.Points[0].X, data.Points[0].Y);
                CurrentView.currentCanvas.Point2 = new System.Windows.Point(data.Points[1].X, data.Points[1].Y);
                CurrentView.currentCanvas.Point3 = new System.Windows.Point(data.Points[2].X, data.Points[2].Y);
                CurrentView.currentCanvas.Point4 = new System.Windows.Point(data.Points[3].X, data.Points[3].Y);

                SelectWidth = data.RenderWidth;
                SelectHeight = data.RenderHeight;

            }
            catch (Exception ex)
            {
                dialogService.ShowDialog("PosSaveView", new DialogParameters("text=获取秤盘设置失败&msg=" + ex.Message +
                    $"&balignment=stretch&alignment=center&saveerror=1"), null);
                return;
            }

        }

        /// <summary>
        /// 重新获取图片
        /// </summary>
        private void ReGetImageMethod()
        {
            try
            {

                // Camera 0 is selected before each snapshot request, as SaveMethod also does
                // before saving.
                _aiService.SetCamera(0);
                var bitamp = _aiService.GetScaleBitmap();
                // Only a Code of "0" counts as success; any other code shows the service's Message
                // in a failure dialog.
                if (bitamp.Code == "0")
                {
                    CurrentView.img.Source = Controls.Controls.Helper.ControlHelper.decodeBase64ToImage(bitamp.ImageBase64);
                }
                else
                {
                    dialogService.ShowDialog("PosSaveView", new DialogParameters("text=获取图片失败&msg=" + bitamp.Message +
                          $"&balignment=stretch&alignment=center&saveerror=1"), null);
                }
            }
            catch (Exception ex)
            {
                dialogService.ShowDialog("PosSaveView", new DialogParameters("text=获取图片失败&msg=" + ex.Message +
                   $"&balignment=stretch&alignment=center&saveerror=1"), null);
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void SaveMethod()
        {
            try
            {
                var points = CurrentView.currentCanvas.Points;

                _aiService.SetCamera(0);
                _aiService.SaveScaleSetting(new Service.Dtos.Ai.ScaleSettingDto()
                {
                    Points = points.Select(x => new System.Drawing.Point((int)x.X, (int)x.Y)).ToArray(),
                }
                );
            }
            catch (Exception ex)
            {
                dialogService.ShowDialog("PosSaveView", new DialogParameters("text=保存失败&msg=" + ex.Message +
                   $"&balignment=stretch&alignment=center&saveerror=1"), null);
                // Returning here keeps the dialog open after a failed save; only a save that
                // throws nothing reaches CloseMethod.
                return;
            }

            CloseMethod();
        }

        private void CloseMethod()
        {
            // Closes with a null result, so the caller gets no button result from either Save or
            // Return.
            RequestClose?.Invoke(null);
        }

        #endregion

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed() { }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }
    }
}
