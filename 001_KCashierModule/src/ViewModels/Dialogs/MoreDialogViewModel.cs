/*
 * Backs the cashier's workbench dialog. On load it fetches the workplace hot-key categories from
 * the data service and turns them into category tabs holding function buttons. It also registers a
 * handler for every function key. A button click goes through FunsMethod, which maps the button
 * number back to a quick-key name, asks CheckFun whether that function is open, and runs the
 * handler registered in InitData. Most handlers only log and publish a WorkFunctionEvent carrying
 * a WorkBenchEnum value, so subscribers outside the dialog do the actual work. The dialog closes
 * when a CloseViewEvent names the MoreView, and it drops that subscription in OnDialogClosed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using K.CashierModule.Helpers;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views.Dialogs;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using Mapster;
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using KeyDefind = K.Core.Definition.QuickKeyDefined;
using KeyManage = K.Core.Definition.QuickKeyManager;

namespace K.CashierModule.ViewModels.Dialogs
{
    /// <summary>
    /// Dialog view model that combines the category list in DataModel, the view stored by
    /// LoadMethod, and the key-to-handler table filled in InitData.
    /// </summary>
    public class MoreDialogViewModel : BaseViewModel, IDialogAware
    {

        /// <summary>
        /// Fixed dialog caption that the dialog host reads through IDialogAware.
        /// </summary>
        public string Title { get { return "设置"; } }
        /// <summary>
        /// Raised only by close, with ButtonResult.No, so the host never receives a confirming
        /// result from this dialog.
        /// </summary>
        public event Action<IDialogResult> RequestClose;
        
        /// <summary>
        /// The three service fields are resolved from the container in the constructor and are
        /// usable from then on.
        /// </summary>
        public IDialogService dialogService;
        public IWeighService weighService;
        public IDataService dataService;

        /// <summary>
        /// Set by LoadMethod. SelectWorkRadioMethod reads rightFuncList and scroll from it, so
        /// category selection relies on LoadCmd having run first.
        /// </summary>
        private MoreDialog CurrentView;
        #region Property

        /// <summary>
        /// Holds the category list, the selected category and the column count that the view binds
        /// to.
        /// </summary>
        public MoreDialogModel DataModel { get; set; }

        private bool isShowTip;
        public bool IsShowTip
        {
            get { return isShowTip; }
            set
            {
                isShowTip = value;
                OnPropertyChanged("IsShowTip");
            }
        }
        private string tipTxt;
        public string TipTxt
        {
            get { return tipTxt; }
            set
            {
                tipTxt = value;
                OnPropertyChanged("TipTxt");
            }
        }
        /// <summary>
        /// Carries the code that the IconType setter derives: "1" for success, "2" for warn and "3"
        /// for anything else.
        /// </summary>
        private string _isNotifySuccess;
        public string IsNotifySuccess
        {
            get { return _isNotifySuccess; }
            set
            {
                _isNotifySuccess = value;
                OnPropertyChanged("IsNotifySuccess");
            }
        }

        /// <summary>
        /// Default icon path, used until IconType is assigned and replaces it.
        /// </summary>
        private string icon = "/TelsaTia.CashierModule;component/Images/warnicon.png";
        public string Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                OnPropertyChanged("Icon");
            }
        }
        private IconTypes iconType;
        public IconTypes IconType
        {
            get { return iconType; }
            // Assigning an icon type also updates Icon, taken from the enum value's description,
            // and IsNotifySuccess. For example, IconTypes.warn gives IsNotifySuccess "2" and
            // raises change notifications for Icon, IsNotifySuccess and IconType.
            set
            {
                Icon = EnumHelper.GetEnumDescription<IconTypes>(value);
                iconType = value;
                if (iconType == IconTypes.success) IsNotifySuccess = "1";
                else if (iconType == IconTypes.warn) IsNotifySuccess = "2";
                else IsNotifySuccess = "3";

                OnPropertyChanged("IconType");
            }
        }
        #endregion

        #region Command

        /// <summary>
        /// Bound to the view's load event with the view itself as the parameter. Every read of the
        /// property builds a new Lazy and a new command, so the binding keeps whichever instance it
        /// read.
        /// </summary>
        public DelegateCommand<MoreDialog> LoadCmd
        {
            get { return new Lazy<DelegateCommand<MoreDialog>>(() => { return new DelegateCommand<MoreDialog>(LoadMethod); }).Value; }
        }

        /// <summary>
        /// Receives the clicked category and scrolls the function list to that category's block.
        /// </summary>
        public DelegateCommand<WorkModel> SelectWorkRadioCmd
        {
            get { return new Lazy<DelegateCommand<WorkModel>>(() => { return new DelegateCommand<WorkModel>(SelectWorkRadioMethod); }).Value; }
        }

        /// <summary>
        /// Single entry point for function-button clicks. The parameter is expected to be an
        /// ItemFuncInfo; any other object is ignored.
        /// </summary>
        public DelegateCommand<object> FunClickCommand
        {
            get { return new Lazy<DelegateCommand<object>>(() => { return new DelegateCommand<object>(FunsMethod); }).Value; }
        }

        /// <summary>
        /// Takes "class" or "day" and routes to the shift or daily settlement; shiftAsync drops any
        /// other string.
        /// </summary>
        public DelegateCommand<string> ShiftCommand
        {
            get { return new Lazy<DelegateCommand<string>>(() => { return new DelegateCommand<string>(shiftAsync); }).Value; }
        }
        /// <summary>
        /// Closes only when the parameter equals the MoreView name, the same test that close
        /// applies to event-driven requests.
        /// </summary>
        public DelegateCommand<string> CloseCommand
        {
            get { return new Lazy<DelegateCommand<string>>(() => { return new DelegateCommand<string>(close); }).Value; }
        }


        #endregion

        #region 销售功能
        /// <summary>
        /// These sales commands call their handlers directly and bypass the CheckFun open check
        /// that FunsMethod performs before invoking the same handlers.
        /// </summary>
        public DelegateCommand GiftCouponCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(GiftCoupon); }).Value; }
        }
        public DelegateCommand WholeCancelCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(WholeCancel); }).Value; }
        }
        public DelegateCommand WholeDiscountCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(WholeDiscount); }).Value; }
        }
        public DelegateCommand CheckDiscountsCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(CheckDiscounts); }).Value; }
        }
        public DelegateCommand OrderDiscountCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(OrderDiscount); }).Value; }
        }
        public DelegateCommand SaleManCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(SaleMan); }).Value; }
        }
        public DelegateCommand ItemCouponCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(ItemCoupon); }).Value; }
        }
        public DelegateCommand ShellingCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(Shelling); }).Value; }
        }
        #endregion

        #region 单据业务
        public DelegateCommand ClearZeroCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(ClearZero); }).Value; }
        }
        public DelegateCommand ReturnGoodsCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(ReturnGoods); }).Value; }
        }
        public DelegateCommand DepositCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(Deposit); }).Value; }
        }
        public DelegateCommand RepeatPrintCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(RepeatPrint); }).Value; }
        }
        public DelegateCommand OrderQueryCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(OrderQuery); }).Value; }
        }
        public DelegateCommand OrderHistoryCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(OrderHistory); }).Value; }
        }
        public DelegateCommand TakeOutCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(TakeOut); }).Value; }
        }


        /// <summary>
        /// Category numbers. They match the case labels in ResultGeometry that choose each tab's
        /// icon geometry.
        /// </summary>
        public string FunsClsName = "FunctionButton";
        public string SpecialClsName = "SpecialBusiness";
        public string SystemClsName = "SystemFunction";
        public string BusinessClsName = "BusinessBill";
        public string VipMangerClsName = "VipManager";
        public string CardChangeClsName="CardChange";
        #endregion

        #region 会员功能
        public DelegateCommand VipManageCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(VipManage); }).Value; }
        }
        public DelegateCommand CashBillCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(CashBill); }).Value; }
        }
        public DelegateCommand VipQuery
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(QueryVip); }).Value; }
        }
        public DelegateCommand RechargeCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(OpenRecharge); }).Value; }
        }
        #endregion

        #region 系统功能
        public DelegateCommand OpenCash
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(OpenTherCash); }).Value; }
        }
        public DelegateCommand MinimizeCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(Minimize); }).Value; }
        }

        public DelegateCommand PrinterStatusCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(PrinterStatus); }).Value; }
        }
       
        #endregion

        #region 钱包功能
        public DelegateCommand ShiftFuncCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(ShiftFunc); }).Value; }
        }

        public DelegateCommand OpenInventoryCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(OpenInventory); }).Value; }
        }
        public DelegateCommand UnionPayCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(UnionPay); }).Value; }
        }
        public DelegateCommand PracticeCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(Practice); }).Value; }
        }
        public DelegateCommand AddVIPCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(VipRegister); }).Value; }
        }

        public DelegateCommand PayInCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(PayIn); }).Value; }
        }

        public DelegateCommand StorePayCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(StorePay); }).Value; }
        }
        public DelegateCommand CashsCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(Cashs); }).Value; }
        }
        public DelegateCommand VipOpenCardCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(VipOpenCard); }).Value; }
        }
        public DelegateCommand VipAdjustIntegralCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(VipAdjustIntegral); }).Value; }
        }
        public DelegateCommand ChangeICardsCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(ChangeICards); }).Value; }
        }
        public DelegateCommand PriceTagPrintCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(PriceTag); }).Value; }
        }
        public DelegateCommand ModifyVipCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(ModifyVipInfo); }).Value; }
        }
        public DelegateCommand ReplaceCardCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(ReplaceCard); }).Value; }
        }
        public DelegateCommand RefundCardCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(RefundCard); }).Value; }
        }
        public DelegateCommand VipCreditSettleCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(VipCreditSettleMethod); }).Value; }
        }
        public DelegateCommand IntegralDumpCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(IntegralDumpMethod); }).Value; }
        }
        public DelegateCommand ReWeightCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(ReWeight); }).Value; }
        }
        public DelegateCommand OrderRemarkCmd
        {
            get
            {
                return new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(OrderRemark);
                }).Value;
            }
        }
        #endregion

        #region Ctor
        /// <summary>
        /// Subscribes to CloseViewEvent, registers the token with EventHelper so OnDialogClosed can
        /// unsubscribe, then creates an empty DataModel and resolves the dialog, data and weigh
        /// services.
        /// </summary>
        public MoreDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {

            var token = eventAggregator.GetEvent<CloseViewEvent>().Subscribe((o) =>
            {
                // Every view-close broadcast reaches this dialog, and close ignores the ones that
                // do not name MoreView.
                close(o);

            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<CloseViewEvent>(), token);

            DataModel = new MoreDialogModel();
            dialogService = containerExtension.Resolve<IDialogService>();
            dataService = containerExtension.Resolve<IDataService>();
            weighService= containerExtension.Resolve<IWeighService>();
        }
        #endregion

        #region Method
        /// <summary>
        /// Closing is never vetoed.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }
        public void OnDialogClosed()
        {
            // Detaches the CloseViewEvent handler through EventHelper so a closed dialog no longer
            // reacts to close broadcasts.
            EventHelper.Instance.UnsubscribeByEvent(eventAggregator.GetEvent<CloseViewEvent>());
        }
        public void OnDialogOpened(IDialogParameters parameters)
        {
        }

        /// <summary>
        /// Entry point for the view's load. It stores the view and replaces WorkList and
        /// CurrentRadio with fresh instances, which UpdateUI relies on because it indexes WorkList
        /// in step with the server list. It then registers handlers and loads the data.
        /// </summary>
        private void LoadMethod(MoreDialog obj)
        {
            this.CurrentView = obj;
            DataModel.WorkList = new ObservableCollection<WorkModel>();
            DataModel.CurrentRadio = new WorkModel();
            // On a primary screen narrower than 1920 pixels the function grid uses 4 columns;
            // otherwise the model's existing column count stays.
            if (SystemParameters.PrimaryScreenWidth < 1920)
            {
                DataModel.ItemColumns = 4;
            }
            InitData();
            LoadData();
        }
        /// <summary>
        /// Binds each quick-key name to its handler in WorkbenchHelper. FunsMethod later fetches
        /// these entries through GetFuncPro with the same names, and the null-conditional calls
        /// there mean a name left out here makes its button do nothing.
        /// </summary>
        private void InitData()
        {

            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_GiftCoupon, GiftCoupon);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_WholeCancel, WholeCancel);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_WholeDiscount, WholeDiscount);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_OrderDiscount, OrderDiscount);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_CheckDiscounts, CheckDiscounts);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_funcSaleMan, SaleMan);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_ItemCoupon, ItemCoupon);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_Shelling, Shelling);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_ClearZero, ClearZero);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_ReturnGoods, ReturnGoods);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_Deposit, Deposit);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_Reprint, RepeatPrint);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_OrderQuery, OrderQuery);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_OrderHistory, OrderHistory);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_TakeOut, TakeOut);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_VipManage, VipManage);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_CashBill, CashBill);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_VipQuery, QueryVip);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_Recharge, OpenRecharge);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_OpenBox, OpenTherCash);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_Minimize, Minimize);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_PrinterStatus, PrinterStatus);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_Shift, ShiftFunc);
            // ClassShift and DayShift have no command properties of their own and are reached
            // through this table or through ShiftCommand.
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_Class, ClassShift);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_Daily, DayShift);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_Inventory, OpenInventory);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_UnionPay, UnionPay);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_Practice, Practice);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_PayIn, PayIn);//缴款
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_VipRegister, VipRegister);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_Store, StorePay);//门店收付
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_Cashs, Cashs);//兑奖
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_VipCreditSettle, VipCreditSettleMethod);//挂账回款
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_VipIntegralBalance, IntegralDumpMethod);//积分转储
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_VipOpenCard, VipOpenCard);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_VipAdjustIntegral, VipAdjustIntegral);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_PriceTag, PriceTag);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_ReWeight, ReWeight);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_ICCardToggle, ChangeICards);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_VipModify, ModifyVipInfo);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_VipReplaceCard, ReplaceCard);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_VipRefundCard, RefundCard);
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_OrderRemark, OrderRemark);
            
            WorkbenchHelper.AddOrUpdateMethod(KeyDefind.MoreDialog_OrderBargain, OrderBargain);//整单议价
        }

        /// <summary>
        /// Synchronously requests the workplace hot-key categories with the current user's token.
        /// On success it stores them globally, feeds them to the quick-key manager and builds the
        /// tabs. Any other response shows a warning dialog, using the server message or a fixed
        /// fallback text when the message is empty. Exceptions are only logged at Info level, so
        /// the dialog stays open with whatever was built before the failure.
        /// </summary>
        public void LoadData()
        {
            try
            {
                var workinfo = dataService.GetWorkplaceHotkey(GlobalClass.User.Token);

                if (workinfo !=null &&  workinfo.Code == Model.Responses.CodeType.Success)
                {
                    // The global copy and the quick-key manager update come before UpdateUI, so
                    // WorkplaceMap is already refreshed when UpdateUI and InitOpenCloseSetting
                    // look buttons up in it.
                    GlobalClass.WorkhotkeyListData = workinfo?.Data;
                    var funcTmp = new HotKeyFuncsModel() { Functions=workinfo?.Data};
                    KeyManage.Instance.UpdateWorkspaceQuickKey(funcTmp);
                    UpdateUI(workinfo?.Data);
                }
                else
                {
                    string str = string.IsNullOrEmpty(workinfo?.Message) ? "获取工作台数据接口错误" : workinfo.Message;
                    dialogService.Show("InfoDialog", new DialogParameters($"icontype={IconTypes.warn}&message={str}"),null);
                }
            }
            catch (Exception ex)
            {
                logger?.Info("更新模板错误，不影响页面操作：" + ex.Message);
            }

        }
        /// <summary>
        /// Converts each server category into a WorkModel tab with its icon geometry, orientation
        /// and visible children. It then picks the first tab, appends seven filler entries, and
        /// relabels the print toggle. A null list leaves WorkList empty and CurrentRadio as set by
        /// LoadMethod.
        /// </summary>
        private void UpdateUI(List<Model.Responses.HotKeyClsInfo> clsList)
        {
            if (clsList == null) return;
            for (int i = 0; i < clsList?.Count; i++)
            {
                // Drops children whose Is_open is "0" from the server list itself before mapping,
                // so those functions get no button and CheckFun cannot find them later.
                clsList[i].Children.RemoveAll(p => p.Is_open == "0");
                DataModel.WorkList.Add(new WorkModel
                {
                    No = clsList[i].No,
                    Name = clsList[i].Name,
                    Hotkey = clsList[i].Hotkey,
                    Is_open = clsList[i].Is_open,

                    BtnGeometry = ResultGeometry(clsList[i].No),
                    IconOrientation = base.IsSamllRes ? Orientation.Vertical : Orientation.Horizontal,
                    Children = clsList[i].Children.Adapt<ObservableCollection<ItemFuncInfo>>(),
                });

                // WorkList[i] is the entry just added, because WorkList started empty in
                // LoadMethod and receives one entry per server category in order.
                foreach (var item in DataModel.WorkList[i].Children)
                {
                    item.ShowHotkey = base.IsOpenShortKey;
                    // A button gets an image only when its number maps back to a quick-key name;
                    // buttons with no matching key keep whatever BtnImage Mapster copied.
                    string str = GetQuickKeyByWorkkey(item.No);
                    if (!string.IsNullOrEmpty(str))
                    {
                        item.BtnImage = WorkbenchHelper.GetImage(str);
                    }
                }

            }
            // Runs before the fillers are appended, so the first server category becomes the
            // selected tab. If the server sent no categories, WorkList is empty here and the
            // selection becomes null.
            DataModel.CurrentRadio = DataModel.WorkList?.FirstOrDefault();

            // Filler entries carry only a number; ResultGeometry has no case for "1" to "7", so
            // they get no geometry.
            DataModel.WorkList.Add(new WorkModel { No = "1" });
            DataModel.WorkList.Add(new WorkModel { No = "2" });
            DataModel.WorkList.Add(new WorkModel { No = "3" });
            DataModel.WorkList.Add(new WorkModel { No = "4" });
            DataModel.WorkList.Add(new WorkModel { No = "5" });
            DataModel.WorkList.Add(new WorkModel { No = "6" });
            DataModel.WorkList.Add(new WorkModel { No = "7" });

            InitOpenCloseSetting();
        }

        /// <summary>
        /// Finds the button mapped to the printer-status key and sets its label and image from
        /// GlobalClass.EnableSalePrint: the close-printing label when sale printing is enabled, the
        /// enable-printing label otherwise. The search stops at the first matching button.
        /// </summary>
        private void InitOpenCloseSetting()
        {
            var isInit = false;
            // Indexes WorkplaceMap directly, so the printer-status key must be present in the map
            // for the dialog to load its tabs.
            var keyName = KeyManage.Instance.WorkplaceMap[KeyDefind.MoreDialog_PrinterStatus];
            foreach (var parent in DataModel.WorkList)
            {
                foreach (var item in parent.Children)
                {
                    if (item.No != keyName)
                    {
                        continue;
                    }
                    else
                    {
                        isInit = true;
                        if (GlobalClass.EnableSalePrint)
                        {
                            item.Name = Controls.Properties.Lang.bt_close_print;
                            item.BtnImage = Application.Current.Resources["CloseSalePrint"].ToString();
                            // These breaks leave only the inner loop; the isInit check below ends
                            // the outer loop as well.
                            break;
                        }
                        else
                        {
                            item.Name = Controls.Properties.Lang.bt_enable_printing;
                            item.BtnImage = Application.Current.Resources["OpenSalePrint"].ToString();
                            break;
                        }
                    }
                }
                if (isInit)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Reverse lookup from a button number to its quick-key name. For example, if WorkplaceMap
        /// holds K → "X", then "X" gives K. When no entry matches, the default pair yields a null
        /// key, which callers filter out with IsNullOrEmpty.
        /// </summary>
        private string GetQuickKeyByWorkkey(string workNo)
        {

            return KeyManage.Instance.WorkplaceMap.FirstOrDefault(o => o.Value == workNo).Key;
        }
        /// <summary>
        /// Maps a category number to a geometry resource for its tab icon; unknown numbers,
        /// including the filler tabs, return null.
        /// </summary>
        private Geometry ResultGeometry(string no)
        {
            Geometry geometry = null;
            switch (no)
            {
                case "FunctionButton":
                    geometry = (Geometry)Application.Current.Resources["MoreGeometry"];
                    break;
                case "SpecialBusiness":
                    geometry = (Geometry)Application.Current.Resources["WorksGeometry"];
                    break;
                case "SystemFunction":
                    geometry = (Geometry)Application.Current.Resources["SystemGeometry"];
                    break;
                case "BusinessBill":
                    geometry = (Geometry)Application.Current.Resources["ReceiptGeometry"];
                    break;
                case "VipManager":
                    geometry = (Geometry)Application.Current.Resources["VipGeometry"];
                    break;
                case "CardChange":
                    geometry = (Geometry)Application.Current.Resources["CardGeometry"];
                    break;
                default:
                    break;
            }
            return geometry;
        }
           
        /// <summary>
        /// Only categories whose Is_open is "1" scroll. The container comes from rightFuncList's
        /// generator, which returns null for items without a generated container, and in that case
        /// nothing happens.
        /// </summary>
        private void SelectWorkRadioMethod(WorkModel obj)
        {
            if (obj?.Is_open == "1")
            {
                var listBoxItem = CurrentView.rightFuncList.ItemContainerGenerator.ContainerFromItem(obj) as ListBoxItem;
                if (listBoxItem != null)
                {
                    ScrollViewToVerticalTop(listBoxItem, CurrentView.scroll);
                }
            }
        }
        /// <summary>
        /// Brings element to the top of the viewport. The point (0, current offset) in element
        /// space is transformed into the viewer's space, giving the element's distance from the
        /// content top. For example, an offset of 200 with the element 150 pixels below the
        /// viewport top gives Y 350, and scrolling to 350 puts the element at the top.
        /// </summary>
        public void ScrollViewToVerticalTop(FrameworkElement element, ScrollViewer scrollViewer)
        {
            double currentVerticalOffset = scrollViewer.VerticalOffset;
            Point point = new Point(0, currentVerticalOffset);
            Point transformPoint = element.TransformToVisual(scrollViewer).Transform(point);
            scrollViewer.ScrollToVerticalOffset(transformPoint.Y);
        }

        /// <summary>
        /// Click path for a function button. It turns the button number into a quick-key name,
        /// rejects unmapped or closed functions, then invokes the handler registered in InitData. A
        /// null lookup or a null action results in no call.
        /// </summary>
        private void FunsMethod(object obj)
        {
            var no = obj as ItemFuncInfo;
            if (no != null)
            {
                var str = GetQuickKeyByWorkkey(no.No);
                if (!string.IsNullOrEmpty(str) && CheckFun(str))
                {
                    WorkbenchHelper.GetFuncPro(str)?.ExeAction?.Invoke();
                }
            }
        }

        #region 钱包功能

        /// <summary>
        /// Looks up the button number for key and scans every category's children for it. A match
        /// with Is_open "2" shows its not-open message and yields false; any other match yields
        /// true. The inner break stops only within one category, so when several categories contain
        /// the number, the last match decides. With no match at all the result is false.
        /// </summary>
        private bool CheckFun(string key)
        {
            bool isTrue = false;
            // Direct indexer access, so the key must exist in WorkplaceMap. Every call site passes
            // a key either from InitData's key set or from a reverse lookup of the map.
            var tmpKey = KeyManage.Instance.WorkplaceMap[key];
            foreach (var item in DataModel.WorkList)
            {
                foreach (var fun in item?.Children)
                {
                    if (fun.No == tmpKey)
                    {
                        if (fun.Is_open == "2")
                        {
                            //不开放
                            string str = fun.Not_open_msg;
                            // Shows the warning without waiting for it; the false result is
                            // returned right after it is shown.
                            dialogService.Show("InfoDialog", new DialogParameters($"icontype={IconTypes.warn}&message={str}"),null);
                            isTrue = false;
                            break;
                        }
                        else
                        {
                            isTrue = true;
                            break;
                        }
                    }
                }
            }
            return isTrue;
        }

        #region 销售
        /// <summary>
        /// The handlers from here on log a Chinese description of the action and publish one
        /// WorkInfo naming it. The dialog stays open, and subscribers to WorkFunctionEvent carry
        /// out the action.
        /// </summary>
        private void OrderRemark()
        {
            logger?.Info("工作台-开单备注");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.OrderRemark });
        }
        private void GiftCoupon()
        {
            logger?.Info("工作台-礼品券");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.GiftCoupon });
        }
        private void WholeCancel()
        {
            logger?.Info("工作台-整单取消");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.WholeCancel, });
        }
        private void WholeDiscount()
        {
            logger?.Info("工作台-整单折让");
            // Scene "0" is sent with the whole-order discount, the order discount and the order
            // bargain; the other events leave Scene unset.
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.WholeDiscount, Scene = "0" });
        }
        private void OrderDiscount()
        {
            logger?.Info("工作台-整单折扣");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.OrderDiscount, Scene = "0" });
        }
        private void CheckDiscounts()
        {
            logger?.Info("工作台-查看优惠");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.CheckDiscounts });
        }
        private void ReWeight()
        {
            logger?.Info("工作台-重新称重");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.ReWeight });
        }
        private void Shelling()
        {
            logger?.Info("工作台-去皮");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.Shelling });
        }
        #endregion


        #region 单据操作
        private void ClearZero()
        {
            logger?.Info("工作台-清零");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.ClearZero });
        }
        private void ReturnGoods()
        {
            logger?.Info("工作台-退货");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.ReturnGoods });
        }
        private void OrderQuery()
        {
            logger?.Info("工作台-订单查询");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.OrderQuery });
        }
        private void TakeOut()
        {
            logger?.Info("工作台-外卖");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.TakeOut });
        }
        #endregion

        #region 系统功能
        /// <summary>
        /// Unlike the publishing handlers, this one runs the open check itself, so a direct command
        /// call is also blocked when the function is closed. It then closes this dialog and
        /// minimizes the main window.
        /// </summary>
        private void Minimize()
        {
            if (!CheckFun(KeyDefind.MoreDialog_Minimize))
            {
                return;
            }
            close(CloseEventType.MoreView.ToString());
            // The minimize runs on a pool task, so it goes back through the dispatcher, because
            // the window state may only be changed on the UI thread.
            Task.Factory.StartNew(() =>
            {
                TaskEx.Delay(100);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    Application.Current.MainWindow.WindowState = WindowState.Minimized;
                }));
            });
        }

        /// <summary>
        /// Publishes the toggle request; the button label set in InitOpenCloseSetting is computed
        /// only when the tabs load, so it reflects GlobalClass.EnableSalePrint at that moment.
        /// </summary>
        private void PrinterStatus()
        {
            logger?.Info("工作台-开启或关闭打印");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.PrinterStatus });
        }
        private void OpenTherCash()
        {
            logger?.Info("工作台-开钱箱");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.OpenTherCash });
        }
        #endregion

        #region 会员功能
        private void QueryVip()
        {
            logger?.Info("工作台-会员查询");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.QueryVip });
        }

        private void RepeatPrint()
        {
            logger?.Info("工作台-重打印");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.RepeatPrint });
        }

        #endregion

        private void ClassShift()
        {
            logger?.Info("工作台-班结");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.ClassShift });
        }

        private void DayShift()
        {
            logger?.Info("工作台-日结");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.DayShift });
        }

        /// <summary>
        /// Routes ShiftCommand's parameter: "class" goes to ClassShift, "day" goes to DayShift, and
        /// any other value, including null, does nothing.
        /// </summary>
        private void shiftAsync(string str)
        {
            switch (str)
            {
                case "class":
                    ClassShift();
                    break;
                case "day":
                    DayShift();
                    break;
                default:
                    break;
            }
        }

        private void OpenInventory()
        {
            logger?.Info("工作台-盘点");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.OpenInventory });
        }
        private void OpenRecharge()
        {
            logger?.Info("工作台-会员充值");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.OpenRecharge });
        }
        private void UnionPay()
        {
            logger?.Info("工作台-银联助手支付");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.UnionPay });
        }

        private void VipRegister()
        {
            logger?.Info("工作台-新增会员");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.VipRegister });
        }
        private void Practice()
        {
            logger?.Info("工作台-练习模式");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.Practice });
        }

        private void PayIn()
        {
            logger?.Info("工作台-缴款");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.PayIn });
        }

        private void VipCreditSettleMethod()
        {
            logger?.Info("工作台-挂账回款");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.VipCreditSettleMethod });
        }

        private void IntegralDumpMethod()
        {
            logger?.Info("工作台-积分转储");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.IntegralDumpMethod });
        }

        private void StorePay()
        {
            logger?.Info("工作台-门店收支");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.StorePay });
        }
        private void Cashs()
        {
            logger?.Info("工作台-兑奖");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.Cashs });
        }
        private void VipOpenCard()
        {
            logger?.Info("工作台-会员发卡");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.VipOpenCard });
        }

        private void PriceTag()
        {
            logger?.Info("工作台-预包装打印");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.PriceTag });
        }
        private void VipAdjustIntegral()
        {
            logger?.Info("工作台-积分增减");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.VipAdjustIntegral });
        }

        private void ChangeICards()
        {
            logger?.Info("工作台-友商IC卡切换");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.ChangeICards });
        }

        private void ModifyVipInfo()
        {
            logger?.Info("工作台-修改会员信息");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.ModifyVipInfo });
        }

        private void ReplaceCard()
        {
            logger?.Info("工作台-换卡");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.ReplaceCard });
        }
        private void RefundCard()
        {
            logger?.Info("工作台-退卡");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.RefundCard });
        }
        private void OrderBargain()
        {
            logger?.Info("工作台-整单议价");
            eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo { WorkBenchEnum = WorkBenchEnum.OrderBargain, Scene = "0" });
        }
        #endregion
        /// <summary>
        /// 关闭弹窗
        /// </summary>
        private void close(string _view = null)
        {
            // Compares against the enum member's name, so a null or differently named view leaves
            // the dialog open.
            if (CloseEventType.MoreView.ToString().Equals(_view))
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.No));
            }
        }
        /// <summary>
        /// Runs only CheckFun for its key, so the visible effect is the not-open warning when the
        /// matching button has Is_open "2". The same holds for the other handlers below that call
        /// CheckFun alone.
        /// </summary>
        private void SaleMan()
        {
            CheckFun(KeyDefind.MoreDialog_funcSaleMan);
        }
        private void ItemCoupon()
        {
            CheckFun(KeyDefind.MoreDialog_ItemCoupon);
        }
        private void Deposit()
        {
            CheckFun(KeyDefind.MoreDialog_Deposit);
        }
        private void OrderHistory()
        {
            CheckFun(KeyDefind.MoreDialog_OrderHistory);
        }
        private void VipManage()
        {
            CheckFun(KeyDefind.MoreDialog_VipManage);
        }
        private void CashBill()
        {
            CheckFun(KeyDefind.MoreDialog_CashBill);
        }

        /// <summary>
        /// Covers the shift key itself; the concrete shift and daily settlements go through
        /// ClassShift and DayShift.
        /// </summary>
        private void ShiftFunc()
        {
            CheckFun(KeyDefind.MoreDialog_Shift);
        }

        #endregion
    }
}
