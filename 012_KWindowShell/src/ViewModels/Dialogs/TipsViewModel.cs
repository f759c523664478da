/*
 * Runs the general tips dialog. The constructor wires the Esc, Enter and retry commands and
 * subscribes to CloseViewEvent, so other code can close this dialog by name. OnDialogOpened maps a
 * wide set of parameters into TipsModel, and closing goes through RequestClose with No, Yes or a
 * null result. Shortcut key mode is read from GlobalClass on each open, then forced on for two
 * specific titles.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Core.Mvvm;
using J.Wpf.Services.Dialogs;
using K.Controls.Properties;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Core.Common;
using K.Service;
using K.WindowShell.Models.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace K.WindowShell.ViewModels.Dialogs
{
    public class TipsViewModel : BaseViewModel, IDialogAware
    {

        public TipsModel TipsModel { get; set; }

        /// <summary>
        /// Esc
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// Enter
        /// </summary>
        public DelegateCommand OkCommand { get; set; }

        public DelegateCommand TryCommand { get; set; }

        public Dictionary<J.Core.Events.EventBase, J.Core.Events.SubscriptionToken> eventDic = new Dictionary<J.Core.Events.EventBase, J.Core.Events.SubscriptionToken>();

        

        public TipsViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            TipsModel = new TipsModel();
            CloseCommand = new DelegateCommand(close);
            OkCommand = new DelegateCommand(ok);
            TryCommand = new DelegateCommand(trys);
            // The subscription token is kept in eventDic, keyed by its event, so code holding this
            // instance can unsubscribe later.
            var eSubscriptionToken = eventAggregator.GetEvent<K.Core.Events.CloseViewEvent>().Subscribe(o =>
            {
                CloseView(o);
            });
            eventDic.Add(eventAggregator.GetEvent<K.Core.Events.CloseViewEvent>(), eSubscriptionToken);
        }

        private void LoadData()
        {
            IsOpenShortKey = GlobalClass.IsOpenShortKey;
        }

        public void UnLoadData()
        {

        }

        private void CloseView(object obj)
        {
            // Only a payload whose text is "TipsDialog" closes this dialog, and it closes with a
            // null result rather than Yes or No.
            if (obj.ToString().Equals("TipsDialog"))
            {
                RequestClose?.Invoke(null);
            }
        }

        private void close()
        {
            DialogResult dialogResult = new DialogResult(ButtonResult.No);
            RequestClose?.Invoke(dialogResult);
        }
        private void ok()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
        }
        private void trys()
        {
        }

        private void Close()
        {
            RequestClose?.Invoke(null);
        }

        public string Title => "提示";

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
            // Runs on every open and reassigns the fields, so only values not touched here, such
            // as ActionEventType and ShowLoading, carry over between opens.
            string ictype = parameters.GetValue<string>("icontype");
            TipsModel.IconType = EnumHelper.ToEnum<IconTypes>(ictype);
            TipsModel.Title = parameters.GetValue<string>("title");
            TipsModel.Message = parameters.GetValue<string>("message");
            TipsModel.IsShowLogo = parameters.GetValue<bool>("logo");
            // Any non-blank "isgift" value turns the payment lines on; the "msg" to "msg5"
            // parameters fill them in order.
            TipsModel.IsGiftPay= !string.IsNullOrWhiteSpace(parameters.GetValue<string>("isgift"));
            TipsModel.PayFailMsg = parameters.GetValue<string>("msg");
            TipsModel.PayFailMsg2 = parameters.GetValue<string>("msg2");
            // Only non-empty amounts get CurrencySymbol in front: "12.50" becomes CurrencySymbol +
            // "12.50", while an empty or missing value stays as it is.
            if (!string.IsNullOrEmpty(TipsModel.PayFailMsg2))
            {
                TipsModel.PayFailMsg2 = CurrencySymbol + TipsModel.PayFailMsg2;
            }
            TipsModel.PayFailMsg3 = parameters.GetValue<string>("msg3");
            TipsModel.PayFailMsg4 = parameters.GetValue<string>("msg4");
            if (!string.IsNullOrEmpty(TipsModel.PayFailMsg4))
            {
                TipsModel.PayFailMsg4 = CurrencySymbol + TipsModel.PayFailMsg4;
            }
            TipsModel.PayFailMsg5 = parameters.GetValue<string>("msg5");


            TipsModel.IsChangePrice = !string.IsNullOrWhiteSpace(parameters.GetValue<string>("ischangprice"));
            TipsModel.ChangePriceStr = parameters.GetValue<string>("changpricevalue");

            // A missing or empty "EnterKeyText" resets the label to "Enter" instead of keeping the
            // last one.
            if (!string.IsNullOrEmpty(parameters.GetValue<string>("EnterKeyText")))
            {
                TipsModel.EnterKeyText = parameters.GetValue<string>("EnterKeyText");
            }
            else
            {
                TipsModel.EnterKeyText = "Enter";
            }
                

            string text = parameters.GetValue<string>("text");
            // A null "text" leaves BtnInfos empty. Otherwise each "#" piece becomes one string
            // entry, with no "@" parsing as in the confirm dialog.
            string[] arr = text == null ? null : CommHelper.Split(text, "#");
            TipsModel.BtnInfos.Clear();
            if (arr != null)
            {
                foreach (var a in arr)
                {
                    TipsModel.BtnInfos.Add(a);
                }
            }

            string jsonStr = parameters.GetValue<string>("itemlist");
            TipsModel.ItemList.Clear();
            if (!string.IsNullOrEmpty(jsonStr))
            {
                // The JSON text passes through CommHelper.ReplaceOrRestoreExceptionString with
                // false before it is parsed as a list of strings.
                jsonStr = CommHelper.ReplaceOrRestoreExceptionString(jsonStr,false);
                List<string> items = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(jsonStr);
                //超过3条就显示3条+省略符
                if (items.Count > 3)
                {
                    // For five items, this keeps the first three and appends "......", giving four
                    // entries.
                    items = items.Take(3).ToList();
                    items.Add("......");
                }
                TipsModel.ItemList = new ObservableCollection<string>(items);
            }
            // Must run before the title check: LoadData overwrites IsOpenShortKey from GlobalClass
            // and would undo the override below.
            LoadData();
            if (!string.IsNullOrEmpty(TipsModel.Title))
            {
                // The literal "登录警告" and the Lang server error label turn shortcut keys on,
                // whatever the global setting is.
                if(TipsModel.Title.Equals("登录警告") || TipsModel.Title.Equals(Lang.label_servererror))
                {
                    IsOpenShortKey = true;
                }
            }
             
        }
    }
}
