/*
 * Drives a dialog that either registers a new member or, when opened with type "vip_modify", edits
 * an existing one. OnDialogOpened stores the caller's parameters. LoadMethod then fetches the
 * member categories and the required and visible fields on a worker task, and in modify mode it
 * loads the member's current details through GetVip. The bound properties hold the form, and
 * ConfirmAddMethod packs them into one request model that goes either to registration or to
 * ModifyVipInfo. Results are reported through follow-up dialogs, and RequestClose ends the dialog.
 */
using K.Controls.Controls.Helper;
using K.Controls.Controls;
using K.Controls.Properties;
using J.Core.Commands;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using J.Core.Ioc;
using J.Core.Mvvm;
using J.Wpf.Services.Dialogs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace K.CashierModule.ViewModels.Dialogs.AddVIP
{
    /// <summary>
    /// 新增VIP对话框。
    /// </summary>
    public class AddVIPViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// 数据服务。
        /// </summary>
        private IDataService dataService;

        /// <summary>
        /// 对话框服务。
        /// </summary>
        private IDialogService dialogService;

        /// <summary>
        /// 主页面传递过来的手机号码。
        /// </summary>
        public string queryPhone = string.Empty;

        /// <summary>
        /// 标题。
        /// </summary>
        private string _titleStr = Lang.label_new_member;
        /// <summary>
        /// 加载中...图片。
        /// </summary>
        private System.Windows.Visibility _showLoadingVis = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// 必填会员类型。
        /// </summary>
        private bool _isMustType = true;
        /// <summary>
        /// 必填会员号码。
        /// </summary>
        private bool _isMustNumber = true;
        /// <summary>
        ///必填会员名称。
        /// </summary>
        private bool _isMustName = false;
        /// <summary>
        /// VIP的类型。
        /// </summary>
        private string _vIPType = default;
        /// <summary>
        /// VIP的号码。
        /// </summary>
        private string _vIPNumber = default;
        /// <summary>
        /// VIP的名字。
        /// </summary>
        private string _vIPName = default;
        /// <summary>
        /// VIP的生日。
        /// </summary>
        private string _vIPBirthday = default;
        /// <summary>
        /// VIP的性别。
        /// </summary>
        private string _vIPGender = default;
        /// <summary>
        /// VIP的身份证。
        /// </summary>
        private string _vIPIdCard = default;
        /// <summary>
        /// 是否显示备注。
        /// </summary>
        private bool _isShowMemo = false;
        /// <summary>
        /// VIP的备注。
        /// </summary>
        private string _vIPRemark = default;
        /// <summary>
        /// 是否显示键盘。
        /// </summary>
        private bool _showSystemKey = false;
        /// <summary>
        /// 添加按钮是否可用。
        /// </summary>
        private bool _btnAddEnabled = false;
        /// <summary>
        /// 显示类型错误信息。
        /// </summary>
        private bool _showTypeError = false;
        /// <summary>
        /// 显示号码错误信息。
        /// </summary>
        private bool _showNumberError = false;
        /// <summary>
        /// 显示名称错误信息。
        /// </summary>
        private bool _showNameError = false;
        /// <summary>
        /// 会员类型列表。
        /// </summary>
        private List<CategoriesInfo> _vIPTypeList = default;

        /// <summary>
        /// 选中的会员类型。
        /// </summary>
        private CategoriesInfo _selectVIPType;

        //NumberKeyboard 工具包里的键盘 的调起是否是通过查询VIP弹出新增VIP弹窗
        private bool _isQueryAdd = false;

        /// <summary>
        /// Backs IsCheckM and starts false, while _isCheckG starts true, so exactly one of the two
        /// check flags is set on a fresh form.
        /// </summary>
        private bool _isCheckM = false;

        private bool _isCheckG = true;

        #region Prop
        /// <summary>
        /// 标题。
        /// </summary>
        public string Title
        {
            // Always returns the fixed new-member label and raises no change notification; the
            // modify-mode caption set in OnDialogOpened goes to TitleStr instead, so bindings to
            // this property never show it.
            get { return Lang.label_new_member; }


        }

        #endregion

        #region 自定义属性
        /// <summary>
        /// Raising this asks the dialog host to close the dialog; CloseMethod passes null, while
        /// Close passes a Save result whose parameters carry code set to the member number.
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// 类型
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// 会员号。
        /// </summary>
        public string vipNo { get; set; }

        /// <summary>
        /// 会员id。
        /// </summary>
        public string userId { get; set; }
        #endregion

        #region 属性
        /// <summary>
        /// 加载中...图片。
        /// </summary>
        public System.Windows.Visibility ShowLoadingVis
        {
            get { return _showLoadingVis; }
            // Like the other setters here, this assigns and raises change notification even when
            // the value is unchanged; LoadMethod sets it from a worker task as well as from the UI
            // thread.
            set { _showLoadingVis = value; OnPropertyChanged(nameof(ShowLoadingVis)); }
        }
        /// <summary>
        /// 标题。
        /// </summary>
        public string TitleStr
        {
            get { return _titleStr; }
            // Replaced by the caller's name parameter in modify mode; otherwise it keeps the
            // new-member label it was initialised with.
            set { _titleStr = value; OnPropertyChanged(nameof(TitleStr)); }
        }
        /// <summary>
        /// 会员类型。
        /// </summary>
        public string VIPType
        {
            get { return _vIPType; }
            // Display text for the category box: name_ext of a category from the list or the
            // picker, or in modify mode category_no and category_name joined by a space, e.g.
            // number A1 and name Gold give "A1 Gold".
            set { _vIPType = value; OnPropertyChanged(nameof(VIPType)); }
        }
        /// <summary>
        /// 会员号码。
        /// </summary>
        public string VIPNumber
        {
            get { return _vIPNumber; }
            // Bound phone field; ConfirmAddMethod sends it as phone only when it is non-empty.
            set { _vIPNumber = value; OnPropertyChanged(nameof(VIPNumber)); }
        }
        /// <summary>
        /// 会员名称。
        /// </summary>
        public string VIPName
        {
            get { return _vIPName; }
            set { _vIPName = value; OnPropertyChanged(nameof(VIPName)); }
        }
        /// <summary>
        /// 会员生日。
        /// </summary>
        public string VIPBirthday
        {
            get { return _vIPBirthday; }
            // Holds the text DateSelectView returned or the server sent; slashes become dashes
            // only when ConfirmAddMethod builds the request.
            set { _vIPBirthday = value; OnPropertyChanged(nameof(VIPBirthday)); }
        }
        /// <summary>
        /// 会员性别。
        /// </summary>
        public string VIPGender
        {
            get { return _vIPGender; }
            // Sex code string: GetVip treats "1" as the IsCheckM case and anything else, null
            // included, as the IsCheckG case.
            set { _vIPGender = value; OnPropertyChanged(nameof(VIPGender)); }
        }
        /// <summary>
        /// 会员身份证。
        /// </summary>
        public string VIPIdCard
        {
            get { return _vIPIdCard; }
            set { _vIPIdCard = value; OnPropertyChanged(nameof(VIPIdCard)); }
        }

        /// <summary>
        /// 会员备注。
        /// </summary>
        public string VIPRemark
        {
            get { return _vIPRemark; }
            set { _vIPRemark = value; OnPropertyChanged(nameof(VIPRemark)); }
        }

        /// <summary>
        /// 必填会员类型。
        /// </summary>
        public bool IsMustType
        {
            get { return _isMustType; }
            // The three required markers start as type and number required and name optional;
            // UnloadMethod restores these starting values.
            set { _isMustType = value; OnPropertyChanged(nameof(IsMustType)); }
        }
        /// <summary>
        /// 必填号码。
        /// </summary>
        public bool IsMustNumber
        {
            get { return _isMustNumber; }
            set { _isMustNumber = value; OnPropertyChanged(nameof(IsMustNumber)); }
        }
        /// <summary>
        /// 必填名称。
        /// </summary>
        public bool IsMustName
        {
            get { return _isMustName; }
            set { _isMustName = value; OnPropertyChanged(nameof(IsMustName)); }
        }
        /// <summary>
        /// 显示备注。
        /// </summary>
        public bool IsShowMemo
        {
            get { return _isShowMemo; }
            // Turned on by LoadMethod when the server lists "memo" among shown properties; nothing
            // in this class turns it back off.
            set { _isShowMemo = value; OnPropertyChanged(nameof(IsShowMemo)); }
        }
        /// <summary>
        /// 是否显示键盘。
        /// </summary>
        public bool ShowSystemKey
        {
            get { return _showSystemKey; }
            set { _showSystemKey = value; OnPropertyChanged(nameof(ShowSystemKey)); }
        }
        /// <summary>
        /// 添加按钮的使用状态。
        /// </summary>
        public bool BtnAddEnabled
        {
            get { return _btnAddEnabled; }
            // UnloadMethod is the only place in this class that writes this flag and the three
            // error flags below, each time resetting them to false.
            set { _btnAddEnabled = value; OnPropertyChanged(nameof(BtnAddEnabled)); }
        }
        /// <summary>
        /// 显示类型错误信息。
        /// </summary>
        public bool ShowTypeError
        {
            get { return _showTypeError; }
            set { _showTypeError = value; OnPropertyChanged(nameof(ShowTypeError)); }
        }
        /// <summary>
        /// 显示号码错误信息。
        /// </summary>
        public bool ShowNumberError
        {
            get { return _showNumberError; }
            set { _showNumberError = value; OnPropertyChanged(nameof(ShowNumberError)); }
        }
        /// <summary>
        /// 显示名称错误信息。
        /// </summary>
        public bool ShowNameError
        {
            get { return _showNameError; }
            set { _showNameError = value; OnPropertyChanged(nameof(ShowNameError)); }
        }
        /// <summary>
        /// 会员类型列表。
        /// </summary>
        public List<CategoriesInfo> VIPTypeList
        {
            get { return _vIPTypeList; }
            // This setter and SelectVIPType's raise no change notification, unlike the other
            // properties of the form.
            set { _vIPTypeList = value; }
        }
        /// <summary>
        /// 选中的会员类型。
        /// </summary>
        public CategoriesInfo SelectVIPType
        {
            get { return _selectVIPType; }
            // Source of the category_no sent on confirm and of the code handed to the picker; null
            // until LoadMethod assigns the first category for a new member or the picker returns
            // one.
            set { _selectVIPType = value; }
        }

        //NumberKeyboard 工具包里的键盘 的调起是否是通过查询VIP弹出新增VIP弹窗
        public bool IsQueryAdd
        {
            get
            {
                return _isQueryAdd;
            }
            set
            {
                _isQueryAdd = value;
                // Set from the isqueryadd parameter; it decides which success dialog
                // ConfirmAddMethod shows after a registration.
                OnPropertyChanged(nameof(IsQueryAdd));
            }
        }

        /// <summary>
        /// 搜索语的搜索场景。
        /// </summary>
        public string scene = "0";

        /// <summary>
        /// 第一次加载数据
        /// </summary>
        public bool isFirst = true;

        /// <summary>
        /// 结果修改的搜索场景。
        /// </summary>
        public string modifyQueryScene = "2";

        /// <summary>
        /// 是否是男性。
        /// </summary>
        public bool IsCheckM
        {
            get => _isCheckM;
            set
            {
                _isCheckM = value;
                OnPropertyChanged(nameof(IsCheckM));
            }
        }


        /// <summary>
        /// 是否是女性。
        /// </summary>
        public bool IsCheckG
        {
            get => _isCheckG;
            set
            {
                _isCheckG = value;
                OnPropertyChanged(nameof(IsCheckG));
            }
        }

        private string _isFunQuery;
        #endregion

        #region 小分辨率属性
        /// <summary>
        /// 按钮长度。
        /// </summary>
        private double btnWidth = 270;
        /// <summary>
        /// 按钮宽度。
        /// </summary>
        public double BtnWidth
        {
            // Defaults are 270 for the button and 560 for the text box; LoadMethod narrows them to
            // 230 and 480 only when IsSamllRes is true and the language is zh, and nothing here
            // widens them again.
            get { return btnWidth; }
            set
            {
                btnWidth = value;
                OnPropertyChanged(nameof(BtnWidth));
            }
        }

        /// <summary>
        /// 文本宽度。
        /// </summary>
        private double textBoxWidth = 560;
        /// <summary>
        /// 文本宽度
        /// </summary>
        public double TextBoxWidth
        {
            get { return textBoxWidth; }
            set
            {
                textBoxWidth = value;
                OnPropertyChanged(nameof(TextBoxWidth));
            }
        }
        #endregion

        #region 命令
        /// <summary>
        /// 选择类型。
        /// </summary>
        public DelegateCommand<CommonTextBox> SelectTypeCmd => new Lazy<DelegateCommand<CommonTextBox>>(() => { return new DelegateCommand<CommonTextBox>(SelectTypeMethod); }).Value;

        /// <summary>
        /// 性别切换命令。
        /// </summary>
        public DelegateCommand<string> GenderSwitchCmd => new Lazy<DelegateCommand<string>>(() => { return new DelegateCommand<string>(GenderSwitchMethod); }).Value;

        /// <summary>
        /// 卸载。
        /// </summary>
        public DelegateCommand UnloadCmd => new Lazy<DelegateCommand>(() => { return new DelegateCommand(UnloadMethod); }).Value;
        /// <summary>
        /// 选择生日。
        /// </summary>
        public DelegateCommand SelectBirthdayCmd => new Lazy<DelegateCommand>(() => { return new DelegateCommand(SelectBirthdayMethod); }).Value;
        /// <summary>
        /// 显示软键盘。
        /// </summary>
        public DelegateCommand ShowSystemKeyCmd => new Lazy<DelegateCommand>(() => { return new DelegateCommand(ShowSystemKeyMethod); }).Value;
        /// <summary>
        /// 确认添加。
        /// </summary>
        public DelegateCommand ConfirmAddCmd => new Lazy<DelegateCommand>(() => { return new DelegateCommand(ConfirmAddMethod); }).Value;
        /// <summary>
        /// 返回。
        /// </summary>
        public DelegateCommand ReturnCmd => new Lazy<DelegateCommand>(() => { return new DelegateCommand(CloseMethod); }).Value;
        #endregion

        /// <summary>
        /// 构造方法。
        /// </summary>
        public AddVIPViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            // Both services are resolved once from the container and serve every request and
            // dialog in this class.
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
        }
        /// <summary>
        /// 加载。
        /// </summary>
        public void LoadMethod()
        {
            if (IsSamllRes == true && GlobalClass.Lang == Langs.zh)
            {
                TextBoxWidth = 480;
                BtnWidth = 230;
            }
            // Shown before the task starts; the task hides it as soon as GetVipRegisterInfo
            // returns, whether or not the request succeeded.
            ShowLoadingVis = Visibility.Visible;
            //初始化数据
            VIPTypeList = new List<CategoriesInfo>();
            //异步加载
            Task.Factory.StartNew(() =>
            {
                // scene becomes "1" for modify and otherwise keeps its initial "0";
                // SelectTypeMethod later passes the same scene to the category picker.
                if (!string.IsNullOrEmpty(type) && type == "vip_modify")
                {
                    scene = "1";
                }
                // Runs on the worker thread and blocks it, not the UI thread, until the server
                // answers.
                Response<VIPRegisterInfoModel> result = dataService.GetVipRegisterInfo(GlobalClass.User.Token, scene);
                ShowLoadingVis = Visibility.Collapsed;
                if (result != null && result.Code == CodeType.Success)
                {
                    VIPTypeList = result?.Data?.categories;
                    // The box text takes the first category in both modes, but only a new member
                    // also gets it as SelectVIPType; in modify mode GetVip later replaces the text
                    // and the selection stays null until the user picks one.
                    VIPType = VIPTypeList?.FirstOrDefault()?.name_ext;
                    if (type != "vip_modify")
                    {
                        SelectVIPType = VIPTypeList?.FirstOrDefault();
                    }
                    if (result?.Data?.must_properties != null)
                    {
                        // Each required property the server lists switches on its marker, and
                        // unknown names are ignored; phone is the exception, marked optional in
                        // modify mode even when listed.
                        foreach (var item in result?.Data?.must_properties)
                        {
                            switch (item)
                            {
                                case "category_no":
                                    IsMustType = true;
                                    break;
                                case "phone":
                                    if (type != "vip_modify")
                                    {
                                        IsMustNumber = true;
                                    }
                                    else
                                    {
                                        IsMustNumber = false;
                                    }
                                    break;
                                case "name":
                                    IsMustName = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    if (result?.Data?.show_properties != null)
                    {
                        // Only "memo" is recognised; other listed properties have no effect on the
                        // form.
                        foreach (var item in result?.Data?.show_properties)
                        {
                            switch (item)
                            {
                                case "memo":
                                    IsShowMemo = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // Covers both a null response and a non-success code; SetTopTips marshals to
                    // the UI thread itself, so the worker can call it directly.
                    SetTopTips(IconTypes.warn, result?.Message);
                }
                // Runs after the settings request whatever its outcome, still on the worker
                // thread, so GetVip's own request also stays off the UI thread.
                if (type == "vip_modify")
                {
                    GetVip();
                }
            });
        }

        /// <summary>
        /// Sends the edited fields as a modify request: the caller's model gets the member number,
        /// the user id found by GetVip, the modify scene and operate "200", where GetVip sends
        /// "100".
        /// </summary>
        public void ModifyVipInfo(RegisterVIPDataModel model)
        {
            // These checks skip redundant assignments; ConfirmAddMethod has usually made the
            // indicator visible already.
            if (ShowLoadingVis != Visibility.Visible)
            {
                ShowLoadingVis = Visibility.Visible;
            }

            model.vip_no = vipNo;
            // Empty or null unless GetVip's read returned member data, because GetVip clears it
            // before copying user_id.
            model.user_id = userId;
            model.scene = modifyQueryScene;
            model.operate = "200";

            Task.Factory.StartNew(() =>
            {
                // The request runs on a worker task, and its result is handled inside
                // Dispatcher.Invoke because that code opens dialogs and updates bound state.
                var result = dataService.GetVipModify(model);

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (ShowLoadingVis == Visibility.Visible)
                    {
                        ShowLoadingVis = Visibility.Collapsed;
                    }

                    if (result != null && result.Code == CodeType.Success)
                    {
                        //弹框提示用户修改信息成功
                        dialogService.ShowDialog(nameof(Views.PosSaveView), new DialogParameters($"closeIcon=1&text={Lang.label_modify_suc}&alignment=center&showtime=1&icon=1&icontype=1"), dr =>
                        {
                            // Closing waits for the success dialog's callback, then hands the
                            // member number back through a Save result.
                            string vipno = vipNo;
                            Close(vipno);
                        });
                    }
                    else
                    {
                        // On failure the dialog stays open with its values, so the user can
                        // correct them and resend.
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.tip_save_fail}&message={result?.Message}&text={Lang.bt_understand}&EnterKeyText=Esc"), null);
                    }
                }));
            });
        }

        /// <summary>
        /// 获取VIP。
        /// </summary>
        public void GetVip()
        {
            // Without a member number there is nothing to read, so the form keeps what LoadMethod
            // set.
            if (string.IsNullOrEmpty(vipNo))
            {
                return;
            }

            RegisterVIPDataModel model = new RegisterVIPDataModel();
            model.token = GlobalClass.User.Token;
            // Operate "100" with the same scene as ModifyVipInfo requests the member record that
            // the fields below are filled from.
            model.operate = "100";
            model.scene = modifyQueryScene;
            model.vip_no = vipNo;

            ShowLoadingVis = System.Windows.Visibility.Visible;

            // Called synchronously; LoadMethod invokes this from its worker task, so only the
            // updates below are marshalled to the UI thread.
            Response<ModifyResultModel> result = dataService.GetVipModify(model);

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                ShowLoadingVis = System.Windows.Visibility.Collapsed;

                if (result != null && result.Code == CodeType.Success)
                {
                    // Cleared on every successful response, so user_id is set again only when Data
                    // is present.
                    userId = string.Empty;

                    if (result?.Data != null)
                    {
                        VIPType = string.Format(result?.Data.category_no + " " + result?.Data.category_name);
                        VIPNumber = result?.Data.telephone;
                        VIPName = result?.Data.name;
                        VIPBirthday = result?.Data.birthday;
                        VIPGender = result?.Data.sex;

                        // A sex of "1" checks IsCheckM; any other value, including null or empty,
                        // checks IsCheckG, so exactly one flag ends up true.
                        if (VIPGender == "1")
                        {
                            IsCheckM = true;
                            IsCheckG = false;
                        }
                        else
                        {
                            IsCheckM = false;
                            IsCheckG = true;
                        }

                        VIPIdCard = result?.Data.id_card;
                        VIPRemark = result?.Data.memo;
                        // This id is what ModifyVipInfo later sends back as user_id.
                        userId = result?.Data.user_id;
                    }
                    else
                    {
                        SetTopTips(IconTypes.warn, result?.Message);
                    }
                }
                else
                {
                    SetTopTips(IconTypes.warn, result?.Message);
                }
            }));
        }

        /// <summary>
        /// Uses the non-modal Show rather than ShowDialog, and wraps it in Dispatcher.Invoke so
        /// worker tasks can call it.
        /// </summary>
        private void SetTopTips(IconTypes iconType, string msg)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                dialogService.Show("InfoDialog", new DialogParameters($"icontype={iconType}&message={msg}"));
            }));
        }

        /// <summary>
        /// 卸载界面后事件。
        /// </summary>
        private void UnloadMethod()
        {
            // Restores the required markers, error markers and keyboard flag to their field
            // defaults and closes the touch keyboard; entered values and IsShowMemo are left as
            // they are.
            IsMustType = true;
            IsMustNumber = true;
            IsMustName = false;

            ShowSystemKey = false;
            BtnAddEnabled = false;
            ShowTypeError = false;
            ShowNumberError = false;
            ShowNameError = false;
            TouchKeyBoardHelper.CloseKeyBoardFun();
        }
        /// <summary>
        /// 确认添加。
        /// </summary>
        private void ConfirmAddMethod()
        {
            // Shown for both paths; the register path hides it after its synchronous call, and
            // ModifyVipInfo hides it from its own task.
            ShowLoadingVis = Visibility.Visible;
            //0按照接口文档传参数

            RegisterVIPDataModel model = new RegisterVIPDataModel();
            model.token = GlobalClass.User.Token;
            // The category number comes from SelectVIPType, which LoadMethod sets to the default
            // type for a new member and SelectTypeMethod sets to a picked type; in modify mode an
            // untouched picker sends no category.
            if (SelectVIPType != null)
            {
                if (!string.IsNullOrEmpty(SelectVIPType?.no))
                {
                    // Sent only when the selected category has a non-empty number; otherwise the
                    // model's category_no is left unset.
                    model.category_no = SelectVIPType?.no;
                }
            }

            if (!string.IsNullOrEmpty(VIPNumber))
            {
                model.phone = VIPNumber;
            }
            if (!string.IsNullOrEmpty(VIPName))
            {
                model.name = VIPName;
            }
            if (!string.IsNullOrEmpty(VIPBirthday))
            {
                // Slashes become dashes, e.g. a value in yyyy/MM/dd form is sent as yyyy-MM-dd;
                // text without slashes is sent unchanged.
                model.birth_day = VIPBirthday?.Replace("/", "-");
            }
            // Unlike the fields above, sex, id card and memo are always assigned, even when they
            // are null or empty.
            model.sex = VIPGender;
            model.id_card = VIPIdCard;
            model.memo = VIPRemark;

            if (type == "vip_modify")
            {
                // The modify path returns at once; ModifyVipInfo finishes on a worker task and
                // reports through its own dialogs.
                ModifyVipInfo(model);
            }
            else
            {
                // Registration runs synchronously on the calling thread, unlike the modify path,
                // and the indicator is hidden right after it returns.
                var result = dataService.RegisterVIP(model);
                ShowLoadingVis = Visibility.Collapsed;
                if (result?.Code == CodeType.Success)
                {
                    // Prefers vip_no and falls back to user_id when vip_no is null or empty; this
                    // code is what QueryVipView is opened with.
                    var vipcode = !string.IsNullOrEmpty(result.Data?.vip_no) ? result.Data?.vip_no : result.Data?.user_id;
                    // Outside a query flow, the success dialog offers OK and a set-password choice
                    // on F1; in a query flow it closes itself after showtime and this dialog
                    // closes before the query view opens.
                    if (IsQueryAdd == false)
                    {
                        dialogService.ShowDialog(nameof(Views.PosSaveView), new DialogParameters($"text={Lang.label_registered_suc}&savetext={Lang.bt_ok}&canceltext={Lang.bt_set_a_password}&cancelKey=F1&icontype=1&alignment=center&reversal=1"), dr =>
                        {
                            // Yes closes this dialog; No first opens the password dialog and
                            // closes this one once that returns.
                            if (dr.Result == ButtonResult.Yes)
                            {
                                CloseMethod();
                            }
                            //新增VIP后弹出设置密码窗口
                            else if (dr.Result == ButtonResult.No)
                            {
                                // The new member's number, user id and default_pwd go to the
                                // password dialog, and this dialog closes whatever that one
                                // returns.
                                dialogService.ShowDialog(nameof(Views.Dialogs.ModifyPwdView), new DialogParameters($"type=1&vipno={result?.Data.vip_no}&userid={result?.Data.user_id}&haspwd={result?.Data?.default_pwd}"), (drr) =>
                                {
                                    CloseMethod();
                                });
                            }
                            //延迟执行页面跳转，解决保存成功弹窗关闭时确定按钮事件还生效的问题
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // Queued for every result of the success dialog, not only Yes or
                                // No; isfunc=1 and functype=1 are passed only on this path.
                                dialogService.ShowDialog(nameof(Views.Dialogs.QueryVipView), new DialogParameters($"code=" + vipcode + "&isfunc=1&functype=1"));
                            }), DispatcherPriority.ContextIdle);
                        });
                    }
                    else
                    {
                        dialogService.ShowDialog(nameof(Views.PosSaveView), new DialogParameters($"text={Lang.label_registered_suc}&alignment=center&showtime=1&icontype=1"), dr =>
                        {
                            //弹窗立马跳转会导致误触窗口按提示提交
                            CloseMethod();
                            //延迟执行页面跳转，解决保存成功弹窗关闭时确定按钮事件还生效的问题
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // Only the code is passed here, without the isfunc and functype
                                // flags of the other path.
                                dialogService.ShowDialog(nameof(Views.Dialogs.QueryVipView), new DialogParameters($"code=" + vipcode));
                            }), DispatcherPriority.ContextIdle);
                        });
                    }
                }
                else
                {
                    // Failure leaves the form and its values in place for another attempt.
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.tip_registration_failed}&message={result?.Message}&text={Lang.bt_understand}&EnterKeyText=Esc"), null);
                }
            }
        }
        /// <summary>
        /// 切换性别。
        /// </summary>
        /// <param name="obj"></param>
        private void GenderSwitchMethod(string obj)
        {
            // Only the sex code changes here; IsCheckM and IsCheckG keep their current values.
            VIPGender = obj;
        }
        /// <summary>
        /// 选择类型。
        /// </summary>
        private void SelectTypeMethod(CommonTextBox textbox)
        {
            // Passes the current category number, empty when nothing is selected, and the same
            // scene LoadMethod used.
            dialogService.ShowDialog(nameof(Views.Dialogs.AddVIP.VIPClassifyView), new DialogParameters($"code={SelectVIPType?.no}&scene={scene}"), new Action<IDialogResult>(dr =>
            {
                if (dr.Result == ButtonResult.OK)
                {
                    // The picker returns the category as a JSON string under "result"; on OK it
                    // replaces the selection and the box text, then focus and a full selection
                    // return to the category box.
                    SelectVIPType = JsonConvert.DeserializeObject<CategoriesInfo>(dr.Parameters.GetValue<string>("result"));
                    VIPType = SelectVIPType.name_ext;
                    textbox.Focus();
                    textbox.SelectAll();
                }
            }));
        }
        /// <summary>
        /// 选择生日。
        /// </summary>
        private void SelectBirthdayMethod()
        {
            // Passes the current birthday text as the date parameter of the picker.
            dialogService.ShowDialog(nameof(Views.Dialogs.AddVIP.DateSelectView), new DialogParameters($"date={VIPBirthday}"), new Action<IDialogResult>((dr) =>
            {
                // Only Yes applies the picked date; any other result keeps the previous birthday.
                if (dr.Result == ButtonResult.Yes)
                {
                    VIPBirthday = dr.Parameters.GetValue<string>("result");
                }
            }));
        }
        /// <summary>
        /// 显示软键盘。
        /// </summary>
        private void ShowSystemKeyMethod()
        {
            // Opens the touch keyboard; UnloadMethod closes it again when the view unloads.
            TouchKeyBoardHelper.OpenKeyBoardFun();
        }
        /// <summary>
        /// 关闭。
        /// </summary>
        private void CloseMethod()
        {
            // Clears the phone handed over by the caller and closes by passing null instead of a
            // dialog result.
            queryPhone = string.Empty;
            RequestClose?.Invoke(null);
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="vipno"></param>
        private void Close(string vipno)
        {
            // Used only after a successful modify; the opener reads the member number from the
            // code parameter.
            RequestClose?.Invoke(new DialogResult(ButtonResult.Save, new DialogParameters($"code={vipno}")));
        }
        /// <summary>
        /// 是否可以取消。
        /// </summary>
        /// <returns></returns>
        public bool CanCloseDialog()
        {
            // Always allows closing, so the host is never blocked from closing this dialog.
            return true;
        }
        /// <summary>
        /// 窗口关闭发生。
        /// </summary>
        public void OnDialogClosed()
        {

        }

        /// <summary>
        /// 窗口打开发生。
        /// </summary>
        /// <param name="parameters"></param>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Only the exact string "1" counts as true; a missing, blank or different value gives
            // false.
            var isqueryadd = parameters.GetValue<string>("isqueryadd");
            IsQueryAdd = !string.IsNullOrWhiteSpace(isqueryadd) && isqueryadd == "1";

            queryPhone = parameters.GetValue<string>("phone");

            // LoadMethod, GetVip's caller logic and ConfirmAddMethod all branch on this value
            // being "vip_modify".
            type = parameters.GetValue<string>("type");
            if (type == "vip_modify")
            {
                TitleStr = parameters.GetValue<string>("name");
            }
            var result = parameters.GetValue<string>("result");
            if (!string.IsNullOrEmpty(result))
            {
                // An empty result keeps any earlier vipNo; in modify mode GetVip returns early
                // without one.
                vipNo = result;
            }

            // Replaces the default "2" with whatever the caller passed; GetVip and ModifyVipInfo
            // both send this value as scene.
            modifyQueryScene = parameters.GetValue<string>("modifyQueryScene");
        }
    }
}
