/*
 * Drives a general tips dialog. OnDialogOpened fills ComfirmTipsDialogModel from the dialog
 * parameters, splitting the button captions in "text" on '#'. The constructor subscribes to
 * CloseViewEvent and stores the token in eventDic so UnLoadData can release it; a "TipsDialog"
 * payload closes the dialog with a null result. The close command answers No. The exception is a
 * dialog opened with event "elechange": if saving the order through OrderPay succeeds, it answers
 * Yes with the serialized response instead.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.CashierModule.Models.Dialogs;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;
using K.Core.Tools;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class ComfirmTipsDialogViewModel : BaseViewModel, IDialogAware
    {
        #region ---服务
        /// <summary>
        /// Both are resolved in the constructor and used by SaveEleChange.
        /// </summary>
        public IDataService dataService = null;
        public IDialogService dialogService = null;
        #endregion

        #region ---属性
        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return $"提示"; }
        }
        public ComfirmTipsDialogModel TipsModel { get; set; }

        #endregion
        #region ----命令处理 ----
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OkCommand { get; set; }
        public DelegateCommand TryCommand { get; set; }

        private Dictionary<EventBase, SubscriptionToken> eventDic = new Dictionary<EventBase, J.Core.Events.SubscriptionToken>();
        #endregion

        #region --- 构造&实现IDialogAware ---
        public ComfirmTipsDialogViewModel(J.Core.Ioc.IContainerExtension containerExtension)
          : base(containerExtension)//一定要加这个构造函数，否则会提示eventAggregator为null
        {
            this.dataService = containerExtension.Resolve<IDataService>();
            this.dialogService = containerExtension.Resolve<IDialogService>();
            TipsModel = new ComfirmTipsDialogModel();

            //按钮初始化
            CloseCommand = new DelegateCommand(close);
            OkCommand = new DelegateCommand(() => ok());
            TryCommand = new DelegateCommand(() => trys());
            //订阅
            var btoken = eventAggregator.GetEvent<CloseViewEvent>().Subscribe(o =>
            {
                this.CloseView(o);
            });
            // The token is keyed by the event instance so UnLoadData can unsubscribe it later.
            eventDic.Add(eventAggregator.GetEvent<CloseViewEvent>(), btoken);

            LoadData();
        }
        /// <summary>
        /// 是否允许关闭
        /// </summary>
        /// <returns></returns>
        public bool CanCloseDialog()
        {
            //返回true代表容许关闭，反之则不允许关闭
            return true;
        }
        /// <summary>
        /// 关闭时触发
        /// </summary>
        public void OnDialogClosed()
        {
        }
        /// <summary>
        /// 打开时触发
        /// </summary>
        /// <param name="parameters"></param>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            var icons = parameters.GetValue<string>("icontype");
            TipsModel.IconType = icons.ToEnum<IconTypes>();
            TipsModel.Title = parameters.GetValue<string>("title");
            TipsModel.Message = parameters.GetValue<string>("message");
            TipsModel.IsShowLogo = parameters.GetValue<bool>("logo");

            // EnterKeyText is replaced only when a non-empty value is passed; otherwise the model
            // keeps its own value.
            if (!string.IsNullOrEmpty(parameters.GetValue<string>("EnterKeyText")))
            {
                TipsModel.EnterKeyText = parameters.GetValue<string>("EnterKeyText");
            }

            // Captions arrive as one '#'-separated string, so "Cancel#OK" yields two buttons in
            // that order. The list is cleared first so reopening does not append to the old
            // buttons.
            string[] arr = CommHelper.Split(parameters.GetValue<string>("text"), "#");
            TipsModel.BtnInfos.Clear();
            foreach (var item in arr)
            {
                TipsModel.BtnInfos.Add(item);
            }

            //  添加事件
            TipsModel.EventName = parameters.GetValue<string>("event");
        }
        /// <summary>
        /// 关闭时调用
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        #endregion
        private void LoadData()
        {
        }
        public void UnLoadData()
        {
            //  取消订阅
            if (this.eventDic != null)
            {
                foreach (var eventbase in eventDic.Keys)
                {
                    eventbase.Unsubscribe(this.eventDic[eventbase]);
                }
            }
        }
        /// <summary>
        /// 上传日志之后关闭提示框 -- 在订阅时候进行处理
        /// </summary>
        /// <param name="obj"></param>
        private void CloseView(object obj)
        {
            // A CloseViewEvent with payload "TipsDialog" closes each instance still subscribed,
            // with a null result. Other payloads are ignored.
            if (obj.ToString().Equals("TipsDialog"))
            {
                this.RequestClose?.Invoke(null);
            }
        }
        private void close()
        {
            // When SaveEleChange succeeds it has already raised RequestClose with Yes, so the No
            // below is not raised.
            if (!string.IsNullOrEmpty(TipsModel.EventName) && TipsModel.EventName == "elechange")
            {
                // When saving fails, execution falls through and raises No, so the caller sees a
                // plain cancel after any failure tip.
                if (this.SaveEleChange())
                {
                    return;
                }
            }
            var result = new DialogResult(ButtonResult.No);
            this.RequestClose?.Invoke(result);
        }

        private bool SaveEleChange()
        {
            var req = new PayModel();
            req.token = GlobalClass.User.Token;
            // The request carries only the user token and fixed operate and scene codes.
            req.operate = "600";
            req.scene = "0";

            var res = this.dataService.OrderPay(req);
            if (res != null && res.Code == CodeType.Success)
            {
                // On success the response data is published to refresh the second screen before it
                // is returned to the caller.
                eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(res.Data);
                var result = JsonConvert.SerializeObject(res);
                // '&' is encoded as "~#" because the result travels inside an '&'-separated
                // parameter string. Receivers reverse this, as the bank payment dialog does.
                result = result.Replace("&", "~#");
                //返回OK状态
                this.RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"result={result}")));
                return true;
            }
            else
            {
                // Only the PayUploadFail code opens a failure tip. Other failure codes and a null
                // response return false without a message.
                if (res != null && res.Code == CodeType.PayUploadFail)
                {
                    //这直接弹窗
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={K.Controls.Properties.Lang.label_order_saving_fail}&message={res?.Message}&text={K.Controls.Properties.Lang.bt_understand}&EnterKeyText=Esc"), null);
                    }
            }
            return false;
        }
        private void ok()
        {
            // This Yes carries no parameters, unlike the Yes raised by SaveEleChange.
            this.RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
        }

        private void trys()
        {

        }
        private void Close()
        {
            this.RequestClose?.Invoke(null);
        }
    }
}
