/*
 * Shows a paged pick list of grade items for the item code passed in when the dialog opens, and
 * hands the chosen entry's key back to the caller. OnDialogOpened stores the code. LoadCmd then
 * fetches every grade in one service call and keeps the full list in LevelGoddsList. Each page
 * change cuts a new slice of that cached list into DataModel.ShowLevelGoodsList without calling
 * the service again. Selecting closes with Yes and the key under "levelgood"; the return command
 * closes with No.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using K.Controls.Properties;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs
{
    /// <summary>
    /// 分级商品
    /// </summary>
    public class LevelGoddsAddViewModel : BaseViewModel, IDialogAware
    {
        #region 字段

        private IDataService dataService;
        private IDialogService dialogService;
        /// <summary>
        /// Full result of the last successful fetch. Both LoadData and PageUpdated build the
        /// visible page by slicing this list, so paging shows data only after LoadData has filled
        /// it.
        /// </summary>
        private ObservableCollection<PresetPriviewItemInfo> LevelGoddsList;
        private string _itemCode;

        #endregion

        #region 属性

        public string Title { get => Lang.label_grade_selection; }

        public event Action<IDialogResult> RequestClose;

        public LevelGoddsAddModel DataModel { get; set; }

        public DelegateCommand LoadCmd { get; set; }

        public DelegateCommand ReturnCmd { get; set; }

        public DelegateCommand LevelGoddsListSelectCmd { get; set; }

        public DelegateCommand<FunctionEventArgs<int>> PageUpdatedCmd { get; set; }

        #endregion

        #region 构造

        public LevelGoddsAddViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            LoadCmd = new DelegateCommand(LoadData);
            ReturnCmd = new DelegateCommand(Close);
            LevelGoddsListSelectCmd = new DelegateCommand(Select);
            PageUpdatedCmd = new DelegateCommand<FunctionEventArgs<int>>(PageUpdated);
            LevelGoddsList = new ObservableCollection<PresetPriviewItemInfo>();
            DataModel = new LevelGoddsAddModel();
        }

        #endregion

        /// <summary>
        /// Uses _itemCode, so it has to run after OnDialogOpened. If the call fails, the dialog
        /// shows an empty list with page 1 of 1.
        /// </summary>
        public void LoadData()
        {
            DataModel.ShowLevelGoodsList = new ObservableCollection<PresetPriviewItemInfo>();
            DataModel.CurPage = 1;
            DataModel.TotalPage = 1;
            var result = dataService.GetPresetItemGradeList(GlobalClass.User.Token, _itemCode);
            if (result.Code == CodeType.Success)
            {
                LevelGoddsList = new ObservableCollection<PresetPriviewItemInfo>(result.Data);
                // Ceiling division: 23 grades with PageSize 10 gives (23 + 9) / 10 = 3 pages,
                // while no grades gives 0 pages.
                DataModel.TotalPage = (LevelGoddsList.Count + DataModel.PageSize - 1) / DataModel.PageSize;
                DataModel.ShowLevelGoodsList = new ObservableCollection<PresetPriviewItemInfo>(LevelGoddsList?.Skip((DataModel.CurPage - 1) * DataModel.PageSize).Take(DataModel.PageSize).ToList());
            }
        }

        public void Close()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.No, new DialogParameters("levelgood=")));
        }

        public void Select()
        {
            // Sends the key of the row bound as CurrentLevelGood, which the caller reads back from
            // the levelgood parameter.
            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"levelgood={DataModel.CurrentLevelGood.key}")));
        }

        public void PageUpdated(FunctionEventArgs<int> obj)
        {
            // obj.Info is the 1-based page number, so page 3 with PageSize 10 skips 20 grades and
            // takes up to 10.
            DataModel.ShowLevelGoodsList = new ObservableCollection<PresetPriviewItemInfo>(LevelGoddsList?.Skip((obj.Info - 1) * DataModel.PageSize).Take(DataModel.PageSize).ToList());
        }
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
            // Read once per opening; LoadData passes it to GetPresetItemGradeList.
            _itemCode = parameters.GetValue<string>("code");
        }

        #endregion
    }
}
