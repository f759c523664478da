/*
 * Backs the dual-screen settings dialog, which reads the stored customer-display settings from the
 * data service, binds them to three switchable pages (main settings, carousel images, mini-program
 * image) and writes them back as JSON. Loading fills the bound flags, the display lists ImgList
 * and MiniList and the raw path holders ImgArray and MiniImge, and keeps the loaded model in
 * OldData. Adding an image uploads it first and stores only the path the service returns. Saving
 * rebuilds a model from the bound values, posts it, refreshes OldData and the global config, and
 * raises events for other modules. Closing compares that rebuilt model with OldData and offers to
 * save when they differ.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Views;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

namespace K.CashierModule.ViewModels.Dialogs.SettingView
{
    /// <summary>
    /// Dialog view model: IDialogAware lets the dialog service host it, and raising RequestClose is
    /// how the shown code asks the host to close the window.
    /// </summary>
    public class Setting_DoubleScreentViewModel : BaseViewModel, IDialogAware
    {
        private IDataService dataService { get; set; }
        private IDialogService dialogService { get; set; }
        public string Title
        {
            get { return "双屏设置"; }
        }
        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// 是否设置双屏
        /// </summary>
        private bool _isSetDouble;
        /// <summary>
        /// IsSetDouble, IsSetImg and IsSetMiniImg select the visible page; every navigation method
        /// below sets exactly one of them to true.
        /// </summary>
        public bool IsSetDouble
        {
            get { return _isSetDouble; }
            set { _isSetDouble = value; OnPropertyChanged("IsSetDouble"); }
        }


        /// <summary>
        /// 是否设置轮播图
        /// </summary>
        private bool _isSetImg;
        public bool IsSetImg
        {
            get { return _isSetImg; }
            set { _isSetImg = value; OnPropertyChanged("IsSetImg"); }
        }


        /// <summary>
        /// 是否设置小程序
        /// </summary>
        private bool _isSetMiniImg;
        public bool IsSetMiniImg
        {
            get { return _isSetMiniImg; }
            set { _isSetMiniImg = value; OnPropertyChanged("IsSetMiniImg"); }
        }
        /// <summary>
        /// 界面二显示方式
        /// </summary>
        private int _applicationDoubleScreenIndex;
        /// <summary>
        /// Holds the scope value parsed as an integer on load and turned back into a string on
        /// save; a value that fails to parse loads as 0.
        /// </summary>
        public int ApplicationDoubleScreenIndex
        {
            get { return _applicationDoubleScreenIndex; }
            set { _applicationDoubleScreenIndex = value; OnPropertyChanged("ApplicationDoubleScreenIndex"); }
        }


        /// <summary>
        /// 是否显示会员信息
        /// </summary>
        private bool _isVipInfoDoubleScreen;
        public bool IsVipInfoDoubleScreen
        {
            get { return _isVipInfoDoubleScreen; }
            set { _isVipInfoDoubleScreen = value; OnPropertyChanged("IsVipInfoDoubleScreen"); }
        }


        /// <summary>
        /// 是否开启交互
        /// </summary>
        private bool _isVipInfoDoubleScreen_Interaction;
        public bool IsVipInfoDoubleScreen_Interaction
        {
            get { return _isVipInfoDoubleScreen_Interaction; }
            set { _isVipInfoDoubleScreen_Interaction = value; OnPropertyChanged("IsVipInfoDoubleScreen_Interaction"); }
        }


        /// <summary>
        /// 是否开启图片轮播图
        /// </summary>
        private bool _isSetImgDoubleScreen;
        public bool IsSetImgDoubleScreen
        {
            get { return _isSetImgDoubleScreen; }
            set { _isSetImgDoubleScreen = value; OnPropertyChanged("IsSetImgDoubleScreen"); }
        }


        /// <summary>
        /// 轮播图时间
        /// </summary>
        private string _imgTimesDoubleScreen;
        /// <summary>
        /// Holds the carousel interval with an "s" suffix for display, e.g. "5s"; the suffix is
        /// removed again when the save model is built.
        /// </summary>
        public string ImgTimesDoubleScreen
        {
            get { return _imgTimesDoubleScreen; }
            set { _imgTimesDoubleScreen = value; OnPropertyChanged("ImgTimesDoubleScreen"); }
        }



        /// <summary>
        /// 轮播图编辑按钮文案
        /// </summary>
        private string _imgTextDoubleScreen;
        public string ImgTextDoubleScreen
        {
            get { return _imgTextDoubleScreen; }
            set { _imgTextDoubleScreen = value; OnPropertyChanged("ImgTextDoubleScreen"); }
        }

        /// <summary>
        /// 小程序编辑按钮文案
        /// </summary>
        private string _imgTextDoubleScreen_Mini;
        public string ImgTextDoubleScreen_Mini
        {
            get { return _imgTextDoubleScreen_Mini; }
            set { _imgTextDoubleScreen_Mini = value; OnPropertyChanged("ImgTextDoubleScreen_Mini"); }
        }


        /// <summary>
        /// 是否显示小程序
        /// </summary>
        private bool _isMiniProgramDoubleScreen;
        public bool IsMiniProgramDoubleScreen
        {
            get { return _isMiniProgramDoubleScreen; }
            set { _isMiniProgramDoubleScreen = value; OnPropertyChanged("IsMiniProgramDoubleScreen"); }
        }

        /// <summary>
        /// Last loaded or saved settings, used only to detect unsaved edits on close. If loading
        /// fails it stays this empty model, so the comparison runs against it.
        /// </summary>
        private DoubleScreenSetModel OldData = new DoubleScreenSetModel();


        /// <summary>
        /// ImgArray is created here so that adding an image works even before any load has
        /// succeeded.
        /// </summary>
        public Setting_DoubleScreentViewModel(IContainerExtension containerExtension)
           : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            ImgArray = new List<string>();
            LoadCmd = new DelegateCommand(LoadMethod);
            SaveCmd = new DelegateCommand(SaveMethod);
            SetImageCmd = new DelegateCommand(SetImageMethod);
            SetMiniImageCmd = new DelegateCommand(SetMiniImageMethod);
            ReturnCmd = new DelegateCommand<string>(CloseMethod);

            ImgReturnCmd = new DelegateCommand(ImgReturnMethod);
            AddImageCmd = new DelegateCommand(AddImageMethod);
            BtnDeleteCmd = new DelegateCommand<string>(BtnDeleteMethod);

            MiniReturnCmd = new DelegateCommand(MiniReturnMethod);
            AddMiniImageCmd = new DelegateCommand(AddMiniImageMethod);
            BtnDeleteMiniCmd = new DelegateCommand<string>(BtnDeleteMiniMethod);

        }
        /// <summary>
        /// Holds exactly one entry after a load, an upload or a delete: either the mini-program
        /// image or an empty placeholder that the view can show as an add slot.
        /// </summary>
        private ObservableCollection<ImageFileModel> _miniList = new ObservableCollection<ImageFileModel>();
        /// <summary>
        /// 图片集合
        /// </summary>
        public ObservableCollection<ImageFileModel> MiniList
        {
            get { return _miniList; }
            set { _miniList = value; OnPropertyChanged("MiniList"); }
        }

        /// <summary>
        /// Display list for the carousel. While fewer than ten images exist an empty placeholder
        /// sits at index 0, so at most eleven items are transiently present. ImgArray holds only
        /// the real paths and is what gets saved.
        /// </summary>
        private ObservableCollection<ImageFileModel> _imgList = new ObservableCollection<ImageFileModel>();
        /// <summary>
        /// 图片集合
        /// </summary>
        public ObservableCollection<ImageFileModel> ImgList
        {
            get { return _imgList; }
            set { _imgList = value; OnPropertyChanged("ImgList"); }
        }
        /// <summary>
        /// 轮播图图片地址集合
        /// </summary>
        public List<string> ImgArray
        {
            get;
            set;
        }

        /// <summary>
        /// Path of the single mini-program image returned by the upload service; null or empty
        /// means none is set.
        /// </summary>
        public string MiniImge { get; set; }

        /// <summary>
        /// Collapsed while a sub-page is open and made visible again when returning, so the save
        /// button only shows on the main settings page.
        /// </summary>
        private Visibility _btnSaveVis;

        public Visibility BtnSaveVis
        {
            get { return _btnSaveVis; }
            set { _btnSaveVis = value; OnPropertyChanged("BtnSaveVis"); }
        }


        public DelegateCommand LoadCmd { get; set; }
        /// <summary>
        /// Bound to the dialog's load command; it resets the view to the main page before fetching,
        /// so a reopened dialog never starts on a sub-page.
        /// </summary>
        private void LoadMethod()
        {
            IsSetDouble = true;
            IsSetImg = false;
            IsSetMiniImg = false;
            LoadDualscreenInfo();
        }


        public DelegateCommand SaveCmd { get; set; }
        public DelegateCommand SetImageCmd { get; set; }
        public DelegateCommand SetMiniImageCmd { get; set; }

        public DelegateCommand<string> ReturnCmd { get; set; }
        public DelegateCommand ImgReturnCmd { get; set; }
        public DelegateCommand AddImageCmd { get; set; }
        public DelegateCommand<string> BtnDeleteCmd { get; set; }



        public DelegateCommand MiniReturnCmd { get; set; }
        public DelegateCommand AddMiniImageCmd { get; set; }
        public DelegateCommand<string> BtnDeleteMiniCmd { get; set; }
        private void SetTopTips(IconTypes iconType, string msg)
        {
            // The parameters are passed as a query-style string, so the icon type and message
            // become "icontype" and "message" values for the InfoDialog.
            dialogService.Show("InfoDialog", new DialogParameters($"icontype={iconType}&message={msg}"), null);
        }
        /// <summary>
        /// Fetches the stored settings and rebuilds every bound value from them. On failure nothing
        /// is changed and only the service message is shown. The optional position is passed
        /// through to the service unchanged.
        /// </summary>
        public void LoadDualscreenInfo(string position = null)
        {
            // The call with "100" and no payload returns the stored settings in Data; RequestPort
            // uses the same method with "200" and a JSON body to write them.
            var repone = dataService.SetDoubleScreenInfo("100", null, position);
            // On success the returned model becomes both the comparison baseline for closing and
            // the global copy read elsewhere, before the bound fields are derived from it.
            if (repone != null && repone.Code == CodeType.Success)
            {
                //保存旧数据
                OldData = repone?.Data;
                //保存全局
                GlobalClass.Config.dual_screen_setting = repone?.Data;

                // The string flags use "1" for on; anything else, including null, maps to false.
                int.TryParse(repone.Data?.scope, out var index);
                ApplicationDoubleScreenIndex = index;
                IsVipInfoDoubleScreen = repone.Data?.is_show_vip == "1" ? true : false;
                IsVipInfoDoubleScreen_Interaction = repone.Data?.is_vip_operator == "1" ? true : false;
                IsSetImgDoubleScreen = repone.Data?.is_loop_play == "1" ? true : false;
                // A stored duration of "5" displays as "5s"; an empty or null value displays as an
                // empty string.
                ImgTimesDoubleScreen = string.IsNullOrEmpty(repone.Data?.loop_duration) ? "" : repone.Data?.loop_duration + "s";
                IsMiniProgramDoubleScreen = repone.Data?.is_show_mini_pro == "1" ? true : false;
                MiniImge = repone.Data?.mini_pro_image;
                // Copies the returned list so later edits in the dialog do not change the model
                // kept in OldData and the global config.
                ImgArray = repone.Data?.images?.Count > 0 ? new List<string>(repone.Data.images) : new List<string>();
                // Both lists are cleared before refilling, so reloading does not duplicate
                // entries.
                ImgList.Clear();
                MiniList.Clear();
                //不足10张图片时添加一个占位图片
                if (ImgArray == null || ImgArray?.Count < 10)
                {
                    // The placeholder is added before the real images, so it is always first;
                    // SetBtnText and BtnDeleteMethod rely on that position.
                    ImgList.Add(new ImageFileModel());
                }
                for (int i = 0; i < ImgArray?.Count; i++)
                {
                    ImgList.Add(new ImageFileModel { ImgPath = ImgArray[i] });
                }
                SetBtnText();
                SetBtnText_Mini();
                // MiniList ends up with one item either way: the stored image or an empty slot.
                if (!string.IsNullOrEmpty(MiniImge))
                {
                    MiniList.Add(new ImageFileModel { ImgPath = MiniImge });
                }
                else
                {
                    MiniList.Add(new ImageFileModel());
                }
            }
            else
            {
                SetTopTips(IconTypes.fail, repone?.Message);
            }
        }

        /// <summary>
        /// Builds the carousel button caption with a count of real images. The placeholder, when
        /// present, is first and is subtracted. Example: placeholder plus 3 images gives count 4
        /// and caption "+3"; 10 images with no placeholder gives "+10".
        /// </summary>
        private void SetBtnText()
        {
            // A count of one or less means only the placeholder (or nothing) is present, so the
            // caption has no number.
            if (ImgList != null && ImgList.Count > 1)
            {
                if (string.IsNullOrEmpty(ImgList.FirstOrDefault().ImgPath))
                {
                    ImgTextDoubleScreen = Lang.tip_add_picture + " +" + (ImgList.Count - 1);
                }
                else
                {
                    ImgTextDoubleScreen = Lang.tip_add_picture + " +" + ImgList.Count;
                }
            }
            else
            {
                ImgTextDoubleScreen = Lang.tip_add_picture;
            }
        }
        /// <summary>
        /// The mini-program caption shows "+1" when an image path is set, since at most one image
        /// is held.
        /// </summary>
        private void SetBtnText_Mini()
        {
            if (!string.IsNullOrEmpty(MiniImge))
            {
                ImgTextDoubleScreen_Mini = Lang.tip_add_picture + " +1";
            }
            else
            {
                ImgTextDoubleScreen_Mini = Lang.tip_add_picture;
            }
        }
        /// <summary>
        /// 显示图片设置页面
        /// </summary>
        private void SetImageMethod()
        {
            // Opens the carousel page and hides the main save button until ImgReturnMethod
            // restores it.
            IsSetDouble = false;
            IsSetImg = true;
            IsSetMiniImg = false;
            BtnSaveVis = Visibility.Collapsed;
        }
        /// <summary>
        /// 显示小程序图片设置页面
        /// </summary>
        private void SetMiniImageMethod()
        {
            IsSetDouble = false;
            IsSetImg = false;
            IsSetMiniImg = true;
            BtnSaveVis = Visibility.Collapsed;
        }

        /// <summary>
        /// 图片设置返回页面
        /// </summary>
        private void ImgReturnMethod()
        {
            // Recomputes the caption first because images may have been added or removed on the
            // sub-page.
            SetBtnText();
            IsSetDouble = true;
            IsSetImg = false;
            IsSetMiniImg = false;
            BtnSaveVis = Visibility.Visible;
        }
        /// <summary>
        /// 小程序图片设置返回页面
        /// </summary>
        private void MiniReturnMethod()
        {
            SetBtnText_Mini();
            IsSetDouble = true;
            IsSetImg = false;
            IsSetMiniImg = false;
            BtnSaveVis = Visibility.Visible;
        }

        /// <summary>
        /// 双屏基础信息保存
        /// </summary>
        public void SaveMethod()
        {
            // Blocks saving when carousel play is switched on but the display list is empty, and
            // shows the reason in a PosSaveView dialog.
            if (ImgList?.Count == 0 && IsSetImgDoubleScreen)
            {
                dialogService.ShowDialog(typeof(PosSaveView).Name,
                  new DialogParameters($"text={Lang.tip_save_fail}&msg={Lang.tip_wheel_image_is_not_set}"),
                  null);
                return;
            }
            if (MiniList?.Count == 0 && IsMiniProgramDoubleScreen)
            {
                dialogService.ShowDialog(typeof(PosSaveView).Name,
                  new DialogParameters($"text={Lang.tip_save_fail}&msg={Lang.tip_mall_member_applet_code_is_not_set}"),
                  null);
                return;
            }
            // Both checks passed, so the current bound values are turned into a model and posted.
            RequestPort(GetDoubleScreenData());
        }

        /// <summary>
        /// 获取双屏设置对象
        /// </summary>
        /// <returns></returns>
        private DoubleScreenSetModel GetDoubleScreenData()
        {
            // Rebuilds the save model from bound values; is_show_goods is always "1". The duration
            // strips every "s" and parses the rest, e.g. "8s" becomes "8", while "" or text that
            // does not parse falls back to "5". An empty ImgArray becomes null images.
            return new DoubleScreenSetModel
            {
                scope = ApplicationDoubleScreenIndex.ToString(),
                is_show_goods = "1",//默认展示商品
                is_show_vip = IsVipInfoDoubleScreen ? "1" : "0",
                is_vip_operator = IsVipInfoDoubleScreen_Interaction ? "1" : "0",
                is_loop_play = IsSetImgDoubleScreen ? "1" : "0",
                loop_duration = (int.TryParse((ImgTimesDoubleScreen ?? "").Replace("s", ""), out var time) ? time : 5).ToString(),
                is_show_mini_pro = IsMiniProgramDoubleScreen ? "1" : "0",
                mini_pro_image = MiniImge,
                images = ImgArray?.Count > 0 ? new List<string>(ImgArray) : null
            };

        }

        /// <summary>
        /// Posts the settings. On success it updates the baseline, the global config and the
        /// customer display; on failure it shows the service message and leaves OldData unchanged,
        /// so closing still reports unsaved changes.
        /// </summary>
        private void RequestPort(DoubleScreenSetModel data)
        {
            // The model is serialized with Json.NET and sent with the "200" argument, the write
            // counterpart of the "100" load call.
            var datastr = JsonConvert.SerializeObject(data);
            var repone = dataService.SetDoubleScreenInfo("200", datastr);
            if (repone != null && repone.Code == CodeType.Success)
            {
                //保存旧数据
                OldData = data;
                //保存全局
                GlobalClass.Config.dual_screen_setting = data;
                // OldData and the global config were set to the posted model just above, so a
                // later close sees no difference.
                SetTopTips(IconTypes.success, Lang.tip_save_suc);
                // When dual screen is still marked off (empty or "0"), saving turns it on in the
                // global config and publishes "1" so a listener can show the second screen. This
                // runs only once while the flag is off.
                if (string.IsNullOrEmpty(GlobalClass.Config.is_dual_screen) || (!string.IsNullOrEmpty(GlobalClass.Config.is_dual_screen) && GlobalClass.Config.is_dual_screen == "0"))
                {
                    GlobalClass.Config.is_dual_screen = "1";
                    eventAggregator.GetEvent<DoubleScreenShowEvent>().Publish("1");
                }
                // Published after every successful save so listeners refresh the cart view with
                // the new settings.
                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
            }
            else
            {
                SetTopTips(IconTypes.fail, repone?.Message);
            }
        }

        /// <summary>
        /// Returns true when the two models differ. Both are compared as Json.NET strings, so any
        /// field difference counts, including null versus an empty list.
        /// </summary>
        private bool VerifyData(DoubleScreenSetModel old_data, DoubleScreenSetModel new_data)
        {
            bool result = false;
            var new_str = JsonConvert.SerializeObject(new_data);
            var old_str = JsonConvert.SerializeObject(old_data);
            if (new_str == old_str)
            {
                result = false;
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 轮播图添加图片
        /// </summary>
        private void AddImageMethod()
        {
            // The file picker starts in the user's Pictures folder and filters to png, jpg and
            // jpeg, with an "All files" option also offered.
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
            fileDialog.Filter = "Image files (*.png;*.jpg;*.jpeg)|*.png;*.jpg;*.jpeg|All files (*.*)|*.*";
            fileDialog.RestoreDirectory = true;
            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The whole file is read into memory and uploaded as bytes under its file name
                // without folder; the Data of the response is the stored image path.
                var path = GetByteData(fileDialog.FileName);

                var repone = dataService.UploadImgFile(path, fileDialog.SafeFileName);
                if (repone != null && repone.Code == CodeType.Success)
                {
                    // The returned path goes into both lists: ImgArray for saving and ImgList for
                    // display.
                    ImgArray.Add(repone.Data);
                    ImgList.Add(new ImageFileModel() { ImgPath = repone.Data });

                    //已满10张图片时移除占位图片
                    if (ImgList.Count == 11)
                    {
                        // Eleven items means ten real images plus the placeholder, so the
                        // placeholder is removed to stop more images being added.
                        ImgList.Remove(ImgList.FirstOrDefault(p => string.IsNullOrEmpty(p.ImgPath)));
                    }
                }
                else
                {
                    // Falls back to the generic add-failed text when the service gives no message.
                    SetTopTips(IconTypes.fail, !string.IsNullOrEmpty(repone?.Message) ? repone?.Message : Lang.label_addfail);
                }
            }
        }


        /// <summary>
        /// mini_program添加图片
        /// </summary>
        private void AddMiniImageMethod()
        {
            // Same picker and upload as the carousel, but the mini-program slot holds a single
            // image that each successful upload replaces.
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
            fileDialog.Filter = "Image files (*.png;*.jpg;*.jpeg)|*.png;*.jpg;*.jpeg|All files (*.*)|*.*";
            fileDialog.RestoreDirectory = true;
            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var path = GetByteData(fileDialog.FileName);

                var repone = dataService.UploadImgFile(path, fileDialog.SafeFileName);
                if (repone != null && repone.Code == CodeType.Success)
                {
                    // The list is cleared so the placeholder or the previous image is replaced
                    // rather than kept beside the new one.
                    MiniList?.Clear();
                    MiniImge = repone?.Data;
                    MiniList.Add(new ImageFileModel() { ImgPath = MiniImge });
                }
                else
                {
                    SetTopTips(IconTypes.fail, !string.IsNullOrEmpty(repone?.Message) ? repone?.Message : Lang.label_addfail);
                }
            }
        }
        /// <summary>
        /// 轮播图删除图片
        /// </summary>
        /// <param name="path"></param>
        private void BtnDeleteMethod(string path)
        {
            // At exactly ten items with no placeholder the carousel is full. A placeholder is put
            // back first so that one slot opens after the delete. Example: 10 images become 11
            // items here, then 10 (placeholder plus 9) after the removal.
            if (ImgList?.Count == 10)
            {
                if (ImgList.FirstOrDefault(p => string.IsNullOrEmpty(p.ImgPath)) == null)
                {
                    ImgList.Insert(0, new ImageFileModel());
                }
            }
            // The image is removed by path from both lists, so the first entry that matches is the
            // one taken out of each.
            ImgArray?.Remove(path);
            ImgList?.Remove(ImgList.FirstOrDefault(p => p.ImgPath == path));
        }

        /// <summary>
        /// 小程序图片删除
        /// </summary>
        /// <param name="path"></param>
        private void BtnDeleteMiniMethod(string path)
        {
            // The path argument is ignored because only one mini-program image exists; the list
            // goes back to a single empty slot and the saved path is cleared.
            MiniList?.Clear();
            MiniList.Insert(0, new ImageFileModel());
            MiniImge = null;
        }

        /// <summary>
        /// 文件图片转byte[]
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private byte[] GetByteData(string path)
        {
            // Opens the file read-only while still allowing other readers, and sizes the buffer to
            // the file length.
            using (FileStream fs = new FileStream(path, System.IO.FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, bytes.Length);
                fs.Close();
                fs.Dispose();
                return bytes;
            }
        }


        /// <summary>
        /// 关闭页面
        /// </summary>
        private void CloseMethod(string obj)
        {
            // Only the argument "true" triggers the close logic; null, empty or any other value
            // does nothing.
            if (!string.IsNullOrEmpty(obj))
            {
                if (obj.ToString().Equals("true"))
                {
                    // The current values are rebuilt the same way as for saving, so the comparison
                    // with OldData matches what would be posted.
                    var new_data = GetDoubleScreenData();
                    if (VerifyData(OldData, new_data))
                    {
                        dialogService.ShowDialog(typeof(PosSaveView).Name,
                           new DialogParameters($"text={Lang.label_save_tip}&msg={Lang.tip_dual_screen_modified_save}"),
                           dr =>
                           {
                               // On Yes the settings are saved and the dialog stays open, since
                               // SaveMethod does not raise RequestClose. Any other answer closes
                               // without saving.
                               if (dr.Result == ButtonResult.Yes)
                               {
                                   SaveMethod();
                               }
                               else
                               {
                                   RequestClose?.Invoke(null);
                               }
                           });
                    }
                    else
                    {
                        // Nothing changed since the last load or save, so the dialog closes at
                        // once with a null result.
                        RequestClose?.Invoke(null);
                    }
                }
            }
        }

        /// <summary>
        /// 是否可以关闭弹窗
        /// </summary>
        /// <returns></returns>
        public bool CanCloseDialog()
        {
            // Closing is never vetoed here; the unsaved-changes prompt lives in CloseMethod
            // instead.
            return true;
        }

        /// <summary>
        /// 弹窗关闭
        /// </summary>
        public void OnDialogClosed()
        {
        }

        /// <summary>
        /// 打开弹窗
        /// </summary>
        /// <param name="parameters"></param>
        public void OnDialogOpened(IDialogParameters parameters)
        {
        }
    }
}
