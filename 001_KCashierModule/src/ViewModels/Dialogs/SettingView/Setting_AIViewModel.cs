/*
 * AI recognition settings dialog. LoadData reads the recognition vendors from the AI service and
 * reads the saved settings from the server (operate "100"). It then works out which vendor is
 * current, which is selected and whether a vendor is bound. Save posts every field with operate
 * "200". If the server accepts, Save applies the settings to the running AI service and to
 * GlobalClass, writes the per-machine batch count to config, then closes. The image-adaptor action
 * runs on a background thread and keeps the dialog open until it ends. AiTypeInfo is the display
 * wrapper for a vendor.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Controls.Controls.Helper;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using K.Service.Dtos.Ai;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace K.CashierModule.ViewModels.Dialogs.SettingView
{
    /// <summary>
    /// AI识别设置：开关、识别厂商、门店号绑定、AI图片、AI预学习
    /// </summary>
    public class Setting_AIViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// Resolved in the constructor: the server API, the dialog host and the recognition engine.
        /// </summary>
        IDataService dataService;
        IDialogService dialogService;
        IAiService aiService;

        public event Action<IDialogResult> RequestClose;

        public string Title => "AI识别设置";

        #region 绑定
        private bool isOpenAi;
        public bool IsOpenAi
        {
            get { return isOpenAi; }
            set { isOpenAi = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Rebuilt by LoadData from the AI service's vendor list; starts empty so bindings have a
        /// collection before loading.
        /// </summary>
        private ObservableCollection<AiTypeInfo> aiTypes = new ObservableCollection<AiTypeInfo>();
        /// <summary>
        /// 可选的识别厂商
        /// </summary>
        public ObservableCollection<AiTypeInfo> AiTypes
        {
            get { return aiTypes; }
            set { aiTypes = value; OnPropertyChanged(); }
        }

        private AiTypeInfo selectAiType;
        /// <summary>
        /// 选中的识别厂商
        /// </summary>
        public AiTypeInfo SelectAiType
        {
            get { return selectAiType; }
            set { selectAiType = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 当前在用的识别厂商
        /// </summary>
        public AiTypeInfo CurrentAI { get; set; } = new AiTypeInfo();

        /// <summary>
        /// 当前绑定的厂商类型
        /// </summary>
        public string DeviceType { get; set; }

        /// <summary>
        /// 试用的厂商类型
        /// </summary>
        public string TrialDeviceType { get; set; }

        /// <summary>
        /// True when DeviceType is non-empty and not "0"; this and IsShare raise no change
        /// notification.
        /// </summary>
        public bool IsBind { get; set; }

        public bool IsShare { get; set; }

        private string bindingText;
        public string BindingText
        {
            get { return bindingText; }
            set { bindingText = value; OnPropertyChanged(); }
        }

        private string inputStoreNo;
        /// <summary>
        /// 门店号
        /// </summary>
        public string InputStoreNo
        {
            get { return inputStoreNo; }
            set { inputStoreNo = value; OnPropertyChanged(); }
        }

        private string tipTxt;
        public string TipTxt
        {
            get { return tipTxt; }
            set { tipTxt = value; OnPropertyChanged(); }
        }

        private ImageSource keyIcon;
        public ImageSource KeyIcon
        {
            get { return keyIcon; }
            set { keyIcon = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// While this is Visible, CanCloseDialog refuses to close, so the dialog stays open during
        /// the background image adaptation.
        /// </summary>
        private Visibility showLoadingVis = Visibility.Collapsed;
        public Visibility ShowLoadingVis
        {
            get { return showLoadingVis; }
            set { showLoadingVis = value; OnPropertyChanged(); }
        }

        private bool isShowAIPic;
        public bool IsShowAIPic
        {
            get { return isShowAIPic; }
            set { isShowAIPic = value; OnPropertyChanged(); }
        }

        private bool isAiPreLearningOpen;
        public bool IsAiPreLearningOpen
        {
            get { return isAiPreLearningOpen; }
            set { isAiPreLearningOpen = value; OnPropertyChanged(); }
        }

        private string minIdentWeight;
        /// <summary>
        /// 最小识别重量（克）
        /// </summary>
        public string MinIdentWeight
        {
            get { return minIdentWeight; }
            set { minIdentWeight = value; OnPropertyChanged(); }
        }

        private string minConfidence;
        /// <summary>
        /// 最小置信度（1-100）
        /// </summary>
        public string MinConfidence
        {
            get { return minConfidence; }
            set { minConfidence = value; OnPropertyChanged(); }
        }

        private string picPerCount;
        /// <summary>
        /// AI图片匹配批次数量（本机）
        /// </summary>
        public string PicPerCount
        {
            get { return picPerCount; }
            set { picPerCount = value; OnPropertyChanged(); }
        }

        private bool isShowAmount;
        /// <summary>
        /// 显示金额
        /// </summary>
        public bool IsShowAmount
        {
            get { return isShowAmount; }
            set { isShowAmount = value; OnPropertyChanged(); }
        }
        #endregion

        public DelegateCommand<object> LoadCmd { get; set; }
        public DelegateCommand AiImagesAdaptorCommand { get; set; }
        public DelegateCommand AiPreLearningCommand { get; set; }
        public DelegateCommand SaveCmd { get; set; }
        public DelegateCommand ReturnCmd { get; set; }

        public Setting_AIViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            aiService = containerExtension.Resolve<IAiService>();
            // The command parameter is ignored; every load goes through LoadData.
            LoadCmd = new DelegateCommand<object>(o => LoadData());
            AiImagesAdaptorCommand = new DelegateCommand(AiImagesAdaptor);
            AiPreLearningCommand = new DelegateCommand(AiPreLearning);
            SaveCmd = new DelegateCommand(Save);
            ReturnCmd = new DelegateCommand(() => RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel)));
        }

        /// <summary>
        /// 读取AI设置
        /// </summary>
        public void LoadData()
        {
            // A null vendor list becomes an empty collection, so the matching below yields null
            // and falls to the defaults.
            AiTypes = new ObservableCollection<AiTypeInfo>((aiService.GetAiTypes() ?? new System.Collections.Generic.List<AiType>()).Select(t => new AiTypeInfo(t)));
            // operate "100" reads the settings; Save uses "200" on the same endpoint to write
            // them.
            var response = dataService.SettingAIWeigh(new SettingWeightModel { token = GlobalClass.User.Token, operate = "100" });
            if (response != null && response.Code == CodeType.Success && response.Data != null)
            {
                // Each flag is true only for the exact string "1".
                IsOpenAi = response.Data.is_open == "1";
                DeviceType = response.Data.current;
                TrialDeviceType = response.Data.is_trial == "1" ? response.Data.current : null;
                InputStoreNo = response.Data.branch_no;
                IsShowAIPic = response.Data.is_show_pic == "1";
                IsAiPreLearningOpen = response.Data.is_pre_learning == "1";
                MinIdentWeight = response.Data.min_ident_weight;
                MinConfidence = response.Data.min_confidence;
                IsShowAmount = response.Data.is_show_amount == "1";
            }
            else
            {
                // On failure the fields keep their earlier values and only the message is shown;
                // the vendor matching below still runs.
                TipTxt = response?.Message;
            }
            // The batch count comes from the local global value, not from the server response.
            PicPerCount = GlobalClass.PicPerCount.ToString();
            var current = aiService.CurrentAiType();
            // Example: if the AI service reports type "2" in use and the server has "3", CurrentAI
            // is vendor "2". If the service reports nothing, vendor "3" is used. If no vendor
            // matches, an empty AiTypeInfo is used.
            CurrentAI = AiTypes.FirstOrDefault(x => x.Type == (current?.Type ?? DeviceType)) ?? new AiTypeInfo();
            // Falls back to the first listed vendor when the server's type is not in the list, so
            // a choice is shown whenever the list has entries.
            SelectAiType = AiTypes.FirstOrDefault(x => x.Type == DeviceType) ?? AiTypes.FirstOrDefault();
            IsBind = !string.IsNullOrEmpty(DeviceType) && DeviceType != "0";
            IsShare = SelectAiType?.IsShare ?? false;
            // The button text follows the bound state: "解绑" when bound, "绑定" otherwise.
            BindingText = IsBind ? "解绑" : "绑定";
        }

        /// <summary>
        /// 保存AI设置，并按新设置开关、连接识别厂商
        /// </summary>
        private void Save()
        {
            // Every setting is sent back as a string, with booleans mapped to "1" and "0",
            // matching how LoadData reads them.
            var request = new SettingWeightModel
            {
                token = GlobalClass.User.Token,
                operate = "200",
                is_open = IsOpenAi ? "1" : "0",
                current = SelectAiType?.Type,
                branch_no = InputStoreNo,
                is_show_pic = IsShowAIPic ? "1" : "0",
                is_pre_learning = IsAiPreLearningOpen ? "1" : "0",
                min_ident_weight = MinIdentWeight,
                min_confidence = MinConfidence,
                is_show_amount = IsShowAmount ? "1" : "0"
            };
            var response = dataService.SettingAIWeigh(request);
            // A failed save shows the message and leaves the dialog open, and nothing is applied
            // locally.
            if (response == null || response.Code != CodeType.Success)
            {
                TipTxt = response?.Message;
                return;
            }
            // Kept in sync with what the server just accepted.
            DeviceType = request.current;
            if (IsOpenAi && !string.IsNullOrEmpty(request.current))
            {
                // Connects to the chosen vendor, then runs Init on a worker thread, so Save and
                // the close do not wait for initialization.
                aiService.Connect(request.current);
                Task.Factory.StartNew(() => aiService.Init());
            }
            // Runs whether or not a vendor is chosen, so turning AI off takes effect even without
            // a selection.
            aiService.SwitchAi(IsOpenAi);
            // 与销售界面读取AI设置时一样生效：置信度缩小100倍存储，批次数量存本机
            if (double.TryParse(MinConfidence, out var confidence)) GlobalClass.LowerConfidence = confidence / 100;
            if (double.TryParse(MinIdentWeight, out var weight)) GlobalClass.LowerRecognitionWeight = weight;
            // Only a positive integer is applied and written to the local config; "0" or
            // non-numeric text is ignored.
            if (int.TryParse(PicPerCount, out var count) && count > 0)
            {
                GlobalClass.PicPerCount = count;
                ConfigHelper.WriteValue("PicPerCount", PicPerCount);
            }
            aiService.SwitchAiAmountShow(IsShowAmount);
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
        }

        /// <summary>
        /// Turns AI image display off and tells the user the current vendor does not support it.
        /// </summary>
        public void ShowNoSupportAIpic()
        {
            IsShowAIPic = false;
            TipTxt = "当前识别厂商不支持AI图片";
        }

        /// <summary>
        /// Turns pre-learning off and shows that the current vendor does not support it.
        /// </summary>
        public void ShowNoSupportAiPreLearning()
        {
            IsAiPreLearningOpen = false;
            TipTxt = "当前识别厂商不支持AI预学习";
        }

        /// <summary>
        /// 按后台商品图片适配AI图片
        /// </summary>
        private void AiImagesAdaptor()
        {
            // The item list is fetched synchronously before the loading indicator appears; on
            // failure only the message is shown.
            var items = dataService.SettingAIItem();
            if (items == null || items.Code != CodeType.Success || items.Data == null)
            {
                TipTxt = items?.Message;
                return;
            }
            // Shown before the worker starts, which also blocks closing the dialog until the
            // worker resets it.
            ShowLoadingVis = Visibility.Visible;
            Task.Factory.StartNew(() =>
            {
                // null is passed as the second argument.
                var result = aiService.AIImagesAdaptor(items.Data, null);
                // The property updates are marshalled back to the UI thread, since the bound
                // properties belong to the view.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ShowLoadingVis = Visibility.Collapsed;
                    // Example: 8 successes and 2 failures show "成功8，失败2"; a null result clears the
                    // tip.
                    TipTxt = result == null ? "" : $"成功{result.SuccessCount}，失败{result.FailCount}";
                });
            });
        }

        /// <summary>
        /// AI预学习
        /// </summary>
        private void AiPreLearning()
        {
            var items = dataService.SettingAIItem();
            if (items != null && items.Code == CodeType.Success && items.Data != null)
            {
                // The item list is passed straight to the AI service on the calling thread, with
                // no loading indicator.
                aiService.PreLearning(items.Data);
            }
            else
            {
                TipTxt = items?.Message;
            }
        }

        public bool CanCloseDialog()
        {
            // Closing is refused only while image adaptation is running.
            return ShowLoadingVis != Visibility.Visible;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }
    }

    /// <summary>
    /// 识别厂商（设置界面显示用）
    /// </summary>
    public class AiTypeInfo
    {
        /// <summary>
        /// Empty instance used as the fallback when no vendor matches.
        /// </summary>
        public AiTypeInfo()
        {
        }

        /// <summary>
        /// Copies one vendor from the AI service; the SupportPreLearning source field is stored as
        /// SupportAiPreLearning.
        /// </summary>
        public AiTypeInfo(AiType type)
        {
            Name = type.Name;
            Type = type.Type;
            IsShare = type.IsShare;
            SupportAiPic = type.SupportAiPic;
            SupportAiPreLearning = type.SupportPreLearning;
        }

        public string Name { get; set; }
        public string Type { get; set; }
        public bool IsShare { get; set; }
        public bool SupportAiPic { get; set; }
        public bool SupportAiPreLearning { get; set; }

        /// <summary>
        /// The vendor name is returned so that list controls without a template show it.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
