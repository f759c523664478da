/*
 * Backs a screen with two ways to change an IC card number: reading it from the card or entering
 * it by hand. The constructor resolves its services and takes the ContentRegion. It then fills the
 * two option entries and wires the commands. Each command navigates that region to
 * ReadICardNoChangeView, passing readType 1 for reading or 2 for manual entry. Close raises
 * RequestClose with no result.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using K.CashierModule.Models.Dialogs.ChangeICCard;
using K.CashierModule.Views.Dialogs.ChangeICCard;
using K.Controls.Properties;
using K.Core.ViewModels;
using K.Service;
using J.Wpf.Services.Dialogs;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace K.CashierModule.ViewModels
{
    public class ChangeICardTypeViewModel : BaseViewModel, INavigationAware
    {
        IRegionManager regionManager;
        IDataService dataService;
        IDialogService dialogService;
        IRegion Region;

        #region 属性定义

        public ChangeICardTypeModel DataModel { get; set; }
        public DelegateCommand ScanICardCommand { get; set; }
        public DelegateCommand InputICardCommand { get; set; }
        public event Action<IDialogResult> RequestClose;
        #endregion

        #region 构造函数

        public ChangeICardTypeViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            regionManager = containerExtension.Resolve<IRegionManager>();
            // The region is looked up once here, so a region named ContentRegion must already
            // exist when this view model is created.
            Region = regionManager.Regions["ContentRegion"];
            DataModel = new ChangeICardTypeModel();
            ScanICardCommand = new DelegateCommand(ScanICardNo);
            InputICardCommand = new DelegateCommand(InputICardNo);
            // Runs last because LoadData writes to DataModel.TypeList, which needs DataModel to
            // exist.
            LoadData();
        }

        #endregion

        #region 方法

        public void LoadData()
        {
            ObservableCollection<ChangeICardTypeData> TypeList = new ObservableCollection<ChangeICardTypeData>();
            // The read option has Index 0 and starts selected. Its gray and normal images are
            // taken from application resources by key and stored as strings.
            TypeList.Add(new ChangeICardTypeData() { IsSelect = true, Index = 0, Name = Controls.Properties.Lang.label_read_card_number_switch, DefaultImage = Application.Current.Resources["ChangeICardScanTitletGray"].ToString(), SelectImage = Application.Current.Resources["ChangeICardScanTitle"].ToString()});
            TypeList.Add(new ChangeICardTypeData() { Index = 1, Name = Controls.Properties.Lang.label_hand_card_number_switch, DefaultImage = Application.Current.Resources["ChangeICardInputTitletGray"].ToString(), SelectImage = Application.Current.Resources["ChangeICardInputTitle"].ToString() });
            // Replaces TypeList with a new collection rather than adding to the existing one.
            DataModel.TypeList = new ObservableCollection<ChangeICardTypeData>(TypeList);
        }

        /// <summary>
        /// 关闭 X
        /// </summary>
        public void Close()
        {
            // Handlers receive null instead of an IDialogResult.
            RequestClose?.Invoke(null);
        }

        /// <summary>
        /// 扫描切换学习读卡号
        /// </summary>
        public void ScanICardNo()
        {
            // Both commands target the same view; only the readType value, 1 here and 2 below,
            // tells them apart.
            this.Region.RequestNavigate(nameof(ReadICardNoChangeView), new NavigationParameters($"readType=1"));
        }

        /// <summary>
        /// 手动切换学习读卡号
        /// </summary>
        public void InputICardNo()
        {
            this.Region.RequestNavigate(nameof(ReadICardNoChangeView), new NavigationParameters($"readType=2"));
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Always false, so an existing instance is never reported as the navigation target.
            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
        }
        #endregion
    }
}
