/*
 * Drives the dialog that edits one sale line, keeping its state in a ModifySaleItemModel. The
 * constructor resolves the data and dialog services, subscribes to three aggregator events (new
 * item, tips, close) and scales fonts for wide screens. OnDialogOpened then fills the model from
 * the dialog parameters: the item and exchange info arrive as JSON strings, and the open type and
 * tab colours are chosen from flags and the current business. CheckExchangeItem asks the data
 * service whether points exchange is allowed, and may open an authorization dialog and retry. The
 * dialog closes through RequestClose, either directly or when the close event names this view.
 */
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs;
using K.Core.Common;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class ModifySaleItemViewModel : BaseViewModel, IDialogAware
    {
        public IDialogService dialogService;
        public IDataService dataService;
        public ModifySaleItemModel ModifySaleItemModel { get; set; }
        /// <summary>
        /// Keys are the event instances returned by GetEvent, so each event type can be added only
        /// once; a second Add for the same event would throw ArgumentException.
        /// </summary>
        private Dictionary<EventBase, SubscriptionToken> eventDic = new Dictionary<EventBase, SubscriptionToken>();
        public ModifySaleItemViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            this.dataService = containerExtension.Resolve<IDataService>();//初始化数据服务类
            this.dialogService = containerExtension.Resolve<IDialogService>();
            ModifySaleItemModel = new ModifySaleItemModel();

            // The model's Item is replaced only when the payload is a SaleItem; any other payload
            // is ignored.
            var token = eventAggregator.GetEvent<Core.Events.ModifySaleItemEvent>().Subscribe(o => {
                ModifySaleItem(o);
            });
            // Any non-null payload from TipsEvent marks the salesman as bound; the payload's
            // content is not inspected.
            var token1 = eventAggregator.GetEvent<Core.Events.TipsEvent>().Subscribe(o => {
                UpdateSale(o);
            });
            var token2 = eventAggregator.GetEvent<Core.Events.CloseViewEvent>().Subscribe(s => {
                Close(s);
            });
            eventDic.Add(eventAggregator.GetEvent<Core.Events.ModifySaleItemEvent>(), token);
            eventDic.Add(eventAggregator.GetEvent<Core.Events.TipsEvent>(), token1);
            eventDic.Add(eventAggregator.GetEvent<Core.Events.CloseViewEvent>(), token2);
            // Runs after the model is created, because it writes font sizes into it.
            AdjustUI();
        }
        
        private void AdjustUI()
        {
            var width = System.Windows.SystemParameters.PrimaryScreenWidth;//获取左屏的分辨率
            if (this.ModifySaleItemModel != null && width > 1920)
            {
                // The base sizes shrink as the screen widens. At a width of 2560, k is about
                // 1.333, so the name font becomes 24/1.333 = 18 and the decimal font 20/1.333 =
                // 15. At widths up to 1920 the model keeps its own defaults.
                var k = width / 1920d;
                ModifySaleItemModel.NameFontSize = 24 / k;
                ModifySaleItemModel.NumIntegerFontSize = 24 / k;
                ModifySaleItemModel.NumDecimalFontSize = 20 / k;
                ModifySaleItemModel.OrgPriceFontSize = 20 / k;
            }
        }

        public void UnLoadData()
        {
        }

        private void ModifySaleItem(object obj)
        {
            SaleItem saleMobel = obj as SaleItem;
            if (saleMobel != null)
            {
                this.ModifySaleItemModel.Item = saleMobel;
            }
        }
        private void UpdateSale(object obj)
        {
            if (obj != null)
            {
                this.ModifySaleItemModel.IsBindSala = true;
            }
        }

        public void Close()
        {
            // Raises RequestClose with a null result, unlike the event-driven close, which reports
            // ButtonResult.Yes.
            RequestClose?.Invoke(null);
        }

        private void Close(string view)
        {
            // The match is exact and case-sensitive, so close events meant for other views leave
            // this dialog open.
            if (view.Equals("ModifySaleItemView"))
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
            }
        }

        #region 兑换商品

        /// <summary>
        /// 检查兑换商品是否符合条件
        /// </summary>
        /// <returns></returns>
        public bool CheckExchangeItem()
        {
            // The authorize callback below captures and sets this flag, so a successful retry is
            // returned only if that callback has already run when the method returns.
            bool success = false;
            //检查商品兑换
            var result = dataService.GetExchangeInfo(GlobalClass.User.Token);
            if (result != null && result.Code == CodeType.Success)
            {
                //兑换成功
                success = true;
                ModifySaleItemModel.ExchangeInfo = result.Data;
            }
            else if (result != null && result.Code == CodeType.Authorize)
            {
                //需要会员认证
                var title = "积分兑换";
                var type = "vip_buy";
                var value = "";
                // If the user confirms, the whole check runs again. A repeated Authorize code can
                // therefore prompt again before success is decided.
                this.dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={type}&value={value}&name={title}"), drs =>
                {
                    if (drs.Result == ButtonResult.Yes)
                    {
                        success = CheckExchangeItem();
                    }
                });
            }
            else
            {
                //不支持兑换操作
                var message = string.IsNullOrEmpty(result?.Message) ? "不支持积分兑换条件" : result?.Message;
                this.dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&message={message}&text=我知道了&EnterKeyText=Esc"));
                ModifySaleItemModel.ExchangeInfo = null;
            }
            return success;
        }

        /// <summary>
        /// 显示兑换提示
        /// </summary>
        public void ShowExchangeTips(string type="")
        {
            // Shows the same fixed warning whatever type is passed.
            this.dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&message=积分兑换商品不支持该操作&text=我知道了&EnterKeyText=Esc"));
        }
        #endregion


        #region IDialogAware 实现

        public string Title => "修改";

        public event Action<IDialogResult> RequestClose;

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            var isAmt = parameters.GetValue<string>("isAmt");
            // Only the exact string "1" turns amount mode on; null or any other value leaves it
            // off.
            ModifySaleItemModel.IsAmt = isAmt == "1" ? true : false;

            ModifySaleItemModel.Row = parameters.GetValue<int>("row");

            ModifySaleItemModel.OpenType = parameters.GetValue<string>("type");

            ModifySaleItemModel.IsMastInputSaleman = parameters.GetValue<bool>("isMastInputSaleman");

            // Reset on every open so that a TipsEvent from an earlier session does not carry over.
            ModifySaleItemModel.IsBindSala = false;
            // A mandatory salesman overrides any passed type with "y".
            if (ModifySaleItemModel.IsMastInputSaleman)
                ModifySaleItemModel.OpenType = "y";

            var page = parameters.GetValue<string>("page");
            ModifySaleItemModel.IsInventoryModify = !string.IsNullOrWhiteSpace(page) && page == "inventory";

            var json = parameters.GetValue<string>("json");
            if (!string.IsNullOrEmpty(json))
            {
                // The string is restored before it is deserialized. OperateFlag is then set back
                // to SrcOperatorFlag, so editing starts from the item's source flag.
                json = CommHelper.ReplaceOrRestoreExceptionString(json, false);
                ModifySaleItemModel.Item = JsonConvert.DeserializeObject<SaleItem>(json);
                ModifySaleItemModel.Item.OperateFlag = ModifySaleItemModel.Item.SrcOperatorFlag;
            }
            // Used only when neither the "type" parameter nor the salesman rule set a type.
            // Exchange items get "d" and all others "q".
            if (string.IsNullOrEmpty(ModifySaleItemModel.OpenType))
            {
                if (ModifySaleItemModel?.Item?.SaleOperatorType == EnumSaleOperatorType.Exchange)
                {
                    ModifySaleItemModel.OpenType = "d";
                }
                else
                {
                    ModifySaleItemModel.OpenType = "q";
                }
            }

            var info = parameters.GetValue<string>("info");
            if (!string.IsNullOrEmpty(info))
            {
                info = CommHelper.ReplaceOrRestoreExceptionString(info, false);
                ModifySaleItemModel.ExchangeInfo = JsonConvert.DeserializeObject<ExchangeInfoModel>(info);
            }
            else
            {
                ModifySaleItemModel.ExchangeInfo = null;
            }
            ModifySaleItemModel.IsDisableBtn = parameters.GetValue<bool>("IsDisableBtn");
            // Inventory colours apply when the current business is inventory or the buttons are
            // disabled. Either branch widens RowWidth (60 or 42) only when the item has a Line_id.
            if (GlobalClass.CurPageBusiness == BusinessType.Inventory||ModifySaleItemModel.IsDisableBtn)
            {
                ModifySaleItemModel.TabItemBackBrush = System.Windows.Application.Current.Resources["InventoryModifySaleTabBackBrush"].ToString();
                ModifySaleItemModel.TabItemTextForBrush = System.Windows.Application.Current.Resources["InventoryModifySaleTabTxtForBrush"].ToString();
                if (!string.IsNullOrEmpty(ModifySaleItemModel.Item.Line_id))   //quote報價單的調入時，編輯不隱藏確認按鈕
                    ModifySaleItemModel.RowWidth = 60;
            }
            else
            {
                ModifySaleItemModel.TabItemBackBrush = System.Windows.Application.Current.Resources["ModifyDefBackBrush"].ToString();
                ModifySaleItemModel.TabItemTextForBrush = System.Windows.Application.Current.Resources["ModifyItemDefForBrush"].ToString();
                if (!string.IsNullOrEmpty(ModifySaleItemModel?.Item?.Line_id))  //quote報價單的調入時，編輯不隱藏確認按鈕
                    ModifySaleItemModel.RowWidth = 42;
            }

            // Runs last, after every model field has been set, and then copies the global shortcut
            // switch onto this view model.
            UpdateQuickKey();
            IsOpenShortKey = GlobalClass.IsOpenShortKey;
        }
        #endregion
    }
}
