/*
 * A dialog view model that collects query text and a card mode and returns them to whoever opened
 * the dialog. Opening parameters can replace the placeholder text and prefill the query text.
 * Confirming closes the dialog with Yes and a parameter string carrying both values, and
 * cancelling closes it with a null result. When the dialog closes, the card device service's
 * CloseAfter is called if that service was resolved.
 */
using System;
using System.Data;
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.Core.ViewModels;
using K.Service;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class QueryDialogViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// The default placeholder, kept unless the opener passes a non-empty "waterstr".
        /// </summary>
        private string _waterStr= "订单号/顾客手机号后四位";

        public ICardDeviceService cardService;

        /// <summary>
        /// 打开数据
        /// </summary>
        public QueryDialogModel QueryModel { get; set; }

        public string Title
        {
            get { return ""; }
        }

        public string WaterStr
        {
            get { return _waterStr; }
            set
            {
                _waterStr = value;
                OnPropertyChanged("WaterStr");
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// 确定
        /// </summary>
        public DelegateCommand SaveCommand { get; set; }

        public QueryDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            cardService = containerExtension.Resolve<ICardDeviceService>();

            QueryModel = new QueryDialogModel();

            CloseCommand = new DelegateCommand(close);
            SaveCommand = new DelegateCommand(save);
            // This runs inside the constructor, so the keyboard flag is copied from
            // IsOpenVirtualKeyboard once, at construction, not each time the dialog opens.
            loadData();
        }

        private void loadData()
        {
            QueryModel.IsShowKeyboard = IsOpenVirtualKeyboard;
        }

        private void close()
        {
            // A null result carries no ButtonResult.Yes, which lets the caller tell a cancel apart
            // from a confirm.
            RequestClose?.Invoke(null);
        }

        private void save()
        {
            // Both values are interpolated into a query-style string, so Txt "1234" gives
            // "value=1234&cardmode=" followed by the CardMode text.
            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"value={QueryModel.Txt}&cardmode={QueryModel.CardMode}")));
        }

        public event Action<IDialogResult> RequestClose;
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
            cardService?.CloseAfter();
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            var waterStr = parameters.GetValue<string>("waterstr");
            if (!string.IsNullOrEmpty(waterStr))
            {
                WaterStr = waterStr;
            }
            // Unlike "waterstr", this value is assigned without an emptiness check, so an empty
            // value clears any earlier text.
            var txt = parameters.GetValue<string>("txt");
            QueryModel.Txt = txt;
        }
    }
}
