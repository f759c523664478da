/*
 * Page for recording one store income or expenditure entry under a chosen sub-item. OnNavigatedTo
 * stores the "code" and "titlename" parameters and calls loadData, which fetches the sub-items for
 * that code, checks the first one, and then calls RefreshData to load the checked item's defaults
 * into the shared model. save validates price, quantity and amount, posts a one-element JSON list,
 * and on success opens PaymentView with scene=2. Each failed request is shown as a fail tip on the
 * model; close navigates ContentRegion back to StoreRevenueView with the store code.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs.Store;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.Controls.Controls.Helper;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs.Store
{
    /// <summary>
    /// 店铺收入登记表清单
    /// </summary>
    public class StoreRevenueAndExpenditureDetailsViewModel : BaseViewModel, INavigationAware
    {

        #region 注入
        private IDataService dataService;
        private IDialogService dialogService;
        private readonly IRegionManager regionManager;
        #endregion

        #region 指令

        public DelegateCommand ReturnCmd { get; set; }
        public DelegateCommand ShowSystemKeyCmd { get; set; }
        public DelegateCommand SaveCommand { get; set; }
        #endregion

        #region Model
        /// <summary>
        /// Created once in the constructor; every method reads and writes this same instance, and
        /// the view binds to it.
        /// </summary>
        public StoreRevenueAndExpenditureDetailsModel StoreRevenueAndExpenditureDetailsModel { get; set; }

        #endregion

        #region 构造函数
        public StoreRevenueAndExpenditureDetailsViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            regionManager = containerExtension.Resolve<IRegionManager>();
            StoreRevenueAndExpenditureDetailsModel = new StoreRevenueAndExpenditureDetailsModel();
            ReturnCmd = new DelegateCommand(close);
            ShowSystemKeyCmd = new DelegateCommand(showSystemKey);
            SaveCommand = new DelegateCommand(save);
        }
        #endregion

        #region 方法

        /// <summary>
        /// Order matters: the sub-item list must be filled and an item checked before RefreshData,
        /// which reads the checked item.
        /// </summary>
        void loadData()
        {
            // Both input fields are re-enabled on every load.
            StoreRevenueAndExpenditureDetailsModel.TbRefoundIsEnabled = true;
            StoreRevenueAndExpenditureDetailsModel.TbPayMentIsEnabled = true;
            var reponse = dataService.GetStoreItemChilders(GlobalClass.User.Token, StoreRevenueAndExpenditureDetailsModel.code);
            if (reponse != null && reponse.Code == CodeType.Success)
            {
                StoreRevenueAndExpenditureDetailsModel.StoreRevenueAndExpenditureTypes.Clear();
                // If Data or list is null, i < null evaluates to false, so the loop runs zero
                // times and the cleared list stays empty.
                for (int i = 0; i < reponse?.Data?.list?.Count; i++)
                {
                    StoreRevenueAndExpenditureType storeRevenueAndExpenditureType = new StoreRevenueAndExpenditureType();
                    // Index is the 0-based position in the response list, e.g. the third entry
                    // gets 2.
                    storeRevenueAndExpenditureType.Index = i;
                    // Each item takes this view model's current IsOpenShortKey value at load time.
                    storeRevenueAndExpenditureType.IsOpenShortKey = IsOpenShortKey;
                    storeRevenueAndExpenditureType.Id = reponse?.Data?.list?[i].code;
                    storeRevenueAndExpenditureType.Name = reponse?.Data?.list?[i].name;
                    StoreRevenueAndExpenditureDetailsModel.StoreRevenueAndExpenditureTypes.Add(storeRevenueAndExpenditureType);
                }

                // Checking the first item gives RefreshData a selection; on an empty list nothing
                // is checked and RefreshData does nothing.
                if (StoreRevenueAndExpenditureDetailsModel.StoreRevenueAndExpenditureTypes.Count > 0) StoreRevenueAndExpenditureDetailsModel.StoreRevenueAndExpenditureTypes.First().Check = true;
            }
            else
            {
                // On failure the old list is not cleared, so RefreshData below still works from
                // whichever item was checked before.
                StoreRevenueAndExpenditureDetailsModel.IsShowTip = true;
                StoreRevenueAndExpenditureDetailsModel.IconType = IconTypes.fail;
                StoreRevenueAndExpenditureDetailsModel.TipTxt = reponse?.Message;
            }
            // RefreshData, ReSetLang and showing the keyboard run on both the success and the
            // failure path.
            RefreshData();
            ReSetLang();
            StoreRevenueAndExpenditureDetailsModel.IsShowKeyboard = true;
        }
        /// <summary>
        /// Chinese uses 32 for both sizes; English uses 24 and 22 when the primary screen height is
        /// at most 1024 pixels, otherwise 28.8 for both; any other language keeps the current
        /// values.
        /// </summary>
        void ReSetLang()
        {
            switch (GlobalClass.Lang)
            {
                case Langs.zh:
                    StoreRevenueAndExpenditureDetailsModel.FontSize32_24 = 32;
                    StoreRevenueAndExpenditureDetailsModel.FontSize32_22 = 32;
                    break;
                case Langs.en:
                    if (SystemParameters.PrimaryScreenHeight <= 1024)
                    {
                        StoreRevenueAndExpenditureDetailsModel.FontSize32_24 = 24;
                        StoreRevenueAndExpenditureDetailsModel.FontSize32_22 = 22;
                    }
                    else
                    {
                        StoreRevenueAndExpenditureDetailsModel.FontSize32_24 = 28.8;
                        StoreRevenueAndExpenditureDetailsModel.FontSize32_22 = 28.8;
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Public so it can be called again when the checked item changes; with nothing checked,
        /// Title and all fields keep their previous values.
        /// </summary>
        public void RefreshData()
        {
            var type = StoreRevenueAndExpenditureDetailsModel.StoreRevenueAndExpenditureTypes.Where(x => x.Check == true).FirstOrDefault();
            if (type != null)
            {
                // For example, UpTitleName "A" and item name "B" give the title "A/B".
                StoreRevenueAndExpenditureDetailsModel.Title = StoreRevenueAndExpenditureDetailsModel.UpTitleName + "/" + type.Name;
                var reponse = dataService.PayStoreItemChilders(GlobalClass.User.Token, type.Id);
                if (reponse != null && reponse.Code == CodeType.Success)
                {
                    // TypeId keeps the raw type code that save sends back, while TypeName is
                    // replaced below by a display label.
                    StoreRevenueAndExpenditureDetailsModel.TypeId = reponse?.Data?.type;
                    StoreRevenueAndExpenditureDetailsModel.TypeName = reponse?.Data?.name;
                    StoreRevenueAndExpenditureDetailsModel.Name = reponse?.Data?.name;
                    // An empty or null type gives an empty label, "0" gives the income label, and
                    // any other value gives the expenditure label.
                    if (string.IsNullOrEmpty(reponse?.Data?.type)) StoreRevenueAndExpenditureDetailsModel.TypeName = "";
                    else if (reponse?.Data?.type == "0") StoreRevenueAndExpenditureDetailsModel.TypeName = Controls.Properties.Lang.label_income;
                    else StoreRevenueAndExpenditureDetailsModel.TypeName = Controls.Properties.Lang.label_expenditure;
                    // Only the exact string "1" counts as a refund; null or any other value gives
                    // false.
                    StoreRevenueAndExpenditureDetailsModel.IsRefund = reponse?.Data?.is_refund == "1";
                    StoreRevenueAndExpenditureDetailsModel.SelectMode = reponse?.Data?.select_mode;
                    StoreRevenueAndExpenditureDetailsModel.Price = reponse?.Data?.price;
                    StoreRevenueAndExpenditureDetailsModel.Qty = reponse?.Data?.qty;
                    StoreRevenueAndExpenditureDetailsModel.Amt = reponse?.Data?.amt;
                    StoreRevenueAndExpenditureDetailsModel.Remarks = reponse?.Data?.mark;
                }
                else
                {
                    StoreRevenueAndExpenditureDetailsModel.IsShowTip = true;
                    StoreRevenueAndExpenditureDetailsModel.IconType = IconTypes.fail;
                    StoreRevenueAndExpenditureDetailsModel.TipTxt = reponse?.Message;
                }
            }
        }
        /// <summary>
        /// Goes back by navigating ContentRegion to StoreRevenueView, passing the code under the
        /// key "StoreCode".
        /// </summary>
        private void close()
        {
            var p = new NavigationParameters();
            p.Add("StoreCode", StoreRevenueAndExpenditureDetailsModel.code);
            regionManager.Regions["ContentRegion"].RequestNavigate(nameof(StoreRevenueView), p);
        }

        private void showSystemKey()
        {
            TouchKeyBoardHelper.OpenKeyBoardFun();
        }

        private void save()
        {
            // Price, Qty and Amt must each be non-empty and not exactly "0"; the test is textual,
            // so values such as "0.00" pass.
            if (string.IsNullOrEmpty(StoreRevenueAndExpenditureDetailsModel.Price) || StoreRevenueAndExpenditureDetailsModel.Price == "0"
                || string.IsNullOrEmpty(StoreRevenueAndExpenditureDetailsModel.Qty) || StoreRevenueAndExpenditureDetailsModel.Qty == "0"
                || string.IsNullOrEmpty(StoreRevenueAndExpenditureDetailsModel.Amt) || StoreRevenueAndExpenditureDetailsModel.Amt == "0")
            {
                StoreRevenueAndExpenditureDetailsModel.IsShowTip = true;
                StoreRevenueAndExpenditureDetailsModel.IconType = IconTypes.fail;
                StoreRevenueAndExpenditureDetailsModel.TipTxt = Controls.Properties.Lang.tip_price_forbid_empty;
                return;
            }
            // The service receives a JSON array even though it holds a single record.
            var list = new List<StorePayModel>();

            var model = new StorePayModel();
            model.type = StoreRevenueAndExpenditureDetailsModel.TypeId;
            model.name = StoreRevenueAndExpenditureDetailsModel.Name;
            model.price = StoreRevenueAndExpenditureDetailsModel.Price;
            model.qty = StoreRevenueAndExpenditureDetailsModel.Qty;
            model.amt = StoreRevenueAndExpenditureDetailsModel.Amt;
            model.mark = StoreRevenueAndExpenditureDetailsModel.Remarks;
            // Converts IsRefund back to the same "1"/"0" form that RefreshData read.
            model.is_refund = StoreRevenueAndExpenditureDetailsModel.IsRefund ? "1" : "0";
            model.select_mode = StoreRevenueAndExpenditureDetailsModel.SelectMode;
            // The record's code is the Id of the checked sub-item.
            model.code = StoreRevenueAndExpenditureDetailsModel.StoreRevenueAndExpenditureTypes.Where(x => x.Check == true).FirstOrDefault().Id;
            list.Add(model);
            var data = JsonConvert.SerializeObject(list);
            var reponse = dataService.PayStoreItem(GlobalClass.User.Token, data);
            if (reponse != null && reponse.Code == CodeType.Success)
            {
                // For select mode "1", GlobalClass.IsReturnType is true during the ShowDialog call
                // and is reset once that call returns.
                if(StoreRevenueAndExpenditureDetailsModel.SelectMode== "1")
                {
                    GlobalClass.IsReturnType = true;
                }
                dialogService.ShowDialog(nameof(PaymentView), new DialogParameters("scene=2"), Payment_ConfirmCall);
                if (StoreRevenueAndExpenditureDetailsModel.SelectMode == "1")
                {
                    GlobalClass.IsReturnType = false;
                }
            }
            else
            {
                StoreRevenueAndExpenditureDetailsModel.IsShowTip = true;
                StoreRevenueAndExpenditureDetailsModel.IconType = IconTypes.fail;
                StoreRevenueAndExpenditureDetailsModel.TipTxt = reponse?.Message;
            }
        }
        #endregion

        #region 重写对象
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // code and titlename must be stored before loadData, which sends code and builds the
            // title from UpTitleName.
            var code = navigationContext.Parameters.GetValue<string>("code");
            StoreRevenueAndExpenditureDetailsModel.code = code;
            StoreRevenueAndExpenditureDetailsModel.UpTitleName = navigationContext.Parameters.GetValue<string>("titlename"); 
            loadData();
        }

        /// <summary>
        /// Returning false reports that this instance never matches a navigation request.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }

        /// <summary>
        /// Any result other than ButtonResult.Yes is ignored.
        /// </summary>
        void Payment_ConfirmCall(IDialogResult dr)
        {
            if (dr.Result == ButtonResult.Yes)
            {
                // A successful payment (Yes) closes the tips dialog with id "TipsDialog#1".
                eventAggregator.GetEvent<CloseViewEvent>().Publish("TipsDialog#1");
            }
        }
        #endregion
    }
}
