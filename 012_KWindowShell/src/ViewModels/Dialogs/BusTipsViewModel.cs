/*
 * Shows a tips dialog whose icon, title, message, buttons and item list come from the opening
 * parameters. With no event type, Ok simply closes with Yes. With an event type, Ok publishes a
 * BusTipActionEvent on the UI thread and lets subscribers fill a BusTipMsgManager. It then redraws
 * the dialog, closes with the serialized data, or shows the returned message. ShowLoading doubles
 * as a busy flag: while it is Visible, Ok and Close do nothing.
 */
using System;
using System.Windows;
using System.Threading.Tasks;
using K.Core.Tools;
using K.Core.Events;
using K.Core.Common;
using K.Core.Definition;
using K.Core.ViewModels;
using J.Core.Ioc;
using J.Core.Commands;
using K.WindowShell.Models.Dialogs;
using K.WindowShell.Views.Dialogs;
using K.Service;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using J.Wpf.Services.Dialogs;

namespace K.WindowShell.ViewModels.Dialogs
{
    public class BusTipsViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// Called with "updateui" after UpdateTipsUI refreshes the model, but only when something
        /// has assigned it.
        /// </summary>
        public Action<string>? UpdateEvent;

        #region 属性
        public TipsModel TipsModel { get; set; }
        public DelegateCommand? CloseCommand { get; set; }
        public DelegateCommand? OkCommand { get; set; }

        public DelegateCommand? TryCommand { get; set; }

        public DelegateCommand? LoadingTimeoutCommand { get; set; }

       
        public BusTipsViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            TipsModel = new TipsModel();
            CloseCommand = new DelegateCommand(close);
            OkCommand = new DelegateCommand(ok);
            TryCommand = new DelegateCommand(trys);
            LoadingTimeoutCommand = new DelegateCommand(LoadTimeout);

            eventAggregator.GetEvent<CloseViewEvent>().Subscribe((o) => CloseView(o));


            LoadData();

        }

        private void LoadData()
        {
        }

        /// <summary>
        /// Only a payload whose text equals the name TipsDialog closes this dialog, and it closes
        /// with a null result rather than a ButtonResult.
        /// </summary>
        private void CloseView(object? obj)
        {
            if(obj!.ToString()!.Equals(nameof(TipsDialog)))
            {

                this.RequestClose?.Invoke(null);
            }
        }

        private void close()
        {

            if (!CanOperate())
            {
                return;
            }
            var r = new DialogResult(ButtonResult.No);
            RequestClose?.Invoke(r);
        }

        private void ok()
        {
            if (!CanOperate())
            {
                return;
            }
            // An empty event type means a plain notice, so Ok just closes with Yes.
            if (string.IsNullOrEmpty(TipsModel.ActionEventType))
            {   var r = new DialogResult(ButtonResult.Yes);
                RequestClose?.Invoke(r);
            }
            else
            {
                ExeOkAction();
            }
        }

        /// <summary>
        /// 分布式业务操作，loading时不允许点击操作
        /// </summary>
        /// <returns></returns>
        private bool CanOperate()
        {
            return TipsModel.ShowLoading != Visibility.Visible;
        }

        /// <summary>
        /// Hiding the loading state lets CanOperate allow Ok and Close again even if the action
        /// never finished.
        /// </summary>
        private void LoadTimeout()
        {
            if (TipsModel.ShowLoading == Visibility.Visible)
            {
                TipsModel.ShowLoading = Visibility.Hidden;
            }
        }
        /// <summary>
        /// The event type text must match an EventsType name, since Enum.Parse throws otherwise.
        /// Loading shows at once; a background task waits 200 ms and then returns to the
        /// dispatcher, so subscribers run on the UI thread.
        /// </summary>
        private void ExeOkAction()
        {
            TipsModel.ShowLoading = Visibility.Visible;
            BusTipMsgManager bs = new BusTipMsgManager();
            bs.Type =
                (EventsType)Enum.Parse(typeof(EventsType), TipsModel.ActionEventType);
            BusTipMsgManager mr = bs;
            Task.Factory.StartNew(() =>
            {
                TaskEx.Delay(200).Wait();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The fields of mr are read right after Publish returns, so only values set
                    // during this call take effect.
                    eventAggregator.GetEvent<BusTipActionEvent>().Publish(mr);
                    TipsModel.ShowLoading = Visibility.Hidden;

                    if (mr.Success)
                    {
                        // Clearing the event type makes the next Ok press on the redrawn dialog
                        // close with Yes instead of running the action again.
                        TipsModel.ActionEventType = "";
                        if (mr.ShowSuccessTips)
                        {
                            UpdateTipsUI(mr);


                        }
                        else
                        {
                            string s = JsonConvert.SerializeObject(mr.Data);

                            s = CommHelper.ReplaceOrRestoreExceptionString(s, isRestore: true);


                            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"result={s}")));


                        }

                    }
                    else
                    {
                        // On failure the dialog stays open with the returned message and the
                        // loading hidden, so Ok can be pressed again.
                        TipsModel.Message = mr.Message;
                    }
                });
            });
        }
        private void UpdateTipsUI(BusTipMsgManager? mr)
        {
            TipsModel.Title = mr.Title!;
            TipsModel.Message = mr.Message!;
            TipsModel.IconType = EnumHelper.ToEnum<IconTypes>(mr.IconType!);
            SetBtnInfo(mr.OperatorDesc!);

            TipsModel.EnterKeyText = mr.EnterKeyText!;

            if (UpdateEvent != null)
            {
                UpdateEvent("updateui");
            }


        }
        private void trys()
        {

        }
        private void Close()
        {
            RequestClose?.Invoke(null);
        }
        #endregion

        #region IDialogAware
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
            // Every key is read on each open. loadstr, loadseconds and EnterKeyText overwrite the
            // model only when non-empty, while icon, title, message and event type are always
            // overwritten.
            string iconType = parameters.GetValue<string>("icontype");
            TipsModel.IconType = EnumHelper.ToEnum<IconTypes>(iconType);
            TipsModel.Title = parameters.GetValue<string>("title");
            TipsModel.Message = parameters.GetValue<string>("message");
            TipsModel.ActionEventType = parameters.GetValue<string>("eventtype");
            if (!string.IsNullOrEmpty(parameters.GetValue<string>("loadstr")))
            {
                TipsModel.LoadStr = parameters.GetValue<string>("loadstr");
            }
            if (!string.IsNullOrEmpty(parameters.GetValue<string>("loadseconds")))
            {
                TipsModel.LoadSeconds = parameters.GetValue<string>("loadseconds");
            }

            if (!string.IsNullOrEmpty(parameters.GetValue<string>("EnterKeyText")))
            {
                TipsModel.EnterKeyText = parameters.GetValue<string>("EnterKeyText");
            }
            SetBtnInfo(parameters.GetValue<string>("text"));

            SetItemList(parameters.GetValue<string>("itemlist"));

        }

        /// <summary>
        /// Rebuilds the button labels from the pieces CommHelper.Split returns for the '#'
        /// separator; the list is cleared first, so null or empty text leaves no buttons.
        /// </summary>
        private void SetBtnInfo(string str)
        {
            TipsModel.BtnInfos.Clear();
            if (!string.IsNullOrEmpty(str))
            {
                string[] arr = CommHelper.Split(str, "#");
                foreach (string s in arr)
                {
                    TipsModel.BtnInfos.Add(s);
                }
            }
        }

        /// <summary>
        /// 提示信息中选项
        /// </summary>
        /// <param name="itemList"></param>
        private void SetItemList(string? itemList)
        {
            // itemlist is deserialized as a JSON array of strings. More than three entries are cut
            // to the first three plus a "......" entry, so five items show three and the ellipsis.
            List<string> items = new List<string>();
            if (!string.IsNullOrEmpty(itemList))
            {
                itemList = CommHelper.ReplaceOrRestoreExceptionString(itemList, isRestore: false);

                items = JsonConvert.DeserializeObject<List<string>>(itemList)!;
                if (items.Count > 3)
                {
                    items = items.Take(3).ToList();
                    items.Add("......");
                }
            }
            TipsModel.ItemList = new ObservableCollection<string>(items);
        }
      
        #endregion
    }

}
