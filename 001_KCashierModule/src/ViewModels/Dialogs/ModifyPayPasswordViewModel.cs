/*
 * Runs a password-change dialog for either the logged-in cashier or a member, choosing the path by
 * whether VipNo is set. OnNavigatedTo fills VipNo, UserId, IsShoppingCard and IsHasPwd from
 * navigation parameters, reads the user from GlobalClass.User and sets PageTitle. LoadCmd keeps
 * the view so ModifyPasswordMethod can read its three password boxes, which means LoadCmd must run
 * before ModifyPasswordCmd. ModifyPasswordMethod builds a VipPasswordModel and calls the matching
 * data service method synchronously. On success it publishes CloseViewEvent and shows a success
 * dialog; on a known error code it marks the one field the code names.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.Controls;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class ModifyPayPasswordViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Replaced in OnNavigatedTo by the "isshoppingcard" parameter, and sent as
        /// is_shopping_card only on the member path.
        /// </summary>
        public string IsShoppingCard { get; set; } = "0";
        private IDataService dataService;
        public IDialogService dialogService;
        /// <summary>
        /// LoadMethod sets this and UnloadMethod clears it to null. ModifyPasswordMethod
        /// dereferences it without a check, so it must be set whenever the modify command runs.
        /// </summary>
        private ModifyPayPasswordView ModifyView;

        /// <summary>
        /// Title stays the payment-password label. PageTitle is the one OnNavigatedTo changes for
        /// each caller.
        /// </summary>
        public string Title => Lang.label_payment_password_change;
        private string _pageTitle;
        public string PageTitle
        {
            get { return _pageTitle; }
            set { _pageTitle = value; OnPropertyChanged("PageTitle"); }
        }

        /// <summary>
        /// UserNo, UserName and VipNo raise no change notification. OnNavigatedTo sets them before
        /// PageTitle, and PageTitle is what notifies the view.
        /// </summary>
        private string _userNo;
        public string UserNo
        {
            get { return _userNo; }
            set { _userNo = value; }
        }
        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }
        private string _vipNo;
        public string VipNo
        {
            get { return _vipNo; }
            set { _vipNo = value; }
        }

        /// <summary>
        /// Comes from the "userid" navigation parameter and goes into the model as user_id only
        /// when VipNo is set.
        /// </summary>
        public string UserId { get; set; }

        private bool isHasPwd { get; set; }
        public bool IsHasPwd
        {
            get { return isHasPwd; }
            set
            {
                isHasPwd = value;
                OnPropertyChanged("IsHasPwd");
            }
        }

        //密码
        private string _oldPassword;
        public string OldPassword
        {
            get { return _oldPassword; }
            set
            {
                _oldPassword = value;
                OnPropertyChanged("OldPassword");
            }
        }

        private bool isOldPwdBoxFoucused;
        public bool IsOldPwdBoxFoucused
        {
            get { return isOldPwdBoxFoucused; }
            set
            {
                isOldPwdBoxFoucused = value;
                OnPropertyChanged("IsOldPwdBoxFoucused");
            }
        }

        private string _oldErrorMsg;
        public string OldErrorMsg
        {
            get { return _oldErrorMsg; }
            set
            {
                _oldErrorMsg = value;
                OnPropertyChanged("OldErrorMsg");
            }
        }

        /// <summary>
        /// Holds the string form of a brush resource, so bindings receive text rather than a Brush.
        /// The error handling swaps it for the string form of CommonErrorBrush. The lookup runs
        /// during construction, so the resource key must exist by then.
        /// </summary>
        private string _oldBrush = Application.Current.Resources["FFFFFFF20_D4D5DA_FFFFFF20_D4D5DA_Brush"].ToString();
        public string OldBrush
        {
            get { return _oldBrush; }
            set { _oldBrush = value; OnPropertyChanged("OldBrush"); }
        }

        //新密码
        private string _newPassword;
        public string NewPassword
        {
            get { return _newPassword; }
            set
            {
                _newPassword = value;
                OnPropertyChanged("NewPassword");
            }
        }

        private bool isNewPwdBoxFoucused;
        public bool IsNewPwdBoxFoucused
        {
            get { return isNewPwdBoxFoucused; }
            set
            {
                isNewPwdBoxFoucused = value;
                OnPropertyChanged("IsNewPwdBoxFoucused");
            }
        }

        private string _newErrorMsg;
        public string NewErrorMsg
        {
            get { return _newErrorMsg; }
            set
            {
                _newErrorMsg = value;
                OnPropertyChanged("NewErrorMsg");
            }
        }

        private string _newBrush = Application.Current.Resources["FFFFFFF20_D4D5DA_FFFFFF20_D4D5DA_Brush"].ToString();
        public string NewBrush
        {
            get { return _newBrush; }
            set { _newBrush = value; OnPropertyChanged("NewBrush"); }
        }

        private string _verifyPassword;
        public string VerifyPassword
        {
            get { return _verifyPassword; }
            set
            {
                _verifyPassword = value;
                OnPropertyChanged("VerifyPassword");
            }
        }

        private bool isVerifyPwdBoxFoucused;
        public bool IsVerifyPwdBoxFoucused
        {
            get { return isVerifyPwdBoxFoucused; }
            set
            {
                isVerifyPwdBoxFoucused = value;
                OnPropertyChanged("IsVerifyPwdBoxFoucused");
            }
        }

        private string _verifyErrorMsg;
        public string VerifyErrorMsg
        {
            get { return _verifyErrorMsg; }
            set
            {
                _verifyErrorMsg = value;
                OnPropertyChanged("VerifyErrorMsg");
            }
        }

        private string _verifyBrush = Application.Current.Resources["FFFFFFF20_D4D5DA_FFFFFF20_D4D5DA_Brush"].ToString();
        public string VerifyBrush
        {
            get { return _verifyBrush; }
            set { _verifyBrush = value; OnPropertyChanged("VerifyBrush"); }
        }

        /// <summary>
        /// ShowTip and TipTxt are set together only in the ServerError case, where TipTxt also
        /// becomes the text of the info dialog.
        /// </summary>
        private bool _showTip;
        public bool ShowTip
        {
            get { return _showTip; }
            set
            {
                _showTip = value;
                OnPropertyChanged("ShowTip");
            }
        }

        private string _tipTxt;
        public string TipTxt
        {
            get { return _tipTxt; }
            set
            {
                _tipTxt = value;
                OnPropertyChanged("TipTxt");
            }
        }

        private string isNotifySuccess { get; set; }
        public string IsNotifySuccess
        {
            get { return isNotifySuccess; }
            set
            {
                isNotifySuccess = value;
                OnPropertyChanged("IsNotifySuccess");
            }
        }

        private bool showOldErrorMsg { get; set; }
        public bool ShowOldErrorMsg
        {
            get { return showOldErrorMsg; }
            set
            {
                showOldErrorMsg = value;
                OnPropertyChanged("ShowOldErrorMsg");
            }
        }

        private bool showNewErrorMsg { get; set; }
        public bool ShowNewErrorMsg
        {
            get { return showNewErrorMsg; }
            set
            {
                showNewErrorMsg = value;
                OnPropertyChanged("ShowNewErrorMsg");
            }
        }

        private bool showVerifyErrorMsg { get; set; }
        public bool ShowVerifyErrorMsg
        {
            get { return showVerifyErrorMsg; }
            set
            {
                showVerifyErrorMsg = value;
                OnPropertyChanged("ShowVerifyErrorMsg");
            }
        }

        private bool isShowButton;
        public bool IsShowButton
        {
            get { return isShowButton; }
            set { isShowButton = value; OnPropertyChanged("IsShowButton"); }
        }

        public DelegateCommand<ModifyPayPasswordView> LoadCmd { get; set; }
        public DelegateCommand<string> CloseCmd { get; set; }
        public DelegateCommand UnloadCmd { get; set; }
        public DelegateCommand ModifyPasswordCmd { get; set; }

        /// <summary>
        /// Resolves the data and dialog services and wires the four commands. IsShowButton is
        /// computed once from the base class's IsOpenVirtualKeyboard, so the button shows only when
        /// that flag was false at construction.
        /// </summary>
        public ModifyPayPasswordViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            LoadCmd = new DelegateCommand<ModifyPayPasswordView>(LoadMethod);
            UnloadCmd = new DelegateCommand(UnloadMethod);
            CloseCmd = new DelegateCommand<string>(CloseMethod);
            ModifyPasswordCmd = new DelegateCommand(ModifyPasswordMethod);

            //初始化值
            IsShowButton = !IsOpenVirtualKeyboard;
        }

        /// <summary>
        /// The view passes itself as the command parameter. That reference is what gives
        /// ModifyPasswordMethod access to the boxes, the error text blocks and SetPwdFocusStaue.
        /// </summary>
        private void LoadMethod(ModifyPayPasswordView obj)
        {
            this.ModifyView = obj;
        }

        private void UnloadMethod()
        {
            this.ModifyView = null;
        }

        /// <summary>
        /// A null or empty argument publishes "TipsDialog", and any other value publishes
        /// "TipsDialog#true". For example, CloseMethod("1") sends "TipsDialog#true". The subscriber
        /// decides what each form means.
        /// </summary>
        private void CloseMethod(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                this.eventAggregator.GetEvent<CloseViewEvent>().Publish("TipsDialog");
                return;
            }

            this.eventAggregator.GetEvent<CloseViewEvent>().Publish("TipsDialog#true");
        }

        private void ModifyPasswordMethod()
        {
            // The texts are read straight from the view's boxes, not from bindings, and overwrite
            // the three properties on every attempt.
            OldPassword = ModifyView.OldPasswordBox.PasswordText;
            NewPassword = ModifyView.NewPasswordBox.PasswordText;
            VerifyPassword = ModifyView.VerifyPasswordBox.PasswordText;

            // The token is always sent. The cashier path uses the old_pwd/new_pwd/repeat_pwd
            // fields. The member path uses old_password/new_password/repeat_password plus vip_no,
            // user_id and is_shopping_card.
            VipPasswordModel model = new VipPasswordModel();
            model.token = GlobalClass.User.Token;

            if (string.IsNullOrEmpty(VipNo))
            {
                model.old_pwd = OldPassword;
                model.new_pwd = NewPassword;
                model.repeat_pwd = VerifyPassword;
            }
            else
            {
                model.vip_no = VipNo;
                model.old_password = OldPassword;
                model.new_password = NewPassword;
                model.repeat_password = VerifyPassword;
                model.user_id = UserId;
                model.is_shopping_card = IsShoppingCard;
            }

            // The service call runs synchronously on the calling thread. A null response falls to
            // the else branch, where reslut?.Code is null and matches no case, so the form stays
            // as it was.
            Response<object> reslut = null;
            if (!string.IsNullOrEmpty(VipNo))
            {
                reslut = dataService.ChangeVipPassword(model);
            }
            else
            {
                reslut = dataService.ChangeCashierPassword(model);
            }

            if (reslut != null && reslut.Code == CodeType.Success)
            {
                // The close event with "#true" is published both before showing the success dialog
                // and again after ShowDialog returns. The message is the cashier text when VipNo
                // is empty and the member payment text otherwise.
                CloseMethod("1");
                string msg = string.IsNullOrEmpty(VipNo) ? Lang.tip_password_changed_suc : Lang.tip_member_payment_password_changed_suc;
                // The success dialog is found by the view type's name and receives the text as its
                // "msg" parameter.
                dialogService.ShowDialog(typeof(ModifyPayPasswordSuccessVIew).Name, new DialogParameters($"msg={msg}"), null);
                CloseMethod("1");
            }
            else
            {
                // Each handled code puts the server message under one field and clears the other
                // two messages. It then paints that field with CommonErrorBrush, focuses it and
                // selects its text so the next keystroke replaces it, applies the error style and
                // shows its error text block. SetPwdFocusStaue runs last. Any other code changes
                // nothing.
                switch (reslut?.Code)
                {
                    case CodeType.OldPassswordIncorrect:
                        OldErrorMsg = reslut?.Message;
                        OldBrush = Application.Current.Resources["CommonErrorBrush"].ToString();
                        NewErrorMsg = null;
                        VerifyErrorMsg = null;
                        ModifyView.OldPasswordBox.Focus();
                        ModifyView.OldPasswordBox.SelectAll();
                        ModifyView.OldPasswordBox.Style = (Style)Application.Current.Resources["TextBoxBaseStyle_Error"];
                        ModifyView.OldErrorMsgTextBlock.Visibility = Visibility.Visible;
                        ModifyView.SetPwdFocusStaue();
                        break;
                    case CodeType.NewPasswordLength:
                        OldErrorMsg = null;
                        NewErrorMsg = reslut?.Message;
                        NewBrush = Application.Current.Resources["CommonErrorBrush"].ToString();
                        VerifyErrorMsg = null;
                        ModifyView.NewPasswordBox.Focus();
                        ModifyView.NewPasswordBox.SelectAll();
                        ModifyView.NewPasswordBox.Style = (Style)Application.Current.Resources["TextBoxBaseStyle_Error"];
                        ModifyView.NewErrorMsgTextBlock.Visibility = Visibility.Visible;
                        ModifyView.SetPwdFocusStaue();
                        break;
                    case CodeType.NewPasswordNotEqual:
                        OldErrorMsg = null;
                        NewErrorMsg = null;
                        VerifyErrorMsg = reslut?.Message;
                        VerifyBrush = Application.Current.Resources["CommonErrorBrush"].ToString();
                        ModifyView.VerifyPasswordBox.Focus();
                        ModifyView.VerifyPasswordBox.SelectAll();
                        ModifyView.VerifyPasswordBox.Style = (Style)Application.Current.Resources["TextBoxBaseStyle_Error"];
                        ModifyView.VerifyErrorMsgTextBlock.Visibility = Visibility.Visible;
                        ModifyView.SetPwdFocusStaue();
                        break;
                    // The message is kept in TipTxt before the dialog opens. Dispatcher.Invoke
                    // runs the Show call synchronously on the UI thread and reads TipTxt inside
                    // the lambda.
                    case CodeType.ServerError:
                        TipTxt = reslut?.Message;
                        ShowTip = true;
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            dialogService.Show("InfoDialog", new DialogParameters($"icontype={IconTypes.fail}&message={TipTxt}"), null);
                        }));
                        break;
                }
            }
        }

        /// <summary>
        /// A non-empty "value" parameter makes this the member path. The title is then the
        /// payment-password label. Otherwise it becomes "&lt;name&gt; &lt;code&gt;
        /// /&lt;change-password label&gt;", for example name "Wang", code "1001" gives "Wang 1001
        /// /" followed by the label.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            IsShoppingCard = navigationContext.Parameters.GetValue<string>("isshoppingcard");
            VipNo = navigationContext.Parameters.GetValue<string>("value");
            IsHasPwd = navigationContext.Parameters.GetValue<bool>("haspwd");
            UserId = navigationContext.Parameters.GetValue<string>("userid");
            UserNo = GlobalClass.User.User_Code;
            UserName = GlobalClass.User.User_Name;
            if (!string.IsNullOrEmpty(VipNo))
            {
                PageTitle = Lang.label_payment_password_change;
            }
            else
            {
                PageTitle = UserName + " " + UserNo + " /" + Lang.label_change_password;
            }
        }

        /// <summary>
        /// Answers false for every request, declining reuse of this instance by the navigation
        /// service.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        /// <summary>
        /// Leaves all fields as they are when the dialog is navigated away from.
        /// </summary>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }
    }
}
