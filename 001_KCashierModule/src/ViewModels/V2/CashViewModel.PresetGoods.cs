/*
 * Runs the preset-goods panel of the cashier screen: it loads tabs, sub-tabs and paged preset, AI
 * or hot-sale goods into DataModel, and adds a clicked item to the order. A click goes through
 * SelectPreGoodsItemMethod, which calls OrderBuyInput and then branches on the returned Assist
 * code into weighing, round-up, packing-box or price/quantity dialogs before refreshing the cart
 * and giving voice feedback. Keyboard search mode is opened by ShowPreGoodsKeybard, which clears
 * the tab selection and runs ExecutePreGoodsKeyboardQuery, and closed by ExitPreQueryMethod, which
 * restores the tabs from their saved indices. The page handlers change DataModel page counters
 * first and then re-query, so those counters are shared state between navigation and loading.
 * Collection updates run through CurrentView.Dispatcher.Invoke.
 */
using J.Core.Events;
using J.Core.Ioc;
using J.Core.Mvvm;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Views.V2;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Data;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using K.Service.Dtos.Ai;
using Mapster;
using MapsterMapper;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using Timer = System.Timers.Timer;

namespace K.CashierModule.ViewModels.V2
{
    public partial class CashViewModel : BaseViewModel, INavigationAware
    {
        #region 预设商品

        //选择预设商品
        private void SelectPreGoodsItemMethod(Item _item)
        {
            #region 退出PreQuery
            // Leaving the label query edit mode also empties txtQuery, so an old label filter does
            // not stay in the box once a preset item is chosen.
            if (DataModel.IsQueryEditMode)
            {
                DataModel.IsQueryEditMode = false;
                //清除标签输入框的条件
                CurrentView.txtQuery.Text = "";
            }
            #endregion

            #region 选择item之后，将选中的item置为null
            // Both the preset and the AI selections are cleared, whichever list the click came
            // from, so neither list is left with a highlighted item after a click.
            DataModel.CurrentPreGoodsItem = null;
            DataModel.CurrentPreGoodsAIItem = null;
            #endregion

            #region 如果显示Key关键字查询框
            // An item with a blank Key acts as a toggle instead of a product: it opens the
            // keyboard search panel when that panel is hidden, and closes it when shown. Either
            // way no order request is sent.
            if (_item != null && string.IsNullOrWhiteSpace(_item.Key))
            {
                if (!DataModel.ShowKeyQuery)
                {
                    ShowPreGoodsKeybard();
                    return;
                }
                else
                {
                    ExitPreQueryMethod();
                    return;
                }
            }
            #endregion

            //出等级菜
            string itemcode = _item?.Key;
            // An item flagged "1" opens the level-goods dialog on the first pass. HasLevelgood
            // marks that a level choice was just made; if it is already true, it is reset and the
            // item's own code is used.
            if (_item.Is_Grade_Pop == "1")
            {
                if (!DataModel.HasLevelgood)
                {
                    // drresult is set only inside the dialog callback and is read right after
                    // ShowDialog returns. A No result ends the add. Yes swaps itemcode for the
                    // chosen level good. Any other result carries on with the original code.
                    ButtonResult drresult = ButtonResult.None;
                    dialogService.ShowDialog(typeof(Views.Dialogs.LevelGoddsAddView).Name, new DialogParameters("code=" + itemcode), (dr) =>
                    {
                        drresult = dr.Result;
                        //添加等级商品
                        if (dr.Result == ButtonResult.Yes)
                        {
                            // From here on itemcode holds the level good returned by the dialog,
                            // and that value (not _item.Key) goes into the order request and into
                            // every dialog below.
                            itemcode = dr.Parameters.GetValue<string>("levelgood");
                            DataModel.HasLevelgood = true;
                            logger.Info("选择等级商品：" + itemcode);
                        }
                    });
                    //关闭等级菜，则重新设置文本框焦点
                    if (drresult == ButtonResult.No)
                    {
                        SetTextFocus();
                        return;
                    }
                }
                else
                {
                    // HasLevelgood was already set, so it is cleared and the add goes ahead with
                    // the item's own key and no dialog.
                    DataModel.HasLevelgood = false;
                }
            }

            //添加商品 
            InputModel dto = new InputModel();
            // The scene and way values are fixed for this path. code starts as the plain item code
            // and gets a weight suffix below when the scale reports a value.
            dto.token = GlobalClass.User.Token;
            dto.scene = "1";
            dto.code = itemcode;
            dto.way = "2";
            logger.Info("当前预设商品称重量" + GlobalClass.Weight);
            if (!string.IsNullOrEmpty(GlobalClass.Weight))
            {
                // A weight stored on the item wins over the live scale reading. Example: itemcode
                // "A01", CurWeight empty, GlobalClass.Weight "0.52" gives code "A01{#}0.52"; with
                // CurWeight "0.40" it gives "A01{#}0.40".
                dto.code = string.IsNullOrEmpty(_item?.CurWeight) ? itemcode + "{#}" + GlobalClass.Weight : itemcode + "{#}" + _item?.CurWeight;
                // The stored weight is used once, so the next click on the same item reads the
                // scale again.
                _item.CurWeight = null;
            }
            var result = dataService.OrderBuyInput(dto);
            // The level flag is reset after the request whatever the outcome. It is therefore only
            // true between the level dialog and this order call.
            DataModel.HasLevelgood = false;
            //添加商品成功
            if (result.Code == CodeType.Success)
            {
                // aivoice can be replaced inside the packing-box callback by the box response's
                // voice text. The value left in it at the end is what gets spoken for AI items.
                var aivoice = result.Data?.ai_voice;
                // The Assist code chooses the follow-up. "0.8" goes to ItemOther with the sent
                // code, "0.7" to weighing, "0.6" to round-up, "0.10" to packing box, and
                // "0.5"/"0.51" to product entry. Any other value goes straight to the cart
                // refresh.
                if (result.Data?.Assist == "0.8")
                {
                    ItemOther(dto.code);
                    SetTextFocus();
                    return;
                }
                else if (result.Data?.Assist == "0.7")//已弹出称重商品
                {
                    //称已打开情况下点击称重商品，并且重量是0
                    if (GlobalClass.WeightStableFlag && !string.IsNullOrEmpty(GlobalClass.Weight) && Decimal.Parse(GlobalClass.Weight) <= 0)
                    {
                        // With a stable scale reading of zero or less, the weighing flow is not
                        // started and a weighing-anomaly tip is shown instead. The method returns
                        // without resetting focus.
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_weighing_anomaly}&message={Lang.tip_add_items_to_the_scale}&text={Lang.bt_understand}"));
                        return;
                    }
                    else if (GlobalClass.Setting?.Weigh?.is_continuous_weighing == "1" && !string.IsNullOrEmpty(GlobalClass.Weight) && Decimal.Parse(GlobalClass.Weight) <= 0)
                    {
                        //连续称重情况下点击称重商品，并且重量是0
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_weighing_anomaly}&message={Lang.tip_add_items_to_the_scale}&text={Lang.bt_understand}"));
                        // The same zero-weight check applies when the continuous-weighing setting
                        // is "1", even when the stable flag is not set.
                        return;
                    }

                    // The handler name "SelectItem" and the item are stored in GlobalClass before
                    // the loading event is published. The item's CurWeight is cleared first, so
                    // the weight used later is a fresh one.
                    GlobalClass.PageMethod_Weight = "SelectItem";
                    _item.CurWeight = null;
                    GlobalClass.PageObject_Weight = _item;
                    NoPriceParamsModel NoP = new NoPriceParamsModel()
                    {
                        Code = itemcode,
                        Item = _item,
                    };
                    // Operate "1" together with the code and item is handed to ShowLoadingEvent
                    // subscribers. The add finishes there, not in this method, so the cart refresh
                    // below is skipped.
                    eventAggregator.GetEvent<ShowLoadingEvent>().Publish(new ShowLoadingEventArgs
                    {
                        Operate = "1",//选择goods商品
                        NoPriceParamsModel = NoP,
                    });
                    return;
                }
                else if (result.Data?.Assist == "0.6")//取整
                {
                    // The round-up dialog is given the key returned by the server, not the item
                    // code sent.
                    ShowRoundUp(result.Data?.key);
                    return;
                }
                //选择包装盒
                else if (result.Data?.Assist == "0.10")
                {
                    // The packing-box dialog result is handled in the callback. A cancel, a
                    // round-up or a wait for the weight stops here; otherwise control falls
                    // through to the shared cart refresh below.
                    bool boxReturn = false;
                    // The packing-box dialog gets the item code (or the chosen level good). It
                    // returns a box number in its "boxno" parameter when confirmed with Yes.
                    dialogService.ShowDialog(
                  typeof(Views.Dialogs.PackingBoxView).Name,
                  new DialogParameters($"code=" + itemcode),
                  new Action<IDialogResult>((dr) =>
                  {
                      // Only a Yes result adds anything. Any other result sets boxReturn and the
                      // outer method returns without refreshing the cart.
                      if (dr.Result == ButtonResult.Yes)
                      {
                          string boxno = dr.Parameters.GetValue<string>("boxno");
                          //优先称重
                          if (GlobalClass.WeightStableFlag && !string.IsNullOrEmpty(GlobalClass.Weight) && Decimal.Parse(GlobalClass.Weight) > 0)
                          {
                              //添加商品
                              var boxRes = dataService.AddBoxGoods(itemcode, GlobalClass.Weight, boxno);
                              aivoice = boxRes?.Data?.ai_voice;
                              if (boxRes.Code != CodeType.Success)
                              {
                                  // The error text from the box request is shown in PosSaveView
                                  // with saveerror=1.
                                  dialogService.ShowDialog("PosSaveView", new DialogParameters("text=" + Lang.label_tips + "&msg= " + boxRes.Message + "&saveerror=1"));
                                  return;
                              }
                              if (boxRes.Code == CodeType.Success)
                              {
                                  // A box response with assist "0.6" and operate "0" stores the
                                  // box weight in GlobalClass and opens round-up with the original
                                  // order response's key. The outer method then returns.
                                  if (boxRes.Data?.assist == "0.6")
                                  {
                                      if (boxRes.Data?.operate == "0")
                                      {
                                          GlobalClass.BoxWeight = boxRes.Data?.box_weight;
                                          ShowRoundUp(result.Data?.key);
                                          boxReturn = true;
                                          return;
                                      }
                                  }
                              }
                          }
                          else
                          {
                              // With no usable weight, the AI codes and the box number go onto the
                              // item and the handler name becomes "SelectItemBox". This lets the
                              // weighing flow tell a boxed item apart from a plain weighed one.
                              _item.Result_AiNo = result.Data?.ai_code;
                              _item.Result_AiNoNew = result.Data?.ai_code_new;
                              _item.Result_BoxNo = boxno;
                              GlobalClass.PageMethod_Weight = "SelectItemBox";
                              _item.CurWeight = null;
                              GlobalClass.PageObject_Weight = _item;
                              NoPriceParamsModel NoP = new NoPriceParamsModel()
                              {
                                  Code = itemcode,
                                  Item = _item,
                              };
                              eventAggregator.GetEvent<ShowLoadingEvent>().Publish(new ShowLoadingEventArgs
                              {
                                  Operate = "1",//选择goods商品
                                  NoPriceParamsModel = NoP,
                              });
                              boxReturn = true;
                              return;
                          }
                      }
                      else
                      {
                          boxReturn = true;
                      }

                  }));
                    // boxReturn stays false only after a weighed box add that needed no round-up.
                    // That case falls through to the shared cart refresh and voice feedback.
                    if (boxReturn)
                    {
                        return;
                    }
                }
                //变价变数
                else if (result.Data?.Assist == "0.5" || result.Data?.Assist == "0.51")
                {
                    // "0.51" differs from "0.5" only by passing isWeight=True to the product entry
                    // view. The bool is written into the parameter string as "True" or "False".
                    bool isWeight = false;
                    if (result.Data?.Assist == "0.51")
                    {
                        isWeight = true;
                    }
                    bool isReturn = false;
                    //对象序列化
                    string param3 = JsonConvert.SerializeObject(result?.Data?.Item);
                    param3 = CommHelper.ReplaceOrRestoreExceptionString(param3, true);
                    string ViewName = "ProductEntryView";
                    dialogService.ShowDialog("CommonBaseDialog", new DialogParameters($"target={ViewName}&title={Lang.label_product_entry}&row={result?.Data?.Item?.Row}&type=q&param2={param3}&isWeight={isWeight}"),
                       (dr) =>
                       {
                           // Any close other than Yes sets isReturn. The text box then gets focus
                           // back and the cart is not refreshed.
                           if (dr.Result != ButtonResult.Yes)
                               isReturn = true;
                       });
                    if (isReturn)
                    {
                        SetTextFocus();
                        return;
                    }
                }
                // IsClickPreItem is true only while RefreshCart and ClearText run, and is reset
                // right after.
                IsClickPreItem = true;
                RefreshCart(null);
                ClearText();
                IsClickPreItem = false;
                // The AI codes from the order response are reported back to the AI service on
                // every successful add that reaches this point, including non-AI items.
                _aiService.SetFeedBack(new SetFeedBackDto() { AICode = result.Data?.ai_code, AICodeNew = result.Data?.ai_code_new });
                //AI商品语音播报
                if ((_item?.IsAI ?? false) && !string.IsNullOrEmpty(aivoice))
                    speech.SpeechTxt(aivoice);
                else
                    speech.SpeechSuccess();
            }
            else
            {
                //下单失败弹框
                if (result.Message.Contains("{!}"))
                {
                    string message_pop = result.Message.Replace("{!}", "");
                    dialogService.Show("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_add_to_cart}&message={message_pop}&EnterKeyText=Esc&text={Lang.bt_understand}"));
                }
                else if (result.Code == CodeType.SaleFail)
                    dialogService.Show("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_sales_fail}&message={result.Message}&text={Lang.bt_understand}&EnterKeyText=Esc"));
                else if (result.Code == CodeType.BuyGoodsMsg)
                    dialogService.Show("TipsDialog", new DialogParameters($"icontype=fail&title={result?.Data?.title}&message={result?.Data?.message}&text={result?.Data?.ok}&EnterKeyText=Esc"));
                else
                    dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&title=&message={result.Message}&text={Lang.bt_understand}"));
                // The speech helper is taken from the container when the field is still null,
                // before the error sound plays.
                if (speech == null)
                    speech = containerExtension.Resolve<Speech>();
                speech.SpeechSound();
            }
            // Every path that reaches this line returns focus to the input box, whether the add
            // worked or failed.
            SetTextFocus();
            return;
        }

        //刷新标签列表数据
        private void RefreshTabListData()
        {
            // The request is made on the calling thread. Only the collection rebuild is sent to
            // the view's dispatcher, at DataBind priority.
            var result = dataService.GetTabsInfoList();
            if (result?.Code == CodeType.Success)
            {
                CurrentView.Dispatcher.Invoke(() =>
                {
                    DataModel.TabList?.Clear();
                    foreach (var tab in result?.Data?.Tabs)
                    {
                        DataModel.TabList.Add(new TabDataModel()
                        {
                            TabNo = tab?.tab_no,
                            TabName = tab.tab_name,
                        });
                    }
                    // One page of the all-tabs list holds label_column × 4 − 1 tabs. Example:
                    // label_column "3" gives 11 per page, and 25 tabs give (25 + 10) / 11 = 3
                    // pages by integer ceiling division.
                    DataModel.PageSize_AllTabList = (Convert.ToInt32(GlobalClass.Config.label_column) * 4) - 1;//每页数量
                    DataModel.CurrentPage_AllTabList = 1;
                    DataModel.TotalPage_AllTabList = (DataModel.TabList.Count + DataModel.PageSize_AllTabList - 1) / DataModel.PageSize_AllTabList;
                    DataModel.PaginationTabList = new ObservableCollection<TabDataModel>(DataModel.TabList?.Skip((DataModel.CurrentPage_AllTabList - 1) * DataModel.PageSize_AllTabList).Take(DataModel.PageSize_AllTabList));
                    // Background colors are given only to the tabs on the visible page, and the
                    // current tab resets to the first tab overall.
                    AssignBackgroundColors(DataModel.PaginationTabList);
                    DataModel.CurrentTabIndex = 0;//初始索引
                    DataModel.CurrentTabItem = DataModel.TabList?.FirstOrDefault();
                }, DispatcherPriority.DataBind);
            }
            // Dispatcher.Invoke is synchronous, so this count sees the rebuilt TabList. It also
            // runs when the request fails, using whatever TabList already held.
            DataModel.IsShowTabAll = DataModel.TabList?.Count > DataModel.TabItemCount ? true : false;
        }

        //刷新第二列表数据
        private void RefreshEndTabListData(string tab_no)
        {
            // No request is made without a tab number, or while the second tab row is hidden.
            if (string.IsNullOrWhiteSpace(tab_no) || !DataModel.ShowEndTabList)
                return;

            var result1 = dataService.GetEndTabsInfoList(tab_no);
            if (result1?.Code == CodeType.Success)
            {
                CurrentView.Dispatcher.Invoke(() =>
                {
                    DataModel.AllEndTabList?.Clear();
                    foreach (var tab in result1?.Data?.Tabs)
                    {
                        var mode = new TabDataModel()
                        {
                            TabNo = tab?.tab_no,
                            TabName = tab.tab_name,
                        };
                        DataModel.AllEndTabList.Add(mode);
                    }

                    // One sub-tab page is two rows of EndListItemColumns. Example: 4 columns gives
                    // 8 per page, and 17 sub-tabs give (17 + 7) / 8 = 3 pages.
                    DataModel.PageSize_End = DataModel.EndListItemColumns * 2;
                    DataModel.CurrentPage_End = 1;
                    DataModel.TotalPage_End = (DataModel.AllEndTabList.Count + DataModel.PageSize_End - 1) / DataModel.PageSize_End;
                    DataModel.EndTabList = new ObservableCollection<TabDataModel>(DataModel.AllEndTabList?.Skip((DataModel.CurrentPage_End - 1) * DataModel.PageSize_End).Take(DataModel.PageSize_End));
                    DataModel.CurrentEndTabIndex = 0;//初始索引
                    DataModel.CurrentEndTabItem = DataModel.EndTabList?.FirstOrDefault();
                });
            }
        }

        //刷新预设商品数据
        private void RefreshCurrentTabGoodsData(string tab_no, string tab_end)
        {
            // A blank tab number, such as the null that keyboard mode leaves in CurrentTabItem,
            // stops the reload before any list is touched.
            if (string.IsNullOrWhiteSpace(tab_no))
            {
                return;
            }

            // The tab number "pos_ai" switches the panel to the AI list. The same value picks the
            // target collection both when clearing and when filling.
            UpdatePreGoodsStyle(tab_no == "pos_ai");

            // The page comes from CurrentPage_PreGoods, which the previous/next handler changes
            // before calling here. The is_ai and show_mode fields are sent as null on this path.
            QueryPreItemModel dto = new QueryPreItemModel();
            dto.token = GlobalClass.User.Token;
            dto.tab = tab_no;
            dto.tab_end = tab_end;
            dto.page = DataModel.CurrentPage_PreGoods;
            dto.is_ai = null;
            dto.show_mode = null;
            CurrentView.Dispatcher.Invoke(() =>
            {
                // For the AI tab only the AI list is cleared, and this return leaves just the
                // lambda. The request below still runs.
                if (tab_no == "pos_ai")
                {
                    DataModel.PreGoodsAIList.Clear();
                    return;
                }
                DataModel.PreGoodsList.Clear();
                // Without images, an empty Item that only carries the row height is put at the
                // head of the list. The success path here does not clear the list again, so that
                // filler stays first.
                if (!DataModel.ShowPreImg)
                {
                    DataModel.PreGoodsList.Add(new Item { ItemHeight = DataModel.PreGoodsItemHeight });
                }
            });
            var result = dataService.GetTabItems(dto);
            if (result?.Code == CodeType.Success)
            {
                CurrentView.Dispatcher.Invoke(() =>
                {
                    if (result?.Data?.List != null)
                    {
                        foreach (var item in result?.Data?.List)
                        {
                            // Mapster copies the matching fields. Key and Is_Grade_Pop are set by
                            // hand because the source fields are named key and is_grade_pop.
                            var target = TypeAdapter.Adapt<Item>(item);
                            target.ItemHeight = DataModel.PreGoodsItemHeight;

                            //预设商品展示的的字段映射修改
                            target.Key = item.key;
                            target.Is_Grade_Pop = item.is_grade_pop;

                            // A local image path is preferred over the remote one.
                            if (!string.IsNullOrWhiteSpace(item?.local_image))
                            {
                                target.PreImage = item.local_image;
                            }
                            else
                            {
                                //XP系统去掉remote_image
                                if (WindowsHelper.IsWindowsXP())
                                {
                                    if (Regex.IsMatch(item?.remote_image?.ToLower() ?? "", @"^https?:\/\/"))
                                    {
                                        target.PreImage = null;
                                        goto EndCode;
                                    }
                                }
                                target.PreImage = item.remote_image;
                            }
                        EndCode:
                            if (tab_no == "pos_ai")
                            {
                                DataModel.PreGoodsAIList.Add(target);
                                continue;
                            }
                            DataModel.PreGoodsList.Add(target);
                        }
                    }
                    // Paging comes from the server's Page_Total and Page, which overwrite the
                    // requested page. The previous/next buttons and their icons are set from these
                    // values. Example: page 1 of 3 disables previous and enables next.
                    DataModel.TotalPage_PreGoods = Convert.ToInt32(result.Data.Page_Total);
                    DataModel.CurrentPage_PreGoods = Convert.ToInt32(result.Data.Page);
                    DataModel.ShowPage_Keyboard = false;
                    DataModel.ShowPage = DataModel.TotalPage_PreGoods > 1 ? true : false;
                    DataModel.IsPreUpBtnEnabled = DataModel.CurrentPage_PreGoods > 1 ? true : false;
                    DataModel.IsPreDownBtnEnabled = DataModel.CurrentPage_PreGoods < DataModel.TotalPage_PreGoods ? true : false;
                    DataModel.PreLeftBtnImg = DataModel.IsPreUpBtnEnabled ? Application.Current.Resources["LeftFullIcon"].ToString() : Application.Current.Resources["LeftIcon"].ToString();
                    DataModel.PreRightBtnImg = DataModel.IsPreDownBtnEnabled ? Application.Current.Resources["RightIcon"].ToString() : Application.Current.Resources["RightNullIcon"].ToString();

                    #region 切换前把选择的商品置为null
                    DataModel.CurrentPreGoodsItem = null;
                    DataModel.CurrentPreGoodsAIItem = null;
                    #endregion

                    // The error message is cleared after every successful load, so an earlier
                    // failed search text does not stay on screen.
                    DataModel.KeyQueryErrorMsg = null; //一定要保持清除操作
                });
            }
            else
            {
                // On failure the server message is shown only in keyboard mode, and paging is
                // hidden. The list keeps whatever was cleared or added above.
                if (DataModel.ShowKeyQuery)
                    DataModel.KeyQueryErrorMsg = result?.Message;
                DataModel.ShowPage = false;
                DataModel.ShowPage_Keyboard = false;
            }
            // Item heights are recalculated whether the load worked or not.
            CalculatePreGoodsItemHeight();
        }

        //刷新预设商品数据
        public void RefreshCurrentTabGoodsData_Query(
            bool _ishotList = false,
            bool _isai = false,
            string _key = "",
            bool _queryStr = true,
            decimal qty = 0)
        {
            // A hot-list request while the AI service is open sends no query. It only recalculates
            // item heights and leaves the current lists as they are.
            if (_ishotList && _aiService.IsOpenAi())
            {
                CalculatePreGoodsItemHeight();
                return;
            }

            UpdatePreGoodsStyle(_isai);

            //当键盘搜索为一个字符时，不再进行搜索查询
            if (DataModel.ShowKeyQuery && !string.IsNullOrEmpty(DataModel.KeyQueryStr) && DataModel.KeyQueryStr.Length == 1)
            {
                if (_isai)
                {
                    DataModel.PreGoodsAIList?.Clear();
                }
                else
                {
                    DataModel.PreGoodsList?.Clear();
                    if (!DataModel.ShowPreImg)
                    {
                        DataModel.PreGoodsList?.Add(new Item
                        {
                            ItemHeight = DataModel.PreGoodsItemHeight
                        });
                    }
                }
                DataModel.ShowPage = false;
                DataModel.ShowPage_Keyboard = false;
                DataModel.KeyQueryErrorMsg = "";
                return;
            }

            QueryPreItemModel dto = new QueryPreItemModel();
            dto.token = GlobalClass.User.Token;
            dto.is_ai = _isai ? "1" : "0";
            // & binds tighter than ?:, so mode is "1" only when keyboard mode is shown and this is
            // a hot-list call. Otherwise the screen's CurrentMode is sent.
            dto.mode = DataModel.ShowKeyQuery & _ishotList ? "1" : DataModel.CurrentMode;//1-热销商品 ；0-关键字查询
            dto.key = DataModel.ShowKeyQuery ? DataModel.KeyQueryStr : "";
            // Passing _queryStr false sends an empty key even in keyboard mode.
            if (!_queryStr)
            { dto.key = ""; }

            // An AI call with its own key overrides the keyboard text and forces keyword mode "0".
            if (_isai && !string.IsNullOrEmpty(_key))
            {
                dto.key = _key;
                dto.mode = "0";
            }
            // Keyboard mode pages with its own counter, so paging through search results does not
            // change the tab's page.
            dto.page = DataModel.ShowKeyQuery ? DataModel.CurrentPage_PreGoods_Keyboard : DataModel.CurrentPage_PreGoods;
            dto.show_mode = DataModel.ShowKeyQuery ? "1" : "0";
            dto.qty = qty;
            // This first clear happens on the calling thread, before the request. The list is
            // cleared again on the dispatcher when results arrive.
            if (_isai)
            {
                DataModel.PreGoodsAIList?.Clear();
            }
            else
            {
                DataModel.PreGoodsList?.Clear();
            }
            //只有热销不查询key的时候使用
            Response<QueryPresetItemResultModel> result;
            // A hot-list call uses GetHotList and any other call uses GetPresetList. Both get the
            // same dto.
            if (_ishotList)
                result = dataService.GetHotList(dto);
            else
                result = dataService.GetPresetList(dto);

            CurrentView.Dispatcher.Invoke(() =>
            {
                if (result?.Code == CodeType.Success)
                {
                    if (_isai)
                        DataModel.PreGoodsAIList.Clear();
                    else
                    {
                        DataModel.PreGoodsList.Clear();
                    }

                    if (result?.Data?.List != null)
                    {
                        // IDs are the 1-based position on the page with a list suffix, for example
                        // "1_AI", "2_AI" or "1_Preset". They are unique only within one loaded
                        // page.
                        int id = 1;
                        foreach (var item in result?.Data?.List)
                        {
                            var target = TypeAdapter.Adapt<Item>(item);
                            target.ItemHeight = DataModel.PreGoodsItemHeight;

                            //预设商品展示的的字段映射修改
                            target.Key = item.key;
                            target.Is_Grade_Pop = item.is_grade_pop;

                            if (!string.IsNullOrWhiteSpace(item?.local_image))
                            {
                                target.PreImage = item.local_image;
                            }
                            else
                            {
                                //XP系统去掉remote_image
                                if (WindowsHelper.IsWindowsXP())
                                {
                                    if (Regex.IsMatch(item?.remote_image?.ToLower() ?? "", @"^https?:\/\/")) {
                                        target.PreImage = null;
                                        goto EndCode;
                                    }
                                        
                                }
                                target.PreImage = item.remote_image;
                            }
                        EndCode:
                            if (_isai)
                            {
                                target.ID = id + "_AI";
                                DataModel.PreGoodsAIList.Add(target);
                            }
                            else
                            {
                                target.ID = id + "_Preset";
                                DataModel.PreGoodsList.Add(target);
                            }
                            id++;
                        }
                    }
                    // Unlike the tab loader, the keyboard flag is cleared here only after the page
                    // state is set. Item heights are not recalculated on this path except in the
                    // early AI hot-list return.
                    DataModel.TotalPage_PreGoods = Convert.ToInt32(result.Data.Page_Total);
                    DataModel.CurrentPage_PreGoods = Convert.ToInt32(result.Data.Page);
                    DataModel.ShowPage = DataModel.TotalPage_PreGoods > 1 ? true : false;
                    DataModel.IsPreUpBtnEnabled = DataModel.CurrentPage_PreGoods > 1 ? true : false;
                    DataModel.IsPreDownBtnEnabled = DataModel.CurrentPage_PreGoods < DataModel.TotalPage_PreGoods ? true : false;
                    DataModel.PreLeftBtnImg = DataModel.IsPreUpBtnEnabled ? Application.Current.Resources["LeftFullIcon"].ToString() : Application.Current.Resources["LeftIcon"].ToString();
                    DataModel.PreRightBtnImg = DataModel.IsPreDownBtnEnabled ? Application.Current.Resources["RightIcon"].ToString() : Application.Current.Resources["RightNullIcon"].ToString();

                    #region 切换前把选择的商品置为null
                    DataModel.CurrentPreGoodsItem = null;
                    DataModel.CurrentPreGoodsAIItem = null;
                    #endregion

                    DataModel.KeyQueryErrorMsg = null;//一定要保持清除操作
                    DataModel.ShowPage_Keyboard = false;
                }
                else
                {
                    // On failure the lists stay as cleared before the request, and the server
                    // message is shown only in keyboard mode.
                    if (DataModel.ShowKeyQuery)
                        DataModel.KeyQueryErrorMsg = result?.Message;
                    DataModel.ShowPage = false;
                    DataModel.ShowPage_Keyboard = false;
                }
            });
        }

        //执行查询侯销商品（预设商品键盘模式）
        public void ExecutePreGoodsKeyboardQuery()
        {
            // A non-blank search string runs a keyword query with the defaults. A blank one asks
            // for the hot list, which turns into a height recalculation only when the AI service
            // is open.
            if (!string.IsNullOrWhiteSpace(DataModel.KeyQueryStr))
                RefreshCurrentTabGoodsData_Query();
            else
                RefreshCurrentTabGoodsData_Query(true);
        }
        #endregion

        #region 事件相关
        //第二列表分页方法 
        private void EndTabPageUpdatedMethod(FunctionEventArgs<int> obj)
        {
            // obj.Info is the 1-based page number. Example: page 2 with 8 per page skips 8 and
            // takes the next 8, and the first sub-tab on that page becomes current.
            DataModel.EndTabList = new ObservableCollection<TabDataModel>(DataModel.AllEndTabList?.Skip((obj.Info - 1) * DataModel.PageSize_End).Take(DataModel.PageSize_End));
            DataModel.CurrentEndTabItem = DataModel.EndTabList?.FirstOrDefault();
        }

        //切换到上一页或者下一页
        private void PreGoodsListPageUpdatedMethod(string _operate)
        {
            // "P" steps back, "N" steps forward, and any other value reloads the same page. The
            // method does not clamp the page; the range is kept only by the button flags set after
            // each load.
            if (_operate == "P")
            {
                DataModel.CurrentPage_PreGoods -= 1;
            }
            else if (_operate == "N")
            {
                DataModel.CurrentPage_PreGoods += 1;
            }

            RefreshCurrentTabGoodsData(DataModel.CurrentTabItem?.TabNo, DataModel.CurrentEndTabItem?.TabNo);
        }

        //全部标签列表分页方法
        private void AllListPageUpdatedMethod(FunctionEventArgs<int> obj)
        {
            // After the page changes, the highlighted tab is the current tab when that tab is on
            // this page, and null otherwise.
            DataModel.PaginationTabList = new ObservableCollection<TabDataModel>(DataModel.TabList?.Skip((obj.Info - 1) * DataModel.PageSize_AllTabList).Take(DataModel.PageSize_AllTabList));
            AssignBackgroundColors(DataModel.PaginationTabList);
            DataModel.PaginationCurrentItem = DataModel.PaginationTabList.FirstOrDefault(p => p.TabNo == DataModel?.CurrentTabItem?.TabNo);
        }

        //键盘切换到上一页或者下一页
        private void Keyboard_PreGoodsListPageUpdatedMethod(string _operate)
        {
            // Only the keyboard page counter moves here. ExecutePreGoodsKeyboardQuery then reads
            // it and keeps the current search text or hot-list choice.
            if (_operate == "P")
            {
                DataModel.CurrentPage_PreGoods_Keyboard -= 1;
            }
            else if (_operate == "N")
            {
                DataModel.CurrentPage_PreGoods_Keyboard += 1;
            }

            ExecutePreGoodsKeyboardQuery();
        }
        #endregion

        #region 退出预设商品搜索
        public void ExitPreQueryMethod()
        {
            // This is a no-op unless the keyboard search panel is shown, so it can be called from
            // any toggle path.
            if (!DataModel.ShowKeyQuery)
                return;

            HidePreGoodsKeyborder();
            // Keyboard mode set CurrentTabItem to null but left CurrentTabIndex alone, so the tab
            // is restored from that index. The sub-tab is restored only when the sub-tab page has
            // items.
            DataModel.CurrentTabItem = DataModel.TabList[DataModel.CurrentTabIndex];
            if (DataModel.ShowEndTabList)
            {
                if (DataModel.EndTabList?.Count > 0)
                    DataModel.CurrentEndTabItem = DataModel.EndTabList[DataModel.CurrentEndTabIndex];
            }
            // Reloads the restored tab's goods at CurrentPage_PreGoods, which keyboard mode did
            // not change.
            RefreshCurrentTabGoodsData(DataModel.CurrentTabItem?.TabNo, DataModel.CurrentEndTabItem?.TabNo);
        }
        #endregion

        #region 键盘由于被搜索框替换了
        //点击预设商品菜单进行_item.Key判断，展开预设商品键盘
        private void ShowPreGoodsKeybard()
        {
            if (!DataModel.ShowKeyQuery)
            {
                // The right margin of the total area depends on the label column count: 260 for
                // "3" and 110 for "4". Any other value leaves the margin as it was.
                if (GlobalClass.Config.label_column == "3")
                {
                    DataModel.TotalMargin = new Thickness(0, 0, 260, BottomMargin);
                }
                else if (GlobalClass.Config.label_column == "4")
                {
                    DataModel.TotalMargin = new Thickness(0, 0, 110, BottomMargin);
                }
                DataModel.ShowKeyQuery = true;
                // Clearing the tab selection makes tab-based reloads stop at their blank-tab guard
                // while the search panel is open.
                DataModel.CurrentTabItem = null;
                if (DataModel.ShowEndTabList)
                {
                    DataModel.CurrentEndTabItem = null;
                }
                DataModel.KeyQueryStr = string.Empty;
                DataModel.KeyQueryErrorMsg = string.Empty;
                // Each opening starts the search from an empty string, with no error and on page
                // 1.
                DataModel.CurrentPage_PreGoods_Keyboard = 1;
                // Unless cart_font_size is "0", the cart total fonts switch to 28 and 32, and the
                // pay total to 62 for English or 72 otherwise.
                if (GlobalClass.Config.cart_font_size != "0")
                {
                    DataModel.GoodsList_SmallTotal_FontSize28 = 28;
                    DataModel.GoodsList_SmallTotal_FontSize32 = 32;
                    DataModel.PayTotalSize = (GlobalClass.Lang == Langs.en ? 62 : 72);
                }

                // KeyQueryStr was just emptied, so this first query always asks for the hot list.
                ExecutePreGoodsKeyboardQuery();
            }
            // Focus returns to the text box even when the panel was already open and nothing else
            // changed.
            SetTextFocus();
        }
        #endregion
    }
}
