/*
 * Drives a dialog for choosing a currency. OnDialogOpened receives the current currency number and
 * a JSON list of CurrencyInfo, then preselects the matching entry. Select changes the choice from
 * the view, and Ok or Close end the dialog through RequestClose. The selection and its position in
 * the list live together in DataModel, so Select and OnDialogOpened each set SelectedCurrency and
 * Current_CurrencyIndex as a pair.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.ViewModels.CommonDialog.Pay
{
    public class CurrencySelectViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// 接口服务
        /// </summary>
        public IDataService dataService;
        public IDialogService dialogService;
        public string Title { get => Lang.label_currency_of_change; }
        /// <summary>
        /// Close raises this with null, and Ok raises it with a Yes result that carries the chosen
        /// currency number.
        /// </summary>
        public event Action<IDialogResult> RequestClose;
        public Models.CommonDialog.Pay.CurrencySelectModel DataModel { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OkCommand { get; set; }
        /// <summary>
        /// Routes item clicks to Select, which ignores null and anything that is not a
        /// CurrencyInfo.
        /// </summary>
        public DelegateCommand<object> SelectItemCommand
        {
            get
            {
                return new Lazy<DelegateCommand<object>>(() =>
                   new DelegateCommand<object>(Select)
                ).Value;
            }
        }


        public CurrencySelectViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            DataModel = new Models.CommonDialog.Pay.CurrencySelectModel();
            CloseCommand = new DelegateCommand(Close);
            OkCommand = new DelegateCommand(Ok);
        }
        public void Close()
        {
            RequestClose?.Invoke(null);
        }
        public void Ok()
        {
            // Does nothing until a currency is selected; if OnDialogOpened found no match for
            // Currency_no, SelectedCurrency is null.
            if (DataModel.SelectedCurrency == null)
            {
                return;
            }
            // The parameters are built from a query-style string, so the caller reads the choice
            // under the key select_currency_no.
            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"select_currency_no={DataModel.SelectedCurrency.currency_no}")));
        }
        /// <summary>
        /// 选择
        /// </summary>
        /// <param name="obj"></param>
        public void Select(object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is CurrencyInfo record)
            {
                DataModel.SelectedCurrency = record;
                if (DataModel.CurrencyList.Any())
                {
                    // A record that is not in CurrencyList gives an index of -1.
                    DataModel.Current_CurrencyIndex = DataModel.CurrencyList.IndexOf(DataModel.SelectedCurrency);
                }
            }
        }
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            string currency_no = parameters.GetValue<string>("currency_no");
            // An empty or missing currency_no leaves DataModel.Currency_no as it was, and the
            // preselection below then matches against that earlier value.
            if (!string.IsNullOrEmpty(currency_no))
            {
                DataModel.Currency_no = currency_no;
            }

            string currency_str = parameters.GetValue<string>("value");
            // When "value" is empty or absent, the list is left untouched and nothing is
            // preselected.
            if (!string.IsNullOrEmpty(currency_str))
            {
                DataModel.CurrencyList = JsonConvert.DeserializeObject<List<CurrencyInfo>>(currency_str);
                if (DataModel.CurrencyList.Any())
                {
                    // For example, with Currency_no "B" and the list [A, B, C], B is selected and
                    // the index becomes 1. With no match, SelectedCurrency is null and IndexOf
                    // gives -1 for a list without null entries.
                    DataModel.SelectedCurrency = DataModel.CurrencyList.FirstOrDefault(x => x.currency_no == DataModel.Currency_no);
                    DataModel.Current_CurrencyIndex = DataModel.CurrencyList.IndexOf(DataModel.SelectedCurrency);
                }
            }

        }
    }
}
