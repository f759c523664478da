/*
 * Drives a dialog where the cashier picks the currency used for giving change and then submits it
 * as a payment. OnDialogOpened reads the scene, a default currency number and a JSON currency list
 * from the dialog parameters. LoadData then picks the starting currency, Select lets the user swap
 * it through a CurrencySelectView sub-dialog, and Ok sends the chosen currency's change amounts to
 * dataService.OrderPay. On success the serialized response goes back to the opener as the "result"
 * parameter; on failure a TipsDialog explains the error and this dialog stays open.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views.CommonDialog.Pay;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class MultiCurrencyChangeViewModel : BaseViewModel, IDialogAware
    {
        public IDataService dataService;
        public IDialogService dialogService;
        public string Title => "多币种找零";
        public event Action<IDialogResult> RequestClose;
        /// <summary>
        /// Starts as "0", but OnDialogOpened overwrites it with the opener's "scene" parameter, and
        /// Ok forwards that value.
        /// </summary>
        private string _scene { get; set; } = "0";
        private string default_currency_no { get; set; }

        /// <summary>
        /// Raw JSON currency list received in OnDialogOpened, kept so Select can hand the same list
        /// to the currency picker as its "value" parameter.
        /// </summary>
        private string result { get; set; }

        public MultiCurrencyChangeModel DataModel { get; set; }

        public DelegateCommand<object> SelectCommand { get; set; }

        public DelegateCommand OkCommand { get; set; }

        public DelegateCommand CloseCommand { get; set; }

        public MultiCurrencyChangeViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();

            DataModel = new MultiCurrencyChangeModel();

            SelectCommand = new DelegateCommand<object>(Select);
            OkCommand = new DelegateCommand(Ok);
            CloseCommand = new DelegateCommand(Close);
        }

        /// <summary>
        /// Selects the currency whose currency_no matches default_currency_no. If none matches,
        /// the first currency in the list is selected.
        /// </summary>
        public void LoadData()
        {
            // CurrencyList is filled in OnDialogOpened, so LoadData has something to choose from
            // only after the dialog has opened; with an empty list Cur_info is left untouched.
            if (DataModel != null && DataModel.CurrencyList.Any())
            {
                // For example, with default_currency_no "2" and entries numbered "1" and "3",
                // nothing matches and the entry numbered "1" becomes the selection.
                DataModel.Cur_info = DataModel.CurrencyList.FirstOrDefault(x => x.currency_no == default_currency_no) ?? DataModel.CurrencyList.First();
                // The label joins name and code with one space, so a name "Dollar" with code "USD"
                // shows as "Dollar USD".
                DataModel.Default_currency_name = DataModel.Cur_info.currency_name + " " + DataModel.Cur_info.currency_code;
            }
        }

        public void Ok()
        {
            // The Cur_info fields are read with ?., so with no currency selected the request
            // carries null currency and amounts instead of throwing here.
            var models = new PayModel()
            {
                scene = _scene,
                operate = "1000",//多币种接口时传 1000
                currency_no = DataModel.Cur_info?.currency_no,
                cur_change_amt = DataModel.Cur_info?.cur_change_amt,
                change_amt = DataModel.Cur_info?.change_amt
            };
            var res = dataService.OrderPay(models);
            if (res?.Code == CodeType.Success)
            {
                // The whole response is serialized to JSON and passed through
                // ReplaceOrRestoreExceptionString(true), so the opener receives text rather than
                // the response object.
                var logInfo = JsonConvert.SerializeObject(res)?.ReplaceOrRestoreExceptionString(true);

                // ButtonResult.Yes marks a successful payment, and the JSON text follows "result="
                // in the parameter string.
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters("result=" + logInfo)));
            }
            else
            {
                string icontype = "fail";
                // Falls back to the localized pay-fail label when the response is missing, has no
                // Data, or has an empty title.
                string title = res?.Data == null || string.IsNullOrEmpty(res.Data.title) ? Controls.Properties.Lang.label_pay_fail : res.Data.title;
                // Strips every "{!}" marker from the message; a null response gives a null
                // message.
                string message = res?.Message?.Replace("{!}", "");
                string text = Controls.Properties.Lang.bt_understand;
                // The values are joined with "&" into one parameter string, and no callback is
                // given, so this dialog stays open for another attempt.
                dialogService.ShowDialog("TipsDialog", new DialogParameters(
                        $"icontype={icontype}&" +
                        $"title={title}&" +
                        $"message={message}&" +
                        $"text={text}&" +
                        $"EnterKeyText=Esc"),
                        null);
            }
        }

        public void Select(object obj)
        {
            var item = obj as CurrencyInfo;
            if (item != null)
            {
                // The picker receives the clicked currency's number as the current choice and the
                // original JSON list as "value".
                dialogService.ShowDialog(nameof(CurrencySelectView), new DialogParameters($"currency_no=" + item.currency_no + "&value=" + result), (re) =>
                {
                    // Any result other than Yes leaves the current selection unchanged.
                    if (re.Result != ButtonResult.Yes)
                        return;
                    string select_currency_no = re.Parameters.GetValue<string>("select_currency_no");
                    // An empty or missing select_currency_no also keeps the current selection.
                    if (!string.IsNullOrEmpty(select_currency_no))
                    {
                        DataModel.Cur_info = DataModel.CurrencyList.FirstOrDefault(x => x.currency_no == select_currency_no);
                        DataModel.Default_currency_name = DataModel.Cur_info.currency_name + " " + DataModel.Cur_info.currency_code;
                    }
                });
            }
        }
        public void Close()
        {
            // A null result gives the opener neither a button result nor parameters, unlike Ok's
            // Yes result.
            RequestClose?.Invoke(null);
        }
        public bool CanCloseDialog() => true;
        public void OnDialogClosed() { }
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // All three values come from the opener, and "value" is parsed below as a JSON array
            // of CurrencyInfo.
            _scene = parameters.GetValue<string>("scene");
            default_currency_no = parameters.GetValue<string>("default_currency_no");
            result = parameters.GetValue<string>("value");
            // An empty or missing value leaves CurrencyList as it was.
            if (!string.IsNullOrEmpty(result))
            {
                DataModel.CurrencyList = JsonConvert.DeserializeObject<List<CurrencyInfo>>(result);
            }
        }
    }
}
