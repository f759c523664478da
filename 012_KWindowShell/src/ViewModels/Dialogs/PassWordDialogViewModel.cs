/*
 * Checks a password before an action. The view sends the typed text through PassWordValidCommand,
 * and the data service validates it with the current user's token. On success the dialog closes
 * with Yes; otherwise it stays open and shows the returned message.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Core.Mvvm;
using J.Wpf.Services.Dialogs;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using K.WindowShell.Models;
using K.WindowShell.Models.Dialogs;
using System;

namespace K.WindowShell.ViewModels.Dialogs
{
    public class PassWordDialogViewModel : BaseViewModel, IDialogAware
    {
        IDataService dataService;

        public AuthorizeModel AuthorizeModel { get; set; }

        public PassWordDialogModel PassWordDialogModel { get; set; }

        public DelegateCommand<string> PassWordValidCommand { get; set; }

        public string Title => Lang.label_open_cash_box;

        public PassWordDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            AuthorizeModel = new AuthorizeModel();
            PassWordDialogModel = new PassWordDialogModel();
            // With shortcut keys on, the label gets a second line reading "Enter"; otherwise it is
            // just the Lang confirm text.
            PassWordDialogModel.EnterKeyText = IsOpenShortKey ? Lang.bt_ok + "\r\nEnter" : Lang.bt_ok;

            dataService = containerExtension.Resolve<IDataService>();
            PassWordValidCommand = new DelegateCommand<string>(VilidPassWord);
        }

        /// <summary>
        /// 关闭时
        /// </summary>
        /// <returns></returns>
        public bool CanCloseDialog()
        {
            return true;
        }

        private void VilidPassWord(string pwd)
        {
            // GlobalClass.User must be set, since its Token is sent with every check.
            var response = dataService.ValidPassword(GlobalClass.User.Token, pwd);
            if (response.Code == CodeType.Success)
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
            }
            else
            {
                // A failure keeps the dialog open; the tip text and its flag are both set so the
                // message appears.
                PassWordDialogModel.TipTxt = response.Message;
                PassWordDialogModel.ShowTip = true;
            }
        }

        public void OnDialogClosed()
        {

        }

        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// 这是从带参的显示方法进来
        /// </summary>
        /// <param name="parameters"></param>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Only the "title" parameter is read, into AuthorizeModel; the window Title stays the
            // fixed Lang label.
            AuthorizeModel.Title = parameters.GetValue<string>("title");
        }
    }
}
