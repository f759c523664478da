/*
 * Drives a yes/no confirm dialog. OnDialogOpened copies the dialog parameters into
 * ConfirmDialogModel and builds its buttons, and the Esc and Enter commands raise RequestClose
 * with No or Yes. The dialog host subscribes to RequestClose, so without a subscriber the commands
 * do nothing.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Core.Mvvm;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using K.WindowShell.Models.Dialogs;
using System;
using System.Collections.Generic;

namespace K.WindowShell.ViewModels.Dialogs
{
    public class ConfirmDialogViewModel : BaseViewModel, IDialogAware
    {
        public string Title => "";

        public ConfirmDialogModel ConfirmDialogModel { get; set; }

        /// <summary>
        /// Esc
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// Enter
        /// </summary>
        public DelegateCommand OkCommand { get; set; }

        /// <summary>
        /// 保存事件和token
        /// </summary>
        public Dictionary<J.Core.Events.EventBase, J.Core.Events.SubscriptionToken> eventDic = new Dictionary<J.Core.Events.EventBase, J.Core.Events.SubscriptionToken>();

        public ConfirmDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            ConfirmDialogModel = new ConfirmDialogModel();

            CloseCommand = new DelegateCommand(close);
            OkCommand = new DelegateCommand(ok);
        }

        /// <summary>
        /// The Esc path closes with ButtonResult.No, and ok below closes with Yes; this is how the
        /// caller tells the two apart.
        /// </summary>
        private void close()
        {
            DialogResult dialogResult = new DialogResult(ButtonResult.No);
            RequestClose?.Invoke(dialogResult);
        }
        private void ok()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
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
            // The "icontype" text is converted to IconTypes and assigned through IconType, which
            // also swaps the icon image.
            string ictype = parameters.GetValue<string>("icontype");
            ConfirmDialogModel.IconType = EnumHelper.ToEnum<IconTypes>(ictype);
            ConfirmDialogModel.Title = parameters.GetValue<string>("title");

            ConfirmDialogModel.FrontMsg = parameters.GetValue<string>("frontmsg");
            ConfirmDialogModel.SpcMsg = parameters.GetValue<string>("spcmsg");
            ConfirmDialogModel.AfterMsg = parameters.GetValue<string>("aftermsg");

            ConfirmDialogModel.Message = parameters.GetValue<string>("message");

            ConfirmDialogModel.IsShowLogo = parameters.GetValue<bool>("logo");

            //在文本后面添加一个空格
            ConfirmDialogModel.Message += " ";

            // "text" lists buttons as caption@key pieces joined by "#". For "No@Esc#Yes@Enter",
            // the loop below adds two BtnInfo entries: No with key Esc and Yes with key Enter. A
            // piece without "@" gets only a caption.
            string text = parameters.GetValue<string>("text");
            var arr = CommHelper.Split(text, "#");

            // Cleared first, so buttons from an earlier fill are not kept.
            ConfirmDialogModel.BtnInfos.Clear();

            foreach (var a in arr)
            {
                var items = CommHelper.Split(a, "@");

                if (items != null && items.Length > 1)
                {
                    ConfirmDialogModel.BtnInfos.Add(new BtnInfo() { Text = items[0], KeyTxt = items[1] });
                }
                else
                {
                    ConfirmDialogModel.BtnInfos.Add(new BtnInfo() { Text = items[0] });
                }
            }
            // Any list with fewer than two buttons, such as a single "OK@Enter" piece, is replaced
            // by the fixed pair "取消"/Esc and "确定"/Enter, so the dialog always shows two buttons or
            // more.
            if (ConfirmDialogModel.BtnInfos.Count < 2)
            {
                ConfirmDialogModel.BtnInfos.Clear();
                ConfirmDialogModel.BtnInfos.Add(new BtnInfo() { Text = "取消", KeyTxt = "Esc" });
                ConfirmDialogModel.BtnInfos.Add(new BtnInfo() { Text = "确定", KeyTxt = "Enter" });
            }
        }
    }
}
