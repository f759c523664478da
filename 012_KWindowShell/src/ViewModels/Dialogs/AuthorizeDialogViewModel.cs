/*
 * Runs a password or card-code authorization inside a dialog and reports the outcome to whoever
 * opened it. OnDialogOpened reads the authorization type, value, name and watermark texts, and
 * decides between the pre-login path and the card or user-and-password path. LoadCmd must run with
 * the view before any failed attempt, because the failure callback works on CurrentView. auth
 * calls one of three data-service methods. On success it closes with Yes plus the credentials; on
 * failure it shows a TipsDialog and then resets the input.
 */
using System;
using K.Service;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.ViewModels;
using J.Wpf.Regions;
using J.Core.Ioc;
using J.Core.Commands;
using K.WindowShell.Models.Dialogs;
using K.WindowShell.Views.Dialogs;
using System.Windows.Controls;
using K.Model.Responses;
using K.Model.Requests;
using K.Controls.Properties;

namespace K.WindowShell.ViewModels.Dialogs
{
    public class AuthorizeDialogViewModel : BaseViewModel, IDialogAware
    {
        private IDialogService dialogService;
        public AuthorizeDialogModel AuthorizeDialogModel { get; set; }
        private IDataService dataService;

        public ICardDeviceService cardService;

        /// <summary>
        /// Set only by LoadMethod; the failure callback in auth dereferences it to clear fields,
        /// move focus or show the error message.
        /// </summary>
        private AuthorizeDialog CurrentView;

        /// <summary>
        /// Each read of this getter builds a new Lazy and a new command, so a binding receives a
        /// fresh DelegateCommand whose only job is to store the passed view.
        /// </summary>
        public J.Core.Commands.DelegateCommand<AuthorizeDialog> LoadCmd
        {
            get
            {
                return new Lazy<J.Core.Commands.DelegateCommand<AuthorizeDialog>>(() =>
                {
                    return new J.Core.Commands.DelegateCommand<AuthorizeDialog>(LoadMethod);
                }).Value;
            }
        }

        public DelegateCommand<string> AuthCommand { get; set; }

        public DelegateCommand CloseCommand { get; set; }




        public string Title
        {
            get { return "授权"; }
        }

        public AuthorizeDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            AuthorizeDialogModel = new AuthorizeDialogModel();
            AuthCommand = new DelegateCommand<string>(auth);
            CloseCommand = new DelegateCommand(close);
            dialogService = containerExtension.Resolve<IDialogService>();
            dataService = containerExtension.Resolve<IDataService>();
            cardService = containerExtension.Resolve<ICardDeviceService>();


        }
        private void LoadMethod(AuthorizeDialog obj)
        {
            this.CurrentView = obj;
        }


        #region command命令




        /// <summary>
        /// pwd carries a password in user mode or a card code when IsAuthorityCard is true. Before
        /// login it goes to UserReInitAuth with the user name and auth type. Otherwise the model
        /// gets the current user's token, the auth type and the auth value, plus either user_no and
        /// password or code, and is sent to Auth or AuthCode to match.
        /// </summary>
        private void auth(string pwd)
        {
            Response<object>? resp = null;
            AuthModel model = new AuthModel();

            if (this.AuthorizeDialogModel.BeforeLogin) //POS初始化认证
            {
                resp = dataService.UserReInitAuth(this.AuthorizeDialogModel.UserName, pwd, this.AuthorizeDialogModel.AuthType);
            }
            else
            {
                model.token = GlobalClass.User!.Token;
                if (!this.AuthorizeDialogModel.IsAuthorityCard)
                {
                    model.user_no = this.AuthorizeDialogModel.UserName;
                    model.password = pwd;
                }
                else
                {
                    model.code = pwd;
                }

                model.auth_type = this.AuthorizeDialogModel.AuthType;
                model.auth_value = this.AuthorizeDialogModel.AuthValue;

                if (!this.AuthorizeDialogModel.IsAuthorityCard)
                {
                    resp = dataService.Auth(model); //调用授权接口
                }
                else
                {
                    resp = dataService.AuthCode(model); //调用授权接口
                }

            }

            // Every branch above assigns resp, so the null-forgiving operator holds here; any code
            // other than Success leads to the failure tips dialog.
            if (resp!.Code == CodeType.Success)
            {

                // The user key holds the entered user name and the pwd key holds the entered
                // password or card code.
                this.RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"user={this.AuthorizeDialogModel.UserName}&pwd={pwd}")));
            }
            else
            {
                //解决卡顿问题 同步改异步

                dialogService.Show(nameof(TipsDialog), new DialogParameters($"icontype=fail&title={Lang.tip_authorization_fail}&message={resp.Message}&text={Lang.bt_ok}"),
                  (o) =>
                  {
                      // Runs once the tips dialog reports back. In password mode it clears the
                      // port field and refocuses and selects the server field for a new attempt.
                      // In card mode it sets ShowTip and asks the view to show its error message.
                      if (!this.AuthorizeDialogModel.IsAuthorityCard)
                      {
                          this.CurrentView.port.Text = null;
                          this.CurrentView.server.Focus();
                          this.CurrentView.server.SelectAll();
                      }
                      else
                      {
                          this.AuthorizeDialogModel.ShowTip = true;
                          this.CurrentView.ShowErrMsg();
                      }
                  }
                  );
            }




        }

        private void close()
        {
            this.RequestClose?.Invoke(new DialogResult(ButtonResult.No));
        }


        #endregion

        #region IDialogAware 成员

        public event Action<IDialogResult> RequestClose;

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            AuthorizeDialogModel.AuthType = parameters.GetValue<string>("type");
            AuthorizeDialogModel.AuthValue = parameters.GetValue<string>("value");
            AuthorizeDialogModel.Name = parameters.GetValue<string>("name");

            // Only the exact string "1" selects the pre-login path; a missing or different value
            // takes the logged-in path.
            AuthorizeDialogModel.BeforeLogin = parameters.GetValue<string>("before") == "1" ? true : false;
            var user = parameters.GetValue<string>("user");
            // Watermark texts are replaced only when a non-empty value is passed, so the model's
            // existing values stay otherwise.
            if (!string.IsNullOrEmpty(user))
            {
                AuthorizeDialogModel.Watermark_User = user;
            }
            var pwd = parameters.GetValue<string>("pwd");
            if (!string.IsNullOrEmpty(pwd))
            {
                AuthorizeDialogModel.Watermark_Pwd = pwd;
            }
            // Card mode is decided from the config only after login. Before login IsAuthorityCard
            // keeps whatever value it had, and a null config or missing flag leaves card mode off.
            if (!AuthorizeDialogModel.BeforeLogin)
            {
                var openFlag = GlobalClass.Config?.pos_auth_card_switch;
                AuthorizeDialogModel.IsAuthorityCard = (!string.IsNullOrEmpty(openFlag) && openFlag == "1") ? true : false;

            }

        }

        #endregion
    }
}
