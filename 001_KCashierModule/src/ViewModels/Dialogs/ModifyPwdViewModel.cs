/*
 * Runs a dialog-hosted password change in four modes: Normal, Cashier, VipPay and AddVip, taken
 * from the "type" dialog parameter. OnDialogOpened reads the parameters, sets CurPswType,
 * PageTitle and the old-password placeholder text, and may seed OldPassword with "--". LoadCmd
 * keeps the view that ModifyPasswordMethod reads the entered passwords from. Every mode is sent
 * through ChangeVipPassword, with member or cashier field names chosen by mode. Success closes the
 * dialog through RequestClose with ButtonResult.Yes and then shows a success dialog; known error
 * codes mark the matching field.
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
    public class ModifyPwdViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// Title stays fixed. PageTitle starts with the same label, and OnDialogOpened replaces it
        /// in Cashier, VipPay and AddVip modes.
        /// </summary>
        public string Title => Lang.label_change_password;
        private string _pageTitle = Lang.label_change_password;
        public string PageTitle
        {
            get { return _pageTitle; }
            set { _pageTitle = value; OnPropertyChanged("PageTitle"); }
        }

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
        /// Taken from the "userid" parameter and sent as user_id only in AddVip mode.
        /// </summary>
        public string User_Id { get; set; }


        /// <summary>
        /// Label text for the old-password box. AddVip mode replaces it with the initial-password
        /// label.
        /// </summary>
        private string defaultOldPswText = Lang.label_old_password;
        public string DefaultOldPswText
        {
            get { return defaultOldPswText; }
            set
            {
                defaultOldPswText = value;
                OnPropertyChanged("DefaultOldPswText");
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
        /// Each field's brush starts as the string form of PageBackBrush and is swapped for
        /// CommonErrorBrush text when that field fails.
        /// </summary>
        private string _oldBrush = Application.Current.Resources["PageBackBrush"].ToString();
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

        private string _newBrush = Application.Current.Resources["PageBackBrush"].ToString();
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

        private string _verifyBrush = Application.Current.Resources["PageBackBrush"].ToString();
        public string VerifyBrush
        {
            get { return _verifyBrush; }
            set { _verifyBrush = value; OnPropertyChanged("VerifyBrush"); }
        }

        /// <summary>
        /// Chooses how ModifyPasswordMethod reads the old password: PasswordText when true, Text
        /// when false. The shown dialog code never sets it, so it stays at its default of false
        /// unless assigned through the property.
        /// </summary>
        private bool _isHasPwd;
        public bool IsHasPwd
        {
            get { return _isHasPwd; }
            set { _isHasPwd = value; OnPropertyChanged("IsHasPwd"); }
        }

        public DelegateCommand<ModifyPwdView> LoadCmd { get; set; }
        public DelegateCommand<string> CloseCmd { get; set; }
        public DelegateCommand UnloadCmd { get; set; }
        public DelegateCommand ModifyPasswordCmd { get; set; }
        private IDataService dataService;
        public IDialogService dialogService;
        private ModifyPwdView ModifyView;
        /// <summary>
        /// The dialog host listens to this event. CloseMethod raises it, with ButtonResult.Yes for
        /// a non-empty argument and a null result otherwise.
        /// </summary>
        public event Action<IDialogResult> RequestClose;
        /// <summary>
        /// Reset to Normal on each open, and left as Normal when the "type" parameter is missing or
        /// does not parse.
        /// </summary>
        private EnumModifyPswType CurPswType;

        public ModifyPwdViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();

            LoadCmd = new DelegateCommand<ModifyPwdView>(LoadMethod);
            UnloadCmd = new DelegateCommand(UnloadMethod);
            CloseCmd = new DelegateCommand<string>(CloseMethod);
            ModifyPasswordCmd = new DelegateCommand(ModifyPasswordMethod);
        }

        private void LoadMethod(ModifyPwdView obj)
        {
            this.ModifyView = obj;
        }

        private void UnloadMethod()
        {
            this.ModifyView = null;
        }

        private void CloseMethod(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));

            }
            else
            {
                RequestClose?.Invoke(null);
            }
        }

        private void ModifyPasswordMethod()
        {
            // When the old-password box is read through Text, it can still hold the "--" that
            // OnDialogOpened placed in OldPassword.
            if (IsHasPwd)
            {
                OldPassword = ModifyView.OldPasswordBox.PasswordText;
            }
            else
            {
                OldPassword = ModifyView.OldPasswordBox.Text;
            }

            NewPassword = ModifyView.NewPasswordBox.PasswordText;
            VerifyPassword = ModifyView.VerifyPasswordBox.PasswordText;

            VipPasswordModel model = new VipPasswordModel();
            model.token = GlobalClass.User.Token;
            // AddVip sends old_password only when the old password is non-empty and not "--". For
            // example, opening AddVip without "haspwd" leaves "--" in place, and the model then
            // carries no old password. Every other mode uses the cashier field names.
            if (CurPswType == EnumModifyPswType.AddVip)
            {
                model.vip_no = VipNo;
                if (!string.IsNullOrEmpty(OldPassword) && OldPassword != "--")
                {
                    model.old_password = OldPassword;
                }
                model.new_password = NewPassword;
                model.repeat_password = VerifyPassword;
                model.user_id = User_Id;
            }
            else
            {
                model.old_pwd = OldPassword;
                model.new_pwd = NewPassword;
                model.repeat_pwd = VerifyPassword;
            }

            // Always "0" in this dialog, whatever the mode.
            model.is_shopping_card = "0";



            Response<object> reslut = null;
            // Cashier and Normal modes also go through ChangeVipPassword; only the field names in
            // the model differ.
            reslut = dataService.ChangeVipPassword(model);


            // The dialog is closed with Yes before the success dialog opens. The message defaults
            // to the generic text and becomes the member payment text only in VipPay mode. Normal,
            // AddVip and Cashier all keep the generic text.
            if (reslut != null && reslut.Code == CodeType.Success)
            {
                CloseMethod("1");


                string msg = Lang.tip_password_changed_suc;

                if (CurPswType == EnumModifyPswType.AddVip)
                {
                    msg = Lang.tip_password_changed_suc;
                }
                else if (CurPswType == EnumModifyPswType.VipPay)
                {
                    msg = Lang.tip_member_payment_password_changed_suc;
                }
                else if (CurPswType == EnumModifyPswType.Cashier)
                {
                    msg = Lang.tip_password_changed_suc;
                }

                dialogService.ShowDialog(typeof(ModifyPayPasswordSuccessVIew).Name, new DialogParameters($"msg={msg}"), null);


            }
            else
            {
                // Each known code shows the server message under one field, clears the other
                // messages, sets that field's brush, focuses it, selects its text and applies the
                // error style. Unlike the navigation-based dialog, it toggles no text block and
                // calls no focus helper. A null response or an unlisted code changes nothing.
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

                        break;
                    case CodeType.NewPasswordLength:
                        OldErrorMsg = null;
                        NewErrorMsg = reslut?.Message;
                        NewBrush = Application.Current.Resources["CommonErrorBrush"].ToString();
                        VerifyErrorMsg = null;
                        ModifyView.NewPasswordBox.Focus();
                        ModifyView.NewPasswordBox.SelectAll();
                        ModifyView.NewPasswordBox.Style = (Style)Application.Current.Resources["TextBoxBaseStyle_Error"];

                        break;
                    case CodeType.NewPasswordNotEqual:
                        OldErrorMsg = null;
                        NewErrorMsg = null;
                        VerifyErrorMsg = reslut?.Message;
                        VerifyBrush = Application.Current.Resources["CommonErrorBrush"].ToString();
                        ModifyView.VerifyPasswordBox.Focus();
                        ModifyView.VerifyPasswordBox.SelectAll();
                        ModifyView.VerifyPasswordBox.Style = (Style)Application.Current.Resources["TextBoxBaseStyle_Error"];
                        break;
                    // The server message is passed straight into the fail info dialog, with no
                    // dispatcher hop and no TipTxt.
                    case CodeType.ServerError:
                        dialogService.Show("InfoDialog", new DialogParameters($"icontype={IconTypes.fail}&message={reslut?.Message}"), null);
                        break;
                }
            }
        }

        /// <summary>
        /// Answers true for every close request, so RequestClose always closes the dialog.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {

        }

        /// <summary>
        /// Reads "vipno", "userid" and "haspwd", storing "haspwd" in OldPassword. "type" is parsed
        /// by name with Enum.TryParse: "VipPay" gives VipPay and "abc" leaves Normal. Numeric
        /// strings also parse, even for values the enum does not name.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            VipNo = parameters.GetValue<string>("vipno");
            User_Id = parameters.GetValue<string>("userid");
            OldPassword = parameters.GetValue<string>("haspwd");
            var CurPswTypeStr = parameters.GetValue<string>("type");
            CurPswType = EnumModifyPswType.Normal;
            if (!string.IsNullOrEmpty(CurPswTypeStr))
            {
                if (Enum.TryParse(CurPswTypeStr, out EnumModifyPswType parsedPswType))
                {
                    this.CurPswType = parsedPswType;
                }
            }


            UserNo = GlobalClass.User.User_Code;
            UserName = GlobalClass.User.User_Name;

            // VipPay and AddVip both show the payment-password label. Cashier shows "<name>
            // <code>/<label>" with no space before the slash. Normal keeps the label from the
            // field initializer.
            if (CurPswType == EnumModifyPswType.VipPay)
            {
                PageTitle = Lang.label_payment_password_change;
                return;
            }



            if (CurPswType == EnumModifyPswType.Cashier)
            {
                PageTitle = UserName + " " + UserNo + "/" + Lang.label_change_password;
                return;
            }

            if (CurPswType == EnumModifyPswType.AddVip)
            {
                PageTitle = Lang.label_payment_password_change;
                DefaultOldPswText = Lang.label_initial_password;
                // An empty "haspwd" in AddVip mode puts "--" in OldPassword. ModifyPasswordMethod
                // treats that placeholder as no old password.
                if (string.IsNullOrEmpty(OldPassword))
                {
                    OldPassword = "--";
                }
                return;
            }
        }
    }
}
