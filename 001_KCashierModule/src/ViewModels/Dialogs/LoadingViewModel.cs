/*
 * Backs a loading dialog that closes itself when a CloseViewEvent arrives whose payload text
 * equals the name of CloseEventType.LoadingView. The constructor makes the subscription and stores
 * its token in eventDic so that UnLoadData can remove it later.
 */
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Core.Events;
using K.Core.ViewModels;
using System;
using System.Collections.Generic;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class LoadingViewModel : BaseViewModel, IDialogAware
    {
        Dictionary<EventBase, SubscriptionToken> eventDic = new Dictionary<EventBase, SubscriptionToken>();

        public LoadingViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            var CloseViewToken = eventAggregator.GetEvent<CloseViewEvent>().Subscribe((o) => { closeView(o); });
            eventDic.Add(eventAggregator.GetEvent<CloseViewEvent>(), CloseViewToken);
        }


        public void UnLoadData()
        {
            if (eventDic != null)
            {
                // UnLoadData is the only place the subscription is removed; until it runs, this
                // instance keeps handling every CloseViewEvent.
                foreach (var e in eventDic.Keys)
                {
                    e.Unsubscribe(eventDic[e]);
                }
            }
        }

        private void closeView(object obj)
        {
            if (obj.ToString().Equals(CloseEventType.LoadingView.ToString()))
            {
                // Closes the dialog without a result object.
                this.RequestClose?.Invoke(null);
            }
        }

        public string Title => "正在加载...";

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
        }
    }
}
