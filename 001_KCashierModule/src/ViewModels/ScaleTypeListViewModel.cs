/*
 * Dialog view model that offers a fixed list of scale device types and returns the Code of the one
 * picked. OnDialogOpened stores the "check" parameter in CheckStr, and LoadMethod then rebuilds
 * the list and marks the entry whose Name equals it, so LoadMethod needs CheckStr set first to
 * show that mark. Picking an entry through CheckCommand marks only that entry, then closes the
 * dialog with Yes and a "result" parameter holding its Code.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Service;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace K.CashierModule.ViewModels
{
    public class ScaleTypeListViewModel : BaseViewModel, IDialogAware
    {
        public String Title => "一体机设备";
        public event Action<IDialogResult> RequestClose;

        private ObservableCollection<DataBaseModel> _typeList;
        public ObservableCollection<DataBaseModel> TypeList { get => _typeList; set { _typeList = value; OnPropertyChanged("TypeList"); } }

        public DelegateCommand<Object> CheckCommand { get; set; }
        public DelegateCommand CloseCmd { get; set; }

        /// <summary>
        /// Compared against each entry's Name, not its Code; null or empty leaves every entry
        /// unchecked.
        /// </summary>
        public String CheckStr;
        public ScaleTypeListViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            TypeList = new ObservableCollection<DataBaseModel>();
            CloseCmd = new DelegateCommand(CloseMethod);
            CheckCommand = new DelegateCommand<Object>(SelectMethod);
        }

        private void CloseMethod()
        {
            // A null result closes the dialog without passing back any selection.
            RequestClose?.Invoke(null);
        }

        public void LoadMethod()
        {
            // Clearing first keeps repeated loads from adding the two entries again.
            TypeList?.Clear();

            TypeList.Add(new DataBaseModel() { Name = "无", Code = "", Row = 1, Check = false });
            TypeList.Add(new DataBaseModel() { Name = "辉宏一体机HR3X", Code = "Huihong_HR3X", Row = 2, Check = false });
            if (!String.IsNullOrEmpty(CheckStr))
            {
                var checkedItem = TypeList.FirstOrDefault(p => p.Name == CheckStr);
                if (checkedItem != null)
                    checkedItem.Check = true;
            }
        }

        private void SelectMethod(object obj)
        {
            CommHelper.ForEach(TypeList, o =>
            {
                o.Check = false;
            });
            // Any argument that is not a DataBaseModel only clears the marks and leaves the dialog
            // open.
            if (obj is DataBaseModel dm)
            {
                dm.Check = true;
                // The 200 ms wait runs on a worker thread so the UI thread stays free; the close
                // is then sent back through the dispatcher.
                Task.Factory.StartNew(() =>
                {
                    TaskEx.Delay(200).Wait();
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"result={dm.Code}")));
                    });
                });
            }
        }
        bool IDialogAware.CanCloseDialog()
        {
            return true;
        }

        void IDialogAware.OnDialogClosed()
        {

        }

        void IDialogAware.OnDialogOpened(IDialogParameters parameters)
        {
            CheckStr = parameters.GetValue<String>("check");
        }
    }
}
