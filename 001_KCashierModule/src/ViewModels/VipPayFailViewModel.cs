/*
 * View model for the dialog shown after a member payment fails. OnDialogOpened reads the display
 * texts plus the eventtype, isreturn and curscene parameters. Ok retries by publishing a
 * MessageManager on CommonActionEvent and then reads Success, Data and Message back from that same
 * object. On success the dialog closes with Yes and the data as JSON. Otherwise the returned
 * message is shown and the dialog stays open. Close returns Cancel.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.Core.Definition;
using K.Core.Events;
using K.Core.ViewModels;
using Newtonsoft.Json;
using System;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// 会员支付失败弹窗：确定时按 eventtype 发 CommonActionEvent 重新支付，成功则带回支付结果
    /// </summary>
    public class VipPayFailViewModel : BaseViewModel, IDialogAware
    {
        #region 字段
        private EventsType eventType;
        private string isReturn;
        private string curScene;
        #endregion

        #region 属性
        public VipPayFailModel VipPayFailModel { get; set; }

        public string Title => VipPayFailModel.Title;

        public event Action<IDialogResult> RequestClose;

        public DelegateCommand OkCommand { get; set; }

        public DelegateCommand CloseCommand { get; set; }
        #endregion

        #region 构造
        public VipPayFailViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            VipPayFailModel = new VipPayFailModel();
            OkCommand = new DelegateCommand(Ok);
            CloseCommand = new DelegateCommand(Close);
        }
        #endregion

        #region 方法
        /// <summary>
        /// 重新支付
        /// </summary>
        private void Ok()
        {
            // The loading flag is set and cleared around Publish, and mr is read right after. A
            // result counts only if a subscriber fills it before Publish returns.
            VipPayFailModel.ShowVipPayLoadVis = true;
            // Only the string "1" counts as a return. Null and any other value give false.
            var mr = new MessageManager() { Type = eventType, IsReturn = isReturn == "1", Iscurscene = curScene };
            eventAggregator.GetEvent<CommonActionEvent>().Publish(mr);
            VipPayFailModel.ShowVipPayLoadVis = false;
            if (mr.Success)
            {
                // DialogParameters here are built from a "key=value" string with & between pairs,
                // so every & in the JSON is replaced by "~#" to keep the value whole.
                string json = JsonConvert.SerializeObject(mr.Data).Replace("&", "~#");
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"result={json}")));
            }
            else
            {
                // On failure the dialog stays open and shows the new message, so the user can
                // retry or cancel.
                VipPayFailModel.Message = mr.Message;
            }
        }

        /// <summary>
        /// 关闭（调用方取消支付）
        /// </summary>
        private void Close()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }
        #endregion

        #region 弹窗
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            VipPayFailModel.Title = parameters.GetValue<string>("title");
            VipPayFailModel.Message = parameters.GetValue<string>("message");
            VipPayFailModel.Content = parameters.GetValue<string>("con");
            VipPayFailModel.LeftBtnText = parameters.GetValue<string>("cancel_text");
            VipPayFailModel.RightBtnText = parameters.GetValue<string>("ok");
            VipPayFailModel.VipPayWaitTitle = parameters.GetValue<string>("pay_title");
            // If the text does not parse, TryParse sets eventType to the enum's default value, and
            // Ok publishes with that type.
            Enum.TryParse(parameters.GetValue<string>("eventtype"), out eventType);
            isReturn = parameters.GetValue<string>("isreturn");
            // isreturn and curscene are stored as raw strings and turned into the message fields
            // only in Ok.
            curScene = parameters.GetValue<string>("curscene");
        }
        #endregion
    }
}
