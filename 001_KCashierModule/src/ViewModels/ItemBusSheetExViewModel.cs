/*
 * Handles scans on the bus-sheet screen and sets the layout width of the item panel. The
 * constructor subscribes Enter to SheetScanItemCodeEvent and stores the token in eventDic, so
 * UnLoadData can unsubscribe it later. LoadData runs from LoadCommand with the loaded element. It
 * sizes ItemShowModel and tells listeners through OnUIChanged whether the side panel has width.
 * Enter sends each scan to Inventory_AddGoods, then branches on the response code and the item's
 * assist value to open dialogs or publish events.
 */
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Controls.Controls.Helper;
using K.CashierModule.Models;
using K.Core;
using K.Core.Common;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Windows;
using J.Core.Commands;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.CashierModule.ViewModels.Dialogs;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// View model of the scan-driven bus sheet; its state lives in ItemShowModel and in GlobalClass
    /// settings.
    /// </summary>
    public class ItemBusSheetExViewModel : BaseViewModel
    {
        private IDataService dataService;
        private IDialogService dialogService;
        private Speech speech;
        /// <summary>
        /// Maps each subscribed event to its token so UnLoadData can unsubscribe every one of them.
        /// </summary>
        private Dictionary<J.Core.Events.EventBase, SubscriptionToken> eventDic = new Dictionary<J.Core.Events.EventBase, SubscriptionToken>();
        /// <summary>
        /// Raised at the end of LoadData with true only when the computed panel width is above
        /// zero.
        /// </summary>
        public Action<bool> OnUIChanged;

        public ItemShowModel ItemShowModel { get; set; }


        public DelegateCommand<object> LoadCommand { get; set; }


        public ItemBusSheetExViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {

            logger.Info("加载ItemBusSheetViewModel");
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();

            ItemShowModel = new ItemShowModel();
            LoadCommand = new DelegateCommand<object>(LoadData);
            var enStrok = eventAggregator.GetEvent<SheetScanItemCodeEvent>().Subscribe((o) =>
            {
                Enter(o);
            });
            // The same event instance is the key, so subscribing it a second time would throw on a
            // duplicate key.
            eventDic.Add(eventAggregator.GetEvent<SheetScanItemCodeEvent>(), enStrok);

            logger.Info("ItemBusSheetExViewModel");
        }

       

        /// <summary>
        /// obj is the loaded element, and is checked both as a child of a batch dialog and as the
        /// view itself.
        /// </summary>
        void LoadData(object obj)
        {
            int _width = 0;
            int _marWidth = 12;
            bool buildUi = true;
            var fEle = obj as FrameworkElement;
            if (fEle != null)
            { // 更多 新建单据取消
                var pFrame = fEle.Parent as FrameworkElement;
                if (pFrame != null)
                {
                    var bDialogModel = pFrame.DataContext as BatchInventoryDetailViewModel;
                    if (bDialogModel != null)
                    {
                        // A batch detail dialog whose cashier state is "2" turns off the label
                        // panel and item data loading.
                        if (bDialogModel.CashierModel?.State == "2")
                        {
                            buildUi = false;
                        }
                    }
                }
            }
            if (GlobalClass.HasPreItem && buildUi)
            {
                int _labelColumn = 3;
                int _labelW = 0;
                // A failed TryParse sets the value to 0, which replaces the default of 3 and makes
                // the width 0.
                int.TryParse(GlobalClass.Config.label_column, out _labelColumn);
                int.TryParse(GlobalClass.Config.label_width, out _labelW);
                // For example, label_column "3" and label_width "120" give a width of 360.
                _width = _labelColumn * _labelW;
            }
            else
            {
                // Without the panel, the margin is dropped so no gap is left beside an empty area.
                _marWidth = 0;
            }
            var scan = obj as ItemBusSheetExView;
            if (scan != null)
            {
                var clsAndItem = scan.clsAndItem?.DataContext as ItemClsAndItemViewModel;
                if (clsAndItem != null)
                {
                    // Class and item loading follows the same buildUi decision as the panel width.
                    clsAndItem.IsLoadData = buildUi;
                }
            }
            

            ItemShowModel.Width = _width;
            ItemShowModel.MarWidth = _marWidth;
            OnUIChanged?.Invoke(_width > 0);
        }

        /// <summary>
        /// Unsubscribes each stored token but leaves the dictionary entries in place.
        /// </summary>
        public void UnLoadData()
        {
            // 取消事件注册
            if (eventDic != null)
            {
                foreach (var item in eventDic.Keys)
                {
                    item.Unsubscribe(eventDic[item]);
                }
            }
        }

        /// <summary>
        /// 回车键调用扫码方法
        /// </summary>
        /// <param name="obj"></param>
        void Enter(object obj)
        {
            // Blank or null scans are ignored.
            if (string.IsNullOrWhiteSpace(obj?.ToString()))
            {
                return;
            }

            // A scan has the form code#`way, so "6901#`1" splits into code "6901" and way "1".
            var tempvalue = obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.RemoveEmptyEntries);
            // A scan with no way part is dropped before any request is sent.
            if (tempvalue != null && tempvalue.Length < 2)
            {
                return;
            }
            InputModel model = new InputModel
            {
                token = GlobalClass.User.Token,
                scene = "1",
                code = tempvalue[0].Trim(' '),
                way = tempvalue[1],
            };

            //增加称重商品判断 后面加上重量
            if (!string.IsNullOrEmpty(GlobalClass.Weight))
            {
                // A current scale reading is appended, so code "6901" with weight "0.5" becomes
                // "6901{#}0.5".
                model.code += "{#}" + GlobalClass.Weight;
            }
            Response<InputGoodsDataModel> rs = dataService.Inventory_AddGoods(model);
            if (rs.Code == CodeType.Success)
            {
                // Only operate "1" falls through to the cart refresh below, while "0" and unknown
                // values return first.
                switch (rs.Data.operate)
                {
                    case "0"://登录后单据
                        {

                            //判断是否称重商品
                            if (rs.Data?.assist == "0.7")
                            {
                                // A weighed item is refused when the scale reads zero or less and
                                // either the stable flag or continuous weighing is on.
                                if (GlobalClass.WeightStableFlag && !string.IsNullOrEmpty(GlobalClass.Weight) && decimal.Parse(GlobalClass.Weight) <= 0)
                                {
                                    dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=称重异常&message=请添加商品到称台！&text=我知道了"), null);
                                    return;
                                }
                                else if (GlobalClass.Setting?.Weigh?.is_continuous_weighing == "1" && !string.IsNullOrEmpty(GlobalClass.Weight) && decimal.Parse(GlobalClass.Weight) <= 0)
                                {
                                    dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=称重异常&message=请添加商品到称台！&text=我知道了"), null);
                                    return;
                                }
                                // The method name and the raw scan are kept in GlobalClass before
                                // loading is shown, and this method does not add the item itself.
                                GlobalClass.PageMethod_Weight = "SelectItem";
                                GlobalClass.PageObject_Weight = obj;
                                eventAggregator.GetEvent<ShowLoadingEvent>().Publish(new ShowLoadingEventArgs
                                {
                                    Operate = "1"
                                });

                                return;
                            }
                            else if (rs.Data?.assist == "0.8")
                            {
                                // Forwards the response key, with the current weight appended when
                                // there is one, for other handlers.
                                var keytxt = rs.Data?.key;
                                if (!string.IsNullOrEmpty(GlobalClass.Weight))
                                {
                                    keytxt += "{#}" + GlobalClass.Weight;
                                }
                                this.eventAggregator.GetEvent<ItamOtherEvent>().Publish(keytxt);
                                return;
                            }
                            else if (rs.Data?.assist== "0.9")
                            {
                                // The query dialog gets the code that may carry the weight suffix,
                                // and only an OK result publishes the chosen item.
                                dialogService.ShowDialog(nameof(QueryItemView), new DialogParameters($"key={model.code}&scene={model.scene}"), (dr) =>
                                {
                                    if (dr.Result == ButtonResult.OK)
                                    {
                                        var json = dr.Parameters.GetValue<string>("result");
                                        // The result JSON is passed through the helper with false
                                        // before deserializing.
                                        json = CommHelper.ReplaceOrRestoreExceptionString(json, false);
                                        var tempItem = JsonConvert.DeserializeObject<InputGoodsDataModel>(json);
                                        eventAggregator.GetEvent<ShowItemModifyPageEvent>().Publish(tempItem);
                                    }
                                });
                                return;
                            }
                            // Any other assist value goes straight to the item modify page with
                            // the returned data.
                            eventAggregator.GetEvent<ShowItemModifyPageEvent>().Publish(rs.Data);
                            
                        }
                        return;
                    //登录缓存
                    case "1":
                        {
                            
                        }
                        break;
                    default:
                        return;
                }
                // Reached only for operate "1".
                eventAggregator.GetEvent<RefreshBusSheetCartEvent>().Publish(null);
            }
            else if (rs.Code == CodeType.PopOrtherCashier)
            {

                // The dialog text joins the cancel and OK captions with "#".
                dialogService.ShowDialog("TipsDialog",
                        new DialogParameters(
                        $"icontype=warn&title={rs.Data?.Title}&message={rs.Data?.Message}&text="
                        + $"{rs.Data?.Cancel_Text}" + "#" + $"{rs.Data?.Ok}"),
                        (dr) =>
                        {
                            // On Yes, the item is sent again as operate "1", but only while the
                            // inventory business page is current.
                            if (dr.Result == ButtonResult.Yes)
                            {
                                OperateModel operateModel = new OperateModel();
                                operateModel.token = GlobalClass.User.Token;
                                operateModel.operate = "1";
                                operateModel.code = model.code;

                                if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
                                {//销售单
                                    dataService.Inventory_GoodsOperate(operateModel);
                                    eventAggregator.GetEvent<RefreshBusSheetCartEvent>().Publish(null);
                                }
                            }
                        });
            }
            else if (rs.Code == CodeType.SecondAuthorizeError)
            {
                if (rs.Data != null)
                {
                    var authName = rs.Data?.auth_name;
                    var authType = rs.Data?.auth_type;
                    var authValue = "";
                    // The authorization dialog opens with an empty value, and rs.Data must be
                    // present for it to open.
                    dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={authType}&value={authValue}&name={authName}"), (drs) =>
                    {
                        if (drs.Result == ButtonResult.Yes)
                        {
                            // After authorization, the whole scan is run again from the start, so
                            // the weight is read afresh.
                            Enter(obj);
                        }
                    });
                }
            }
            else if(rs.Code==CodeType.WeightSaleFail)
            {
                // A failed weighed sale uses the non-modal Show, unlike the other tips here.
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=fail&title={rs.Data?.title}&message={rs.Data?.message}&text={rs.Data?.ok}&EnterKeyText=Esc"), null);
            }
            else
            {
                // Removes "{!}" markers from the server message, then shows it and refreshes the
                // cart.
                rs.Message = rs.Message.Replace("{!}", "");
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title=&EnterKeyText=Esc&message={rs.Message}&text=我知道了"), null);
                eventAggregator.GetEvent<RefreshBusSheetCartEvent>().Publish(null);
            }
        }
    }
}
