/*
 * Edits the remark on an order in a dialog. OnDialogOpened fills the bound order number and
 * remark, and LoadMethod keeps the starting remark as a baseline and focuses the text box.
 * TextChangedMethod enables Save only when the text differs from that baseline, and Delete only
 * when the text is not blank. Saving asks for confirmation when the text box is blank and then
 * sends the text box's text through IDataService, while closing with unsaved changes asks whether
 * to save first. The dialog closes with Yes after a successful save and with No otherwise.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Views.Dialogs.OrderRemark;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using System;

namespace K.CashierModule.ViewModels.Dialogs.OrderRemark
{
    public class OrderRemarkViewModel : BaseViewModel, IDialogAware
    {
        public IDialogService dialogService;
        IDataService dataService;

        private OrderRemarkView CurrentView;

        public string Title => "";

        /// <summary>
        /// The remark as it stood when the view loaded; BtnSaveEnabled compares against it.
        /// </summary>
        private string _oldRemark;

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
            OrderNo= parameters.GetValue<string>("orderno");
            // The incoming remark goes through ReplaceOrRestoreExceptionString(false) before it is
            // shown, and Delete is enabled at once if it is not blank.
            RemarkStr = parameters.GetValue<string>("remark")?.ReplaceOrRestoreExceptionString(false);
            BtnDelEnabled=!string.IsNullOrWhiteSpace(RemarkStr);
        }

        #region 属性绑定
        private string _orderNo;

        public string OrderNo
        {
            get { return _orderNo; }
            set { _orderNo = value; OnPropertyChanged(); }
        }

        private string _remarkStr;

        public string RemarkStr
        {
            get { return _remarkStr; }
            set { _remarkStr = value; OnPropertyChanged(); }
        }

        private bool _btnDelEnabled;

        public bool BtnDelEnabled
        {
            get { return _btnDelEnabled; }
            set { _btnDelEnabled = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// It is not set when the dialog opens, so Save stays disabled until a text change makes
        /// the remark differ from the baseline.
        /// </summary>
        private bool _btnSaveEnabled;

        public bool BtnSaveEnabled
        {
            get { return _btnSaveEnabled; }
            set { _btnSaveEnabled = value; OnPropertyChanged(); }
        }
        #endregion

        public DelegateCommand<OrderRemarkView> LoadCmd => new Lazy<DelegateCommand<OrderRemarkView>>(() => new DelegateCommand<OrderRemarkView>(LoadMethod)).Value;
        public DelegateCommand OpenSystemKeyCmd => new Lazy<DelegateCommand>(() => new DelegateCommand(OpenSystemKeyMethod)).Value;
        public DelegateCommand TextChangedCmd => new Lazy<DelegateCommand>(() => new DelegateCommand(TextChangedMethod)).Value;
        public DelegateCommand CloseCmd => new Lazy<DelegateCommand>(() => new DelegateCommand(CloseMethod)).Value;
        public DelegateCommand DeleteCmd => new Lazy<DelegateCommand>(() => new DelegateCommand(DeleteMethod)).Value;
        public DelegateCommand SaveCmd => new Lazy<DelegateCommand>(() => new DelegateCommand(SaveMethod)).Value;



        public OrderRemarkViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService=containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            logger.Info($"加载{nameof(OrderRemarkViewModel)}完成");
        }

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="obj"></param>
        private void LoadMethod(OrderRemarkView obj)
        {
            CurrentView = obj;
            // Taken on load, after OnDialogOpened has set RemarkStr, so edits are compared with
            // the remark the dialog opened with.
            _oldRemark =RemarkStr;
            if (IsOpenVirtualKeyboard)
            {
                TouchKeyBoardHelper.OpenKeyBoardFun();
            }
            // Focusing the box and selecting all of its text lets the first keystroke replace the
            // whole remark.
            CurrentView.textbox.Focus();
            CurrentView.textbox.SelectAll();
        }

        /// <summary>
        /// 文本框输入改变事件
        /// </summary>
        private void TextChangedMethod()
        {
            // A plain string comparison, so typing a change and then undoing it turns Save off
            // again.
            BtnSaveEnabled=_oldRemark!=RemarkStr;
            BtnDelEnabled= !string.IsNullOrWhiteSpace(RemarkStr);
        }
        /// <summary>
        /// 打开系统键盘
        /// </summary>
        private void OpenSystemKeyMethod()
        {
            TouchKeyBoardHelper.OpenKeyBoardFun();
        }
        /// <summary>
        /// 删除
        /// </summary>
        private void DeleteMethod()
        {
            // The flag check means clearing an already blank remark does nothing.
            if (BtnDelEnabled)
            {
                RemarkStr="";
            }
        }
        /// <summary>
        /// 保存
        /// </summary>
        private void SaveMethod()
        {
            // Nothing is sent while the text still equals the baseline.
            if(!BtnSaveEnabled) return;
            // Whitespace-only text counts as blank, so the user has to confirm in PosSaveView
            // before it is sent.
            if(string.IsNullOrWhiteSpace(CurrentView.textbox.Text))
            {
                dialogService.ShowDialog(typeof(Views.PosSaveView).Name, new DialogParameters($"text={Lang.label_save_reminder}" +
                                                                                                          $"&msg={Lang.tip_remarks_empty_save}" +
                                                                                                          $"&balignment=stretch" +
                                                                                                          $"&alignment=center" + 
                                                                                                          $"&savetext={Lang.bt_save}" +
                                                                                                          $"&canceltext={Lang.bt_cancel}" +
                                                                                                          $"&fontsize=32"), (dr) =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        SaveRequest();
                    }
                });
            }
            else
            {
                SaveRequest();
            }
        }

        private void SaveRequest()
        {
            // The text sent is read from the text box, not from RemarkStr.
            var response = dataService.OrderRemark("200", CurrentView.textbox.Text);

            // Only a success closes the keyboard and then the dialog, with Yes. On failure the
            // dialog stays open, shows the service message in TipsDialog and puts focus back in
            // the text box for another try.
            if (response != null && response.Code == CodeType.Success)
            {
                TouchKeyBoardHelper.CloseKeyBoardFun();
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
            }
            else
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn" +
                                                                         $"&title=" +
                                                                         $"&message={response?.Message}" +
                                                                         $"&text={Lang.bt_understand}"), null);
                CurrentView.textbox.Focus();
                CurrentView.textbox.SelectAll();
            }
        }
        /// <summary>
        /// 关闭
        /// </summary>
        private void CloseMethod()
        {
            // The keyboard is closed before any prompt, whether or not the dialog ends up closing.
            TouchKeyBoardHelper.CloseKeyBoardFun();

            if (BtnSaveEnabled)
            {
                dialogService.ShowDialog(typeof(Views.PosSaveView).Name, new DialogParameters($"text={Lang.label_save_reminder}" +
                                                                                                         $"&msg={Lang.tip_order_remark_save}" +
                                                                                                         $"&balignment=stretch" +
                                                                                                         $"&alignment=center" +
                                                                                                         $"&savetext={Lang.bt_save}" +
                                                                                                         $"&canceltext={Lang.bt_do_not_save}" +
                                                                                                         $"&fontsize=32"), (dr) =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        // Saving goes through SaveRequest, which closes with Yes only on success,
                        // so a failed save keeps the dialog open instead of closing it with No.
                        SaveRequest();
                        return;
                    }
                    // Any other choice drops the changes and closes with No.
                    RequestClose?.Invoke(new DialogResult(ButtonResult.No));
                });
            }
            else
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.No));
            }
        }
    }
}
