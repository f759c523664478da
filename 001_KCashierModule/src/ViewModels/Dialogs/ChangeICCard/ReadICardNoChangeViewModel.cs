/*
 * Drives a navigation view that reads a card number from the card device and shows it. LoadData
 * clears the model, and ReadICardNo starts a device read whose callback fills DataModel on the UI
 * thread. ChangeType navigates ContentRegion back to ChangeICardTypeView, and Close publishes
 * CloseViewEvent; both first call BreakOperate on the card service.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using K.CashierModule.Models.Dialogs.ChangeICCard;
using K.CashierModule.Views;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Service;
using System;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs.ChangeICCard
{
    /// <summary>
    /// 学习读卡号：扫描（readType=1）或手输（readType=2）读出卡号，可重新读卡或返回切换方式
    /// </summary>
    public class ReadICardNoChangeViewModel : BaseViewModel, INavigationAware
    {
        private ICardDeviceService cardService;
        private IRegionManager regionManager;

        /// <summary>
        /// 是否ENTER/更换按钮触发了读卡
        /// </summary>
        public bool IsChangeEvent { get; set; }

        /// <summary>
        /// 读卡方式：1 扫描，2 手输
        /// </summary>
        public string ReadType { get; set; }

        public ChangeCardModel DataModel { get; set; }

        public DelegateCommand LoadCommand { get; set; }
        public DelegateCommand ChangeICsCommand { get; set; }
        public DelegateCommand ChangeCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }

        public ReadICardNoChangeViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            cardService = containerExtension.Resolve<ICardDeviceService>();
            regionManager = containerExtension.Resolve<IRegionManager>();
            DataModel = new ChangeCardModel();
            LoadCommand = new DelegateCommand(LoadData);
            ChangeICsCommand = new DelegateCommand(ReadICardNo);
            ChangeCommand = new DelegateCommand(ChangeType);
            CloseCommand = new DelegateCommand(Close);
        }

        public void LoadData()
        {
            // Resets the number, error text and change button each time the view loads, so the
            // result of a previous read is not shown.
            DataModel.ICCardNo = "";
            DataModel.QueryTxtErr = "";
            DataModel.IsShowChangeBtn = false;
            // Copies GlobalClass.HasCard at load time; later changes to it are not picked up.
            DataModel.IsShowReadCard = GlobalClass.HasCard;
        }

        /// <summary>
        /// 读卡号
        /// </summary>
        public void ReadICardNo()
        {
            try
            {
                cardService.Read((t) =>
                {
                    // The model update runs through Application.Current.Dispatcher.Invoke, so
                    // bound properties change on the UI thread whatever thread makes the callback.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Cleared before the null check, so even a null result or one without a
                        // result key resets it.
                        IsChangeEvent = false;
                        // Without a result key, the earlier card number and error text stay as
                        // they were.
                        if (t == null || !t.ContainsKey("result"))
                        {
                            return;
                        }
                        DataModel.ICCardNo = t["result"];
                        // Example: a result of "X" with an empty message sets ICCardNo to "X" and
                        // shows the change button; a non-empty message keeps the button hidden.
                        DataModel.QueryTxtErr = t.ContainsKey("message") ? t["message"] : "";
                        // 读到卡号后可以再次更换
                        DataModel.IsShowChangeBtn = string.IsNullOrEmpty(DataModel.QueryTxtErr);
                    });
                });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 返回切换读卡方式
        /// </summary>
        public void ChangeType()
        {
            cardService.BreakOperate();
            regionManager.Regions["ContentRegion"].RequestNavigate(nameof(ChangeICardTypeView));
        }

        public void Close()
        {
            cardService.BreakOperate();
            // Publishes the string "TipsDialog#False", since string.Format writes the bool false
            // as "False".
            eventAggregator.GetEvent<CloseViewEvent>().Publish(string.Format("TipsDialog#{0}", false));
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            ReadType = navigationContext.Parameters.GetValue<string>("readType");
        }
    }
}
