/*
 * Picks one item from a list passed as JSON. OnDialogOpened loads _UnionPayList from "opentypes",
 * along with the selected code and the IsNew flag. QueryList marks one entry as checked and
 * rebuilds DataModel.UnionPayList, either from the full list or from a filtered copy. Check marks
 * the clicked item, then closes with OK and the item serialized as "result". LoadData and CalcPage
 * use _UnionPayList, so they need OnDialogOpened to have run first.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class UnionPayListViewModel : BaseViewModel, IDialogAware
    {
        private IDataService dataService;
        /// <summary>
        /// The full unfiltered list; DataModel.UnionPayList holds only the currently shown subset.
        /// </summary>
        private List<DataBaseModel> _UnionPayList;
        public UnionPayModel DataModel { get; set; }
        public DelegateCommand<object> CheckCommand { get; set; }
        public DelegateCommand QueryCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand<object> PageCommand { get; set; }
        public string Title => "银联";

        public event Action<IDialogResult> RequestClose;

        public UnionPayListViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            DataModel = new UnionPayModel();
            dataService = containerExtension.Resolve<IDataService>();
            CheckCommand = new DelegateCommand<object>(Check);
            QueryCommand = new DelegateCommand(Query);
            CloseCommand = new DelegateCommand(Close);


        }
        private void Close()
        {

            RequestClose?.Invoke(null);
        }

        /// <summary>
        /// Passes an empty query to QueryList, so it shows the full list with the selected code
        /// checked.
        /// </summary>
        public void LoadData(string query = "")
        {
            _UnionPayList.ForEach(o => o.Check = false);
            QueryList("");
        }

        /// <summary>
        /// Treats Row as 1-based. With Row 23 and PageListSize 10, (23 - 1) / 10 + 1 gives page 3.
        /// A SelectCode of "0" or an unknown code leaves the page unchanged.
        /// </summary>
        public void CalcPage()
        {
            if (DataModel.SelectCode != "0")
            {
                DataBaseModel n = _UnionPayList.FirstOrDefault(o => o.Code == DataModel.SelectCode);
                if (n != null)
                {
                    int _row = n.Row;
                    DataModel.CurrentListPage = (_row - 1) / DataModel.PageListSize + 1;
                }
            }
        }

        /// <summary>
        /// An argument that is not a DataBaseModel only clears the checks. Otherwise a worker
        /// thread waits about 200 ms and then closes the dialog on the UI thread, after the checked
        /// state has been set.
        /// </summary>
        private void Check(object obj)
        {


            CommHelper.ForEach(DataModel.UnionPayList, o => o.Check = false);

            DataBaseModel dm = obj as DataBaseModel;
            if (dm != null)
            {
                dm.Check = true;
                Task.Factory.StartNew(() =>
                {
                    TaskEx.Delay(200).Wait();
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // The caller receives the whole item as JSON under "result".
                        string serv = JsonConvert.SerializeObject(dm);
                        RequestClose?.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters($"result={serv}")));
                    });
                });

            }
        }


        /// <summary>
        /// An empty query shows everything, checks the item whose code matches SelectCode in upper
        /// case and puts its code plus name into Txt; if no item matches, the first item is checked
        /// instead. A non-empty query is upper-cased before the Contains tests, so "ab" matches
        /// "AB" but not "ab". The first match is checked, and no matches gives an empty list.
        /// </summary>
        private void QueryList(string query)
        {

            _UnionPayList.ForEach(o => o.Check = false);
            if (string.IsNullOrEmpty(query))
            {

                var row = _UnionPayList.FirstOrDefault(o => o.Code == DataModel.SelectCode.ToUpper());
                if (row != null)
                {
                    row.Check = true;
                    DataModel.Txt = row.Code + row.Name;
                }
                else
                {
                    _UnionPayList.FirstOrDefault().Check = true;
                }
                DataModel.UnionPayList = new ObservableCollection<DataBaseModel>(_UnionPayList);
            }
            else
            {
                List<DataBaseModel> n = _UnionPayList.Where(o => o.Code.Contains(query.ToUpper()) || o.Name.Contains(query.ToUpper())).ToList();
                if (n != null && n.Count > 0)
                {
                    n.ForEach(o => o.Check = false);
                    n.FirstOrDefault().Check = true;
                }
                DataModel.UnionPayList = new ObservableCollection<DataBaseModel>(n);
            }
        }

        private void Query()
        {
            // Filters by whatever Txt holds, which may be the code plus name that QueryList wrote.
            QueryList(DataModel.Txt);
        }



        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {

        }

        /// <summary>
        /// SelectCode must be set here before LoadData or CalcPage compare codes against it.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {

            DataModel.SelectCode = parameters.GetValue<string>("code");
            string opentypes = parameters.GetValue<string>("opentypes");
            _UnionPayList = JsonConvert.DeserializeObject<List<DataBaseModel>>(opentypes);
            DataModel.IsNew = parameters.GetValue<string>("isnew");

        }
    }
}
