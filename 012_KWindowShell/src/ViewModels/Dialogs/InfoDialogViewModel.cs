/*
 * Shows a notification that closes itself. OnDialogOpened sets the icon, a status code and the
 * message. RaiseRequestClose then schedules RequestClose on the UI thread after a delay, passing a
 * null result. Unlike the other dialogs it has no commands, so closing depends on that timer or on
 * the host.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Core.Mvvm;
using J.Wpf.Services.Dialogs;
using K.Core.Tools;
using K.Core.Common;
using System;
using System.Threading.Tasks;

namespace K.WindowShell.ViewModels.Dialogs
{
    public class InfoDialogViewModel : BindableBase, IDialogAware
    {
        private string icon = "/K.WindowShell;component/Images/warn.png";

        private IconTypes iconType;

        public string Icon
        {
            get { return icon; }
            set
            {
                SetProperty(ref icon, value);
            }
        }

        /// <summary>
        /// Icon is set from the enum's description before SetProperty stores the type.
        /// </summary>
        public IconTypes IconType {
            get { return iconType; }
            set
            {
                Icon = EnumHelper.GetEnumDescription(value);
                SetProperty(ref iconType, value); } }
        
        private string _message;

        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }
          
        /// <summary>
        /// Status code for the view: "1" for success, "2" for warn, "3" for any other icon type; it
        /// starts at "2".
        /// </summary>
        private string _isNotifySuccess = "2";

        public string IsNotifySuccess
        {
            get { return _isNotifySuccess; }
            set { SetProperty(ref _isNotifySuccess, value); }
        }

        /// <summary>
        /// 页面关闭
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        private string _title = "Notification";

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }


        public virtual void RaiseRequestClose(IDialogResult dialogResult)
        {
            // Runs on a pool task, so the wait of 100 * 20 = 2000 blocks that task and not the UI
            // thread. Dispatcher.Invoke then raises RequestClose on the UI thread that owns the
            // dialog.
            Task.Factory.StartNew(() =>
            {
                TaskEx.Delay(100 * 20).Wait();

                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    RequestClose?.Invoke(dialogResult);
                }));
            });
        }

        public InfoDialogViewModel()
        {
        }

        public bool CanCloseDialog() => true;

        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // An "isnotify" value decides the code only when no "icontype" is given, because a
            // non-empty icontype overwrites it below. For example, isnotify "1" with icontype
            // "warn" ends as "2".
            string notify= parameters.GetValue<string>("isnotify");
            if (!string.IsNullOrEmpty(notify))
            {
                IsNotifySuccess = notify;
      
            }
            string ictype = parameters.GetValue<string>("icontype");
            if(!string.IsNullOrEmpty(ictype))
            {
                IconType = EnumHelper.ToEnum<IconTypes>(ictype);
                if (iconType== IconTypes.success)
                {
                    IsNotifySuccess = "1";
                }
                else if(iconType== IconTypes.warn)
                {
                    IsNotifySuccess = "2";
                }
                else 
                {
                    IsNotifySuccess = "3";
                }
            }
            Message = parameters.GetValue<string>("message");
            RaiseRequestClose(null);
      
        }
    }
}
