/*
 * Hosts another view inside a dialog. OnDialogOpened stores the target view name, a value and the
 * whole parameter text, and LoadCommand later navigates ContentRegion to that view with them. From
 * construction onward it listens to CloseViewEvent and closes when a message naming TipsDialog
 * arrives, until UnLoadData unsubscribes.
 */
using System;
using System.Collections.Generic;
using K.Core.Events;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Core.Commands;
using K.Core.ViewModels;
using J.Wpf.Services.Dialogs;
using K.WindowShell.Models.Dialogs;

namespace K.WindowShell.ViewModels.Dialogs
{
    public class BaseDialogViewModel : BaseViewModel, IDialogAware
    {
        public BaseDialogModel BaseDialogModel { get; set; }
        public DelegateCommand? LoadCommand { get; set; }

        /// <summary>
        /// Maps each subscribed event to its token so UnLoadData can remove every subscription; the
        /// constructor adds the single CloseViewEvent entry.
        /// </summary>
        public Dictionary<EventBase, SubscriptionToken> eventDic = new();
        public BaseDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            BaseDialogModel = new BaseDialogModel();
            LoadCommand = new DelegateCommand(Load);
            SubscriptionToken token = eventAggregator.GetEvent<CloseViewEvent>().Subscribe((o) => closeView(o));
            eventDic.Add(eventAggregator.GetEvent<CloseViewEvent>(), token);

        }
        /// <summary>
        /// A payload such as "TipsDialog#true" closes with Yes. Any other text after the first '#',
        /// or no '#' at all, closes with No, and payloads not containing TipsDialog are ignored.
        /// The comparison lowercases first, so "#TRUE" also means Yes.
        /// </summary>
        private void closeView(object? obj)
        {
            if (!string.IsNullOrEmpty(obj.ToString()) && obj.ToString().Contains("TipsDialog"))
            {
                var arr = obj.ToString().Split('#');
                IDialogResult result = new DialogResult(ButtonResult.No);
                if (arr.Length > 1 && arr[1].ToLower().Equals("true"))
                {
                    result = new DialogResult(ButtonResult.Yes);
                }

                RequestClose?.Invoke(result);
            }
        }

        #region Loaded命令

        private void Load()
        {

            var content = containerExtension.Resolve<IRegionManager>().Regions["ContentRegion"];
            // The navigation query puts value first and then appends the full parameter text saved
            // in Txt, so the hosted view receives every opening parameter.
            content.RequestNavigate(BaseDialogModel.ViewName, new NavigationParameters($"value={BaseDialogModel.Value}&{BaseDialogModel.Txt}"));
        }


        #endregion

        #region 解除事件
        public void UnLoadData()
        {
            if (eventDic != null)
            {
                foreach (var item in eventDic.Keys)
                {
                    item.Unsubscribe(eventDic[item]);
                }
            }
        }
        #endregion

        #region IDialogAware 成员

        public string Title
        {
            get { return ""; }
        }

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
            this.BaseDialogModel.ViewName = parameters.GetValue<string>("viewname");
            this.BaseDialogModel.Value = parameters.GetValue<string>("value");
            this.BaseDialogModel.Txt = parameters.ToString();
        }

        #endregion
    }
}
