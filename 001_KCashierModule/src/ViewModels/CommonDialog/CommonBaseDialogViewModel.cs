/*
 * Frames a hosted dialog control. OnDialogOpened reads the target, titles and parameters, and
 * LoadMethod binds the view and picks the starting tab. The OK, close and tab commands are then
 * forwarded to the object in ControlDataContext through the ICommonFunction, ICloseWindow and
 * IMultiTitle interfaces. Hosted content talks back through the event aggregator: a detail event
 * resizes the region and swaps the button text, a tip event opens an info dialog, and a keyboard
 * event switches between number and letter layouts. Closing goes through RequestClose, and
 * CloseFunc is handed to the content so it can close the frame later, even from a worker thread.
 */
using System;
using K.CashierModule.Views.CommonDialog.ModifySaleItem;
using System.Collections.Generic;
using System.Windows;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.Controls;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Service;
using K.Model.Responses;
using K.CashierModule.Models.CommonDialog;
using K.CashierModule.Views.CommonDialog;
using J.Core.Commands;
using J.Core.Events;
using K.Model;
using J.Core.Ioc;

namespace K.CashierModule.ViewModels.CommonDialog
{
    public class CommonBaseDialogViewModel : BaseViewModel, IDialogAware
    {
        public IDataService dataService;

        #region DialogService
        public IDialogService dialogService;
        #endregion

        #region regionManager
        public IRegionManager regionManager;
        #endregion

        /// <summary>
        /// Set by LoadMethod; RadioClickMethod dereferences it for IMultiTitle content, so the view
        /// must be loaded before any tab switch.
        /// </summary>
        private CommonBaseDialog CurrentView;

        #region DelegateCommand

        public DelegateCommand<CommonBaseDialog> LoadCmd
        {
            get
            {
                // Each read builds a new Lazy and takes its Value at once, so every get returns a
                // fresh command; the other command properties follow the same pattern.
                return new Lazy<DelegateCommand<CommonBaseDialog>>(() => new DelegateCommand<CommonBaseDialog>(LoadMethod)).Value;
            }
        }

        public DelegateCommand OKCommand
        {
            get
            {
                return new Lazy<DelegateCommand>(() => new DelegateCommand(OK)).Value;
            }
        }

        public DelegateCommand CloseCmd
        {
            get
            {
                return new Lazy<DelegateCommand>(() => new DelegateCommand(CloseMethod)).Value;
            }
        }

        public DelegateCommand<string> RadioClickCmd
        {
            get
            {
                return new Lazy<DelegateCommand<string>>(() => new DelegateCommand<string>(RadioClickMethod)).Value;
            }
        }

        #endregion

        public CommonBaseDialogModel CommonBaseDialogModel { get; set; }

        #region 弹窗Title

        public string Title { get; set; }

        public string Title2 { get; set; }

        #endregion

        public string Target { get; set; }

        public string Param1 { get; set; }

        public string Param2 { get; set; }

        public string Param3 { get; set; }

        public Dictionary<string, object> ParamObject { get; set; }

        public string BtnTxt { get; set; } = "确定";

        /// <summary>
        /// The hosted content's view model; each command checks which interface it implements and
        /// acts only on that.
        /// </summary>
        public object ControlDataContext { get; set; }

        #region 关闭窗口
        public event Action<IDialogResult> RequestClose;
        #endregion

        #region 操作完成后关闭弹窗的委托
        /// <summary>
        /// Handed to the content by OK; invoking it closes the frame through
        /// CommonBaseDialogViewModel_CloseFunc.
        /// </summary>
        public event Action CloseFunc;
        #endregion

        public CommonBaseDialogViewModel(IContainerExtension containerExtension, IDialogService dialogService, IDataService dataService, IRegionManager regionManager) : base(containerExtension)
        {
            CommonBaseDialogModel = new CommonBaseDialogModel();

            // The region is 50 units shorter when the on-screen keyboard is shown: 326 with it,
            // 376 without. ShowDetail applies these heights again later.
            CommonBaseDialogModel.IsShowVirtualKeyboard = IsOpenVirtualKeyboard;

            if (IsOpenVirtualKeyboard)
            {
                CommonBaseDialogModel.RegionHeight = 326;
            }
            else
            {
                CommonBaseDialogModel.RegionHeight = 376;
            }
            this.dataService = dataService;
            this.dialogService = dialogService;
            this.regionManager = regionManager;
            // The aggregator is shared, so these handlers react to events from any publisher,
            // including worker threads; SetTopTips marshals to the UI thread before opening its
            // dialog.
            eventAggregator.GetEvent<CommonShowDetailEvent>().Subscribe((p) =>
            {
                ShowDetail(p);
            });

            eventAggregator.GetEvent<CommonShowTipMsgEvent>().Subscribe((p) =>
            {
                SetTopTips(p);
            });

            eventAggregator.GetEvent<CommonChangeKeyBoraTypeEvent>().Subscribe(ChangeKeyBordType);

            // Subscribed here and detached in OnDialogClosed; OK passes this event's delegate to
            // the content.
            CloseFunc += CommonBaseDialogViewModel_CloseFunc;
        }

        private void LoadMethod(CommonBaseDialog obj)
        {
            CurrentView = obj;
            // 只有一个标题时不显示第二个页签
            CurrentView.radioRight.Visibility = string.IsNullOrEmpty(Title2) ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            // Reads the flag that OnDialogOpened sets from isRightTitleChecked, and switches the
            // content to its right tab as soon as the view is bound.
            if (CommonBaseDialogModel.IsRightTitleChecked)
            {
                RadioClickMethod("right");
            }
        }

        private void CloseMethod()
        {
            // Content implementing ICloseWindow can veto the close by returning false from
            // CloseBaseWindow; other content closes at once. Either way the result is null, unlike
            // Close().
            var data = ControlDataContext as ICloseWindow;
            if (data != null)
            {
                if (data.CloseBaseWindow())
                {
                    RequestClose?.Invoke(null);
                }
            }
            else
            {
                RequestClose?.Invoke(null);
            }
        }

        /// <summary>
        /// 操作完成后关闭弹窗
        /// </summary>
        private void CommonBaseDialogViewModel_CloseFunc()
        {
            // BeginInvoke queues Close on the UI thread without waiting, because content such as
            // GiftCouponViewModel invokes CloseFunc from a Task worker.
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                Close();
            }));
        }


        /// <summary>
        /// 弹窗确定
        /// </summary>
        public void OK()
        {
            // OK does nothing unless the content implements ICommonFunction. If Enter returns
            // true, the frame closes now with the content's result; if it returns false, the frame
            // stays open and the content may close it later through CloseFunc, as
            // GiftCouponViewModel does.
            var data = ControlDataContext as ICommonFunction;
            if (data != null)
            {
                if (data.Enter(CloseFunc))
                { 
                    Close();
                }
            }           
        }

        #region 展示详情框
        /// <summary>
        /// 展示详情框
        /// </summary>
        /// <param name="showDetailEntity"></param>
        void ShowDetail(ShowDetailEntity showDetailEntity)
        {
            // Status "1" hides the keyboard and sets the no-keyboard height (676 for the
            // salesperson view, 376 otherwise); any other status shows the keyboard again at 326.
            // Target must already be set by OnDialogOpened, since Equals is called on it.
            if (!string.IsNullOrWhiteSpace(showDetailEntity.Status) && showDetailEntity.Status == "1")
            {
                CommonBaseDialogModel.IsShowVirtualKeyboard = false;
                if (Target.Equals(nameof(ModifySaleSalespersonView)))
                {
                    CommonBaseDialogModel.RegionHeight = 676;
                }
                else
                {
                    CommonBaseDialogModel.RegionHeight = 376;
                }
                // An empty ButtonText keeps the current button. IsChangeButton is not cleared
                // here, so a later status other than "1" leaves the replaced text in place.
                if (!string.IsNullOrEmpty(showDetailEntity.ButtonText))
                {
                    CommonBaseDialogModel.IsChangeButton = true;
                    CommonBaseDialogModel.ChageButtonText = showDetailEntity.ButtonText;
                }
            }
            else
            { 
                CommonBaseDialogModel.IsShowVirtualKeyboard = true;
                CommonBaseDialogModel.RegionHeight = 326;
            }
        }
        #endregion

        void RadioClickMethod(string direction)
        {
            IMultiTitle multiTitle = ControlDataContext as IMultiTitle;

            if (multiTitle != null) 
            {
                // Any direction other than "left" selects the right tab. Checking the radio here
                // keeps the view in step when the switch comes from LoadMethod rather than from a
                // click.
                if (direction == "left")
                {
                    CurrentView.radioLeft.IsChecked = true;
                    multiTitle.Left();
                }
                else 
                {
                    CurrentView.radioRight.IsChecked = true;
                    multiTitle.Right();
                }
            }
        }

        /// <summary>
        /// 绑定消息提示框
        /// </summary>
        /// <param name="tipMsg"></param>
        private void SetTopTips(TipMsgEntity tipMsg)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Builds the parameters as a query string, passing IsNotifySuccess and Message
                // through unchanged; Invoke holds the publishing thread until Show returns.
                dialogService.Show("InfoDialog", new DialogParameters($"isnotify={tipMsg.IsNotifySuccess}&message={tipMsg.Message}"), null);
            });
        }

        private void ChangeKeyBordType(bool isNumber)
        {
            CommonBaseDialogModel.IsNumber = isNumber;
        }

        /// <summary>
        /// 关闭确认
        /// </summary>
        /// <returns></returns>
        public bool CanCloseDialog()
        {
            return true;
        }
        /// <summary>
        /// 关闭事件
        /// </summary>
        public void OnDialogClosed()
        {
            if (CloseFunc!=null)
            {
                CloseFunc -= CommonBaseDialogViewModel_CloseFunc;
            }
        }

        /// <summary>
        /// 关闭弹窗
        /// </summary>
        public void Close()
        {
            // The content's result is passed on only if it is a DialogResult; any other object, or
            // content without ICommonFunction, closes with null. Example: GiftCouponViewModel sets
            // DialogResult(ButtonResult.Yes) before invoking CloseFunc, and that object reaches
            // RequestClose here.
            object data = null;
            var dialogdata = ControlDataContext as ICommonFunction;
            if (dialogdata != null)
            {
                data = dialogdata.GetDialogResult();
            }
            DialogResult dr = data as DialogResult;
            if (dr != null)
            {
                this.RequestClose?.Invoke(dr);
            }
            else
            {
                this.RequestClose?.Invoke(null);
            }
        }

        /// <summary>
        /// 关闭弹窗
        /// </summary>
        /// <param name="dialogResult"></param>
        public void Close(IDialogResult dialogResult)
        {
            this.RequestClose?.Invoke(dialogResult);
        }

        #region 切窗口将键盘置为英文显示
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // The "target" parameter is required: a missing value makes Target.Equals throw, both
            // just below and later in ShowDetail.
            Target = parameters.GetValue<string>("target");

            // isEnglish only forces the letter layout; false leaves IsNumber as it was.
            if (parameters.GetValue<bool>("isEnglish"))
            {
                CommonBaseDialogModel.IsNumber = false;
            }
            // The salesperson view gets the tallest region, stretched, with no keyboard; other
            // targets keep the constructor's height and are centred.
            if (Target.Equals(nameof(ModifySaleSalespersonView)))
            {
                CommonBaseDialogModel.IsShowVirtualKeyboard = false;
                CommonBaseDialogModel.RegionHeight = 676;
                CommonBaseDialogModel.RegionVerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            }
            else
            {
                CommonBaseDialogModel.RegionVerticalAlignment = System.Windows.VerticalAlignment.Center;
            }
            var title = parameters.GetValue<string>("title");
            if (!string.IsNullOrEmpty(title))
            {
                // Titles are separated by ';'. "A;B" gives Title "A" and Title2 "B"; "A" leaves
                // Title2 empty, so LoadMethod hides the right tab. Segments after the second are
                // ignored, and an empty title leaves both untouched.
                var arr = title.Split(';');
                Title = arr[0];
                Title2 = arr.Length > 1 ? arr[1] : string.Empty;
            }

            var isRightTitleChecked = parameters.GetValue<string>("isRightTitleChecked");

            // Only the exact string "1" sets the flag; nothing here resets it to false.
            if (!string.IsNullOrEmpty(isRightTitleChecked)&& isRightTitleChecked== "1") 
            {
                CommonBaseDialogModel.IsRightTitleChecked = true;
            }

            // Param1 holds all the parameters serialized, not a single value.
            Param1 = parameters.GetParametersJson();

            Param2 = parameters.GetValue<string>("param2");
            Param3 = parameters.GetValue<string>("param3");

            ParamObject = CommomHelper.ParseObjectParam(parameters as DialogParameters);
            
        }
        #endregion
    }
}
