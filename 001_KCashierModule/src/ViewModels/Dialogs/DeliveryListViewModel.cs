/*
 * Warehouse picker dialog: LoadData fetches store houses for the model's code on a background
 * task, turns them into a selectable list and marks the entry matching the name given on open.
 * Picking an entry closes the dialog with that entry as JSON under "result". Refresh reloads the
 * list, and close returns a null result.
 */
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using K.Core.Common;
using System.Threading.Tasks;
using K.Core.Events;
using K.Controls.Properties;
using K.Core.ViewModels;

namespace K.CashierModule.ViewModels.Dialogs
{
    //本机出货仓 ViewModel
    public class DeliveryListViewModel : K.Core.ViewModels.BaseViewModel, IDialogAware
    {
        private IDataService dataService;
        private J.Wpf.Services.Dialogs.IDialogService dialogService;
        public event Action<IDialogResult> RequestClose;
        public DeliveryModel DeliveryModel { get; set; }
        /// <summary>
        /// Display name from the "name" parameter; an entry is pre-checked only when its built name
        /// matches this exactly.
        /// </summary>
        private string SelectName = "";
        public DelegateCommand<object> CheckCommand { get; set; }
        //刷新
        public DelegateCommand QueryCommand { get; set; }
        //关闭
        public DelegateCommand CloseCommand { get; set; }


        public string Title { get { return "本机出货仓"; } }

        public DeliveryListViewModel(J.Core.Ioc.IContainerExtension containerExtension) : base(containerExtension)
        {
            DeliveryModel = new DeliveryModel();
            dialogService = containerExtension.Resolve<IDialogService>();
            dataService = containerExtension.Resolve<IDataService>();
            CheckCommand = new J.Core.Commands.DelegateCommand<object>(Check);
            QueryCommand = new DelegateCommand(Query);
            CloseCommand = new DelegateCommand(Close);
        }
        /// <summary>
        /// Closes with a null result, unlike Check, so callers must handle a missing result.
        /// </summary>
        private void Close()
        {
            RequestClose?.Invoke(null);
        }

        /// <summary>
        /// The request is built on the calling thread and the service call runs on a pool thread.
        /// All model updates go back through Dispatcher.Invoke because the list and the loading
        /// flag are bound to the view.
        /// </summary>
        public void LoadData()
        {
            HouseModel _model = new HouseModel();
            _model.token = GlobalClass.User.Token;
            _model.operate = "100";
            _model.code = DeliveryModel.Code;
            DeliveryModel.ShowLoading = true;
            Task.Factory.StartNew(() =>
            {
                Response<List<HouseDataModel>> _result = dataService.StoreHouses(_model);
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Loading is cleared before the code check, so the indicator also stops on
                    // failure.
                    DeliveryModel.ShowLoading = false;
                    if (_result.Code == CodeType.Success)
                    {
                        List<Warehouse> _warehoues = new List<Warehouse>();
                        if (_result.Data != null)
                        {
                            foreach (HouseDataModel _item in _result.Data)
                            {
                                // Entries without a number are dropped. For example, number "A01"
                                // and name "Main" become "A01 Main" with code "A01".
                                if (!string.IsNullOrEmpty(_item.store_house_no))
                                {
                                    string _name = _item.store_house_no + " " + _item.store_house_name;
                                    bool _ischeck = _name == SelectName ? true : false;
                                    _warehoues.Add(new Warehouse() { Name = _name, Check = _ischeck, Code = _item.store_house_no });
                                }
                            }
                        }
                        // A new collection replaces the old one, so a refresh drops earlier check
                        // marks and re-applies SelectName.
                        DeliveryModel.WarehouseList = new ObservableCollection<Warehouse>(_warehoues);
                    }
                    else
                    {
                        // On failure a non-modal info dialog shows the server message, or a
                        // generic connection-fail text when that message is empty; the previous
                        // list stays in place.
                        var tipTxt = string.IsNullOrEmpty(_result.Message) ? Lang.tip_interface_connect_fail : _result.Message;
                        dialogService.Show("InfoDialog", new DialogParameters($"icontype={IconTypes.fail}&message={tipTxt}"), null);
                    }
                }));
            });
        }

        /// <summary>
        /// Every entry is unchecked first, so at most one stays checked; an argument that is not a
        /// Warehouse just clears all marks and keeps the dialog open.
        /// </summary>
        private void Check(object obj)
        {
            foreach (Warehouse item in DeliveryModel.WarehouseList)
            {
                item.Check = false;
            }
            if (obj is Warehouse)
            {
                Warehouse warehouse = obj as Warehouse;
                warehouse.Check = true;
                var jsonStr = JsonConvert.SerializeObject(warehouse);
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters("result=" + jsonStr)
                ));
            }
        }
        private void Query()
        {
            LoadData();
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
            SelectName = parameters.GetValue<string>("name");
        }
    }
}
