/*
 * Handles goods entry at the checkout: typed or scanned codes, re-weighing the current goods and
 * the order remark. InputMethod splits the raw input into code, way and an optional analyze flag,
 * and appends the scale weight after "{#}". It sends the result to dataService.OrderInput, and
 * GetOrderInputResult branches first on the response Code, then on Data.Operate and Data.Assist.
 * Those branches open dialogs, start payment, refresh the cart or play sounds. The authorization
 * and practice-prompt branches send a request again and pass the new response back into
 * GetOrderInputResult. The methods share GlobalClass.Weight, WeightStableFlag, the
 * PageMethod_Weight/PageObject_Weight pair and IsScanInput.
 */
using J.Core.Events;
using K.CashierModule.Views.Dialogs.OrderRemark;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.CashierModule.Models;
using K.CashierModule.Views.Dialogs;
using K.CashierModule.Views.Dialogs.Take;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Service;
using K.Service.Dtos;
using K.Service.Dtos.Ai;
using K.Model.Data;
using K.Model.Requests;
using K.Model.Responses;
using Mapster;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DataColumn = System.Data.DataColumn;
using System.Windows.Controls;
using K.Core.Tools;
using K.Core.Definition;
using System.Threading.Tasks;
using K.Core.Extensions;

namespace K.CashierModule.ViewModels.V2
{
    public partial class CashViewModel : BaseViewModel, INavigationAware
    {
        #region
        //写逻辑方法

        private void ReWeightMethod()
        {
            // The More view is closed before the hotkey permission check, so it closes even when
            // re-weighing is refused.
            logger.Info("开始重新称重");
            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_ReWeight))
            {
                return;
            }
            // With no current goods, key, sourceCode and para stay empty and an empty code is
            // still sent to OrderReWeight.
            var currentItem = DataModel.CurrentGoods;
            var para = "";
            string key = "";
            string sourceCode = "";
            if (currentItem != null)
            {
                key = currentItem.Key;
                sourceCode = currentItem.Code;
                // Example: key "A12" with weight "0.350" gives "A12{#}0.350", the same
                // key{#}weight form InputMethod sends.
                para = key + "{#}" + GlobalClass.Weight;
            }

            InputModel inputModel = new();
            inputModel.token = GlobalClass.User.Token;
            inputModel.code = para;
            logger.Info("重新称重商品[" + sourceCode + "]信息：" + para);
            var response = dataService.OrderReWeight(inputModel);
            if (response.Code == CodeType.Success)
            {
                // The cart is refreshed before branching on Assist; the 0.8 and 0.6 branches
                // return here and skip the success sound and the second refresh.
                RefreshCart(null);
                string aivoice = response.Data?.ai_voice;
                if (response.Data?.Assist == "0.8")
                {
                    ItemOther(currentItem.Key + "{#}" + GlobalClass.Weight);
                    return;
                }
                else if (response.Data?.Assist == "0.6")
                {
                    ShowRoundUp(response.Data?.key);
                    return;
                }
                else if (response.Data?.Assist == "0.10")
                {
                    //先打开严格称重弹窗
                    DialogParameters param = new DialogParameters("code=" + key);
                    // The packing box dialog receives the goods key as code and, on Yes, hands
                    // back the chosen box number.
                    dialogService.ShowDialog(typeof(PackingBoxView).Name, param, dr =>
                    {
                        if (dr.Result == ButtonResult.Yes)
                        {
                            string boxno = dr.Parameters.GetValue<string>("boxno");
                            // The box is filled at once only when the weight is stable, non-empty
                            // and parses above zero; otherwise the item is parked and the code
                            // waits for a stable weight. decimal.Parse throws if Weight is not
                            // numeric.
                            if (GlobalClass.WeightStableFlag && !string.IsNullOrEmpty(GlobalClass.Weight) && decimal.Parse(GlobalClass.Weight) > 0)
                            {
                                Response<PackBoxModel> boxres = dataService.AddBoxGoods(key, GlobalClass.Weight, boxno);
                                aivoice = boxres?.Data?.ai_voice;
                                if (boxres.Code != CodeType.Success)
                                {
                                    // A failed box add is reported in PosSaveView with
                                    // saveerror=1; a successful one only acts further when assist
                                    // is "0.6" and operate is "0".
                                    DialogParameters errorParam = new DialogParameters("text=" + Lang.label_tips + "&msg= " + boxres.Message + "&saveerror=1");
                                    dialogService.ShowDialog("PosSaveView", errorParam);
                                }
                                else if (boxres.Code == CodeType.Success)
                                {
                                    if (boxres.Data?.assist == "0.6")
                                    {
                                        if (boxres.Data?.operate == "0")
                                        {
                                            ShowRoundUp(response.Data?.key);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // CurWeight is left null because no usable weight was available
                                // when this item was built.
                                Item other = new Item();
                                other.Key = key;
                                other.Result_BoxNo = boxno;
                                other.Result_AiNo = response.Data?.ai_code;
                                other.Result_AiNoNew = response.Data?.ai_code_new;
                                other.CurWeight = null;

                                // These globals are set before the loading event is published;
                                // GetOrderInputResult fills the same pair with "Enter" and the raw
                                // scan text, so together they carry a pending action name and its
                                // object.
                                GlobalClass.PageMethod_Weight = "SelectItemBox";
                                GlobalClass.PageObject_Weight = other;
                                var product = new NoPriceParamsModel()
                                {
                                    Code = currentItem?.Key,
                                    Item = other,
                                };
                                //等待称重稳定提示
                                eventAggregator.GetEvent<ShowLoadingEvent>().Publish(new ShowLoadingEventArgs() { Operate = "1", NoPriceParamsModel = product });
                            }
                        }
                    });
                }
                // This point is reached for Assist "0.10" and for any Assist not matched above.
                speech.SpeechSuccess();
                RefreshCart(null);
            }
            else
            {
                // "{!}" markers are stripped from the server message before it is shown.
                string msg = response.Message.Replace("{!}", "");
                DialogParameters param = new DialogParameters("text=" + Lang.tip_operate_fail + "&msg= " + msg + "&saveerror=1&oktext=" + Lang.bt_ok + "&icontype=0");
                dialogService.ShowDialog("PosSaveView", param);
                // The speech service is resolved from the container when it has not been created
                // yet, so the error sound can still play.
                if (speech == null) speech = containerExtension.Resolve<Speech>();
                speech.SpeechSound();
                RefreshCart(null);
            }
        }

        /// <summary>
        /// 开单备注
        /// </summary>
        private void OrderRemarkMethod()
        {
            logger.Info("开始开单备注");
            // In pre-pack mode the method returns before the More view is closed or any permission
            // is checked.
            if (GlobalClass.IsPrePackType)
            {
                return;
            }
            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_OrderRemark))
            {
                return;
            }

            // The order_remark function grant is checked after the hotkey check; either refusal
            // ends the method silently.
            if (!CheckFunctionGrant(Lang.label_billing_remarks, "order_remark"))
            {
                return;
            }

            Response<OrderQueryRechargeDetailModel> result = dataService.OrderRemark("100");
            if (result != null && result.Code == CodeType.Success)
            {
                // The memo passes through ReplaceOrRestoreExceptionString before being embedded in
                // the '&'-separated parameter string, the same treatment the JSON payloads below
                // receive.
                DialogParameters param = new DialogParameters($"orderno={result?.Data?.order_id}&remark={result?.Data?.memo?.ReplaceOrRestoreExceptionString()}");
                dialogService.ShowDialog(nameof(OrderRemarkView), param, dr =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        SetTopTips(IconTypes.success, Lang.tip_save_remark_suc);
                    }
                });
            }
            else
            {
                // When result is null the tip is shown with a null message.
                SetTopTips(IconTypes.fail, result?.Message);
            }
        }

        private void InputMethod(string obj)
        {
            logger.Info("商品触发称重" + obj);
            if (Tablet.TabletDevices.Count > 0)
                logger.Info(String.Format("触摸设备数量:{0}", Tablet.TabletDevices.Count));
            // Null, empty or whitespace-only input is ignored.
            if (string.IsNullOrWhiteSpace(obj?.ToString())) return;
            // Input format is code#`way[#`analyze]. "6901234#`1" gives code "6901234", way "1",
            // is_analyze "0"; "6901234#`1#`1" sets is_analyze "1". Because empty entries are
            // removed, "#`1" yields one part and is dropped below. Four or more parts keep
            // is_analyze "0".
            string[] arr = obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.RemoveEmptyEntries);
            if (arr != null && arr.Length < 2) return;
            //是否进行分析
            string is_analyze = (arr != null && arr.Length == 3) ? arr[2] : "0";

            InputModel model = new();
            model.token = GlobalClass.User.Token;
            // Scene "1" is fixed for this entry path.
            model.scene = "1";
            model.code = arr[0].Trim(' ');
            model.way = arr[1];
            model.is_analyze = is_analyze;
            logger.Info("当前称重量" + GlobalClass.Weight);
            // With no weight reading the bare code is sent; otherwise "6901234" with weight "1.2"
            // becomes "6901234{#}1.2".
            if (!string.IsNullOrEmpty(GlobalClass.Weight))
            {
                model.code = model.code + "{#}" + GlobalClass.Weight;
            }
            var result = dataService.OrderInput(model);
            // The raw input and its split parts are passed along so that the payment and retry
            // branches can reuse them.
            GetOrderInputResult(result, obj, arr, model);
        }

        private void GetOrderInputResult(Response<InputDataModel> result, string obj, string[] arr, InputModel model = null)
        {
            // This code is handled before anything else: the payment view opens non-modally with
            // the code and way, and IsScanInput is cleared before returning.
            if (result != null && result.Code == CodeType.VipFullPayDiscountFail)
            {
                var param = new DialogParameters($"inputCode={model.code}&inputWay={model.way}&inputSrc=vipFullPay");
                dialogService.Show(nameof(PaymentView), param, br => { });
                IsScanInput = false;
                return;
            }
            // IsScanInput stays true while a successful result is processed and is cleared at the
            // end; the returns inside the switch skip that final reset.
            if (result.Code == CodeType.Success)
            {
                IsScanInput = true;
                // Operate selects the kind of input: "0" goods, "1" cart changed, "2" and "50.2"
                // scan payment, "3" VIP, "8" take order, "50.1" union pay. Any other value only
                // reaches the KeyQueryStr step.
                switch (result.Data.Operate)
                {
                    case "0":
                        // Within Operate "0", Assist picks the sub-case; "0.4" shows the server
                        // message, refreshes and breaks, so it skips the cart fetch, sound and AI
                        // feedback below.
                        if (result.Data?.Assist == "0.4")
                        {
                            //已添加不再刷新购物车
                            SetTopTips(IconTypes.success, result.Data?.message);
                            RefreshCart(null);
                            break;
                        }
                        else if (result.Data?.Assist == "0.9")
                        {
                            //popup打开 + 隐藏密码查询
                            if (!DataModel.ShowKeyQuery)
                            {
                                // Example: BtnVipWidth 80 and BtnHoldWidth 60 give btnwidth
                                // "60.00" and btnmargin "140.00". model.code may already carry the
                                // "{#}weight" suffix.
                                double btnMargin = BtnVipWidth + BtnHoldWidth;
                                string buf = string.Format("key={0}&btnwidth={1}&btnmargin={2}", model.code, BtnHoldWidth.ToString("F2"), btnMargin.ToString("F2"));
                                dialogService.Show(typeof(QueryItemView).Name, new DialogParameters(buf), null);
                            }
                            else  //打开隐藏收银账目查询
                            {
                                ExecutePreGoodsKeyboardQuery();
                            }
                            break;
                        }
                        else if (result.Data?.Assist == "0.8")
                        {
                            // The server-supplied key gets the current weight appended in the same
                            // key{#}weight form before ItemOther is called.
                            string query = result?.Data?.key;
                            if (!string.IsNullOrEmpty(GlobalClass.Weight))
                            {
                                query = query + "{#}" + GlobalClass.Weight;
                            }
                            ItemOther(query);
                            break;
                        }
                        else if (result.Data?.Assist == "0.7")
                        {
                            // A stable reading of zero or less stops entry with a "put items on
                            // the scale" tip. Otherwise, continuous weighing with such a reading
                            // gives the same tip; any other case records "Enter" with the raw
                            // input and waits for a stable weight.
                            if (GlobalClass.WeightStableFlag && !string.IsNullOrEmpty(GlobalClass.Weight) && decimal.Parse(GlobalClass.Weight) <= 0)
                            {
                                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_weighing_anomaly}&message={Lang.tip_add_items_to_the_scale}&text={Lang.bt_understand}"));
                                SetTextFocus();
                                return;
                            }
                            else
                            {
                                // 称重情况下先识别巴枪录入商品
                                if (GlobalClass.Setting?.Weigh?.is_continuous_weighing == "1" && !string.IsNullOrEmpty(GlobalClass.Weight) && decimal.Parse(GlobalClass.Weight) <= 0)
                                {
                                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_weighing_anomaly}&message={Lang.tip_add_items_to_the_scale}&text={Lang.bt_understand}"));
                                    SetTextFocus();
                                    break;
                                }
                                GlobalClass.PageMethod_Weight = "Enter";
                                // The unsplit input, including the way and any analyze flag, is
                                // stored rather than model.code.
                                GlobalClass.PageObject_Weight = obj;   //扫描的信息
                                WeightInstabilityLoading("1");
                            }
                            break;
                        }
                        else if (result.Data?.Assist == "0.6")
                        {
                            //严格称重
                            ShowRoundUp(result?.Data?.key);
                            return;
                        }
                        // 增加 返回有效开单数据
                        else if (result.Data?.Assist == "0.5" || result.Data?.Assist == "0.51")
                        {
                            // "0.5" and "0.51" differ only in the isWeight flag. The item is
                            // serialized to JSON and passed as param2; unlike the other Assist
                            // branches this one then falls through to the cart refresh, sound and
                            // AI feedback.
                            bool isWeight = false;
                            if (result.Data?.Assist == "0.51")
                            {
                                isWeight = true;
                            }
                            var selectGoods = JsonConvert.SerializeObject(result?.Data?.Item);
                            selectGoods = selectGoods.ReplaceOrRestoreExceptionString();
                            DialogParameters param = new DialogParameters($"target=ProductEntryView&title={Lang.label_product_entry}&row={result?.Data?.Item?.Row}&type=q&param2={selectGoods}&isWeight={isWeight}");
                            dialogService.ShowDialog("CommonBaseDialog", param, (IDialogResult dr) => { });
                        }

                        // Reached by "0.5", "0.51" and any unmatched Assist of Operate "0"; the
                        // cart is fetched synchronously and applied only when the fetch succeeds.
                        Response<CartDataModel> cartres = dataService.OrderCart(GlobalClass.User.Token);
                        if (cartres.Code == CodeType.Success)
                        {
                            RefreshCart(cartres);
                        }

                        speech.SpeechSuccess();
                        // 发送AI反馈信息 反馈正确  水果类
                        _aiService.SetFeedBack(new Service.Dtos.Ai.SetFeedBackDto() { AICode = result.Data?.ai_code, AICodeNew = result.Data?.ai_code_new });
                        break;
                    case "1": //不一致
                        Response<CartDataModel> resultcart = null;
                        // The cart is fetched on a background task and the code waits at most 100
                        // ms. If the fetch is still running, the loading indicator is shown; the
                        // continuation hides it and refreshes the cart on the UI thread through
                        // Dispatcher.Invoke. resultcart is written by the task and read only in
                        // the continuation.
                        Task task = TaskExHelper.Run(() =>
                        {
                            resultcart = dataService.OrderCart(GlobalClass.User.Token);
                        }, null);
                        Task.WaitAll(new Task[] { task }, 100);
                        if (!task.IsCompleted)
                        {
                            DataModel.ShowLoadingVis = Visibility.Visible;
                        }
                        task.ContinueWith(t =>
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                DataModel.ShowLoadingVis = Visibility.Collapsed;
                                if (resultcart != null && resultcart.Code == CodeType.Success)
                                {
                                    RefreshCart(resultcart);
                                }
                            }));
                        });
                        // The success sound plays at once, without waiting for the background cart
                        // fetch.
                        speech.SpeechSuccess();
                        break;
                    case "2":
                        //扫码支付
                        FastPayment(arr[0] + "#`" + result.Data?.Assist + "#`" + result.Data?.Operate);
                        break;
                    //50.2条码帮我付(微信和支付宝)
                    case "50.2":
                        //扫码支付
                        FastPayment(arr[0] + "#`" + result.Data?.Assist + "#`" + result.Data?.Operate);
                        break;
                    case "3":
                        //vip
                        if (!AllowVipConsume()) break;
                        if (result.Data?.Assist == "3.1")
                        {

                            var param = new DialogParameters($"code={model.code}&sance=2&btnwidth={BtnVipWidth.ToString("F2")}");
                            dialogService.Show(typeof(QueryVipView).Name, param, null);
                        }
                        else if (result.Data?.Assist == "3.2")
                        {
                            //清除当前VIP
                            RefreshCart(null);
                        }
                        break;
                    case "8":
                        // The trimmed raw code is the search keyword with an empty state; the cart
                        // is refreshed however the dialog closes.
                        var param1 = new DialogParameters($"state=&keyword={arr[0].Trim(' ')}");
                        dialogService.ShowDialog(typeof(TakeOrderDialog).Name, param1, delegate (IDialogResult dr)
                        {
                            RefreshCart(null);
                        });
                        break;
                    case "50.1":
                        //联合支付
                        FastUnionPay(arr[0] ?? "");
                        break;
                }

                // KeyQueryStr is kept only after Assist "0.9", the branch that opens a key query.
                if (result.Data?.Assist != "0.9")
                    DataModel.KeyQueryStr = null;
            }
            else if (result.Code == CodeType.RenewVip)
            {
                string title = "";
                string itemInfo = "";
                if (result.Data != null)
                {
                    // Title and items come from the response data; the items are re-serialized and
                    // filtered like other embedded JSON before being passed as itemlist.
                    ExchangeMsgModel exchangeMsg = JsonConvert.DeserializeObject<ExchangeMsgModel>(result.Data.ToString());
                    title = exchangeMsg?.Title;
                    if (exchangeMsg?.Items != null)
                    {
                        itemInfo = JsonConvert.SerializeObject(exchangeMsg?.Items);
                        itemInfo = itemInfo.ReplaceOrRestoreExceptionString();
                    }
                }
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={title}&message={result.Message}&text={Lang.bt_understand}&itemlist={itemInfo}"));
                RefreshCart(null);
            }
            else if (result.Code == CodeType.AuthorizeRequired)
            {
                // An AuthorizeRequired response without data does nothing. On Yes the same model
                // is sent again and the new result is handled recursively, so the prompt can
                // repeat.
                if (result.Data != null)
                {
                    //判断是否存在导购员
                    var auth_name = result?.Data?.auth_name;
                    var bauth_type = result?.Data?.auth_type;
                    DialogParameters param = new($"type={bauth_type}&value=&name={auth_name}");
                    dialogService.ShowDialog("AuthorizeDialog", param, delegate (IDialogResult br)
                    {
                        if (br.Result == ButtonResult.Yes)
                        {
                            // Once authorised, the same input is sent again.
                            GetOrderInputResult(dataService.OrderInput(model), obj, arr, model);
                        }
                    });
                }
            }

            //条码规则 未匹配到规则

            else if (result.Code == CodeType.DiscountCode)
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_discount_fail}&EnterKeyText=Esc&message={result.Message}&text={Lang.bt_understand}"));
            }
            else if (result.Code == CodeType.BuyGoodsMsg)
            {
                // This tip is non-modal and takes its title, message and button text from the
                // server data.
                dialogService.Show("TipsDialog",
                    new DialogParameters($"icontype=fail&title={result?.Data?.title}&message={result?.Data?.message}&text={result?.Data?.ok}&EnterKeyText=Esc"),
                    null);
            }
            else if (result.Code == CodeType.SaleFail)
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_sales_fail}&EnterKeyText=Esc&message={result.Message}&text={Lang.bt_understand}"));
            }
            else if (result.Code == CodeType.VipFullPayDiscountFail) //全额支付--vip 储值-VVIP一次性买断支付
            {
                dialogService.Show(typeof(PaymentView).Name, br =>
                {

                });
            }
            else if (result.Code == CodeType.PracticeFail)
            {
                // drResult starts as Yes and is read right after ShowDialog, so it relies on the
                // callback running before ShowDialog returns. Only No ("no more reminders") sends
                // operate "0"; every other result sends "1". The two button labels are joined by
                // "#".
                ButtonResult drResult = ButtonResult.Yes;
                var parameter = new DialogParameters($"icontype=warn&title={Lang.label_practice_tip}&message={result.Message}&text={Lang.bt_no_more_reminders}#{Lang.bt_keep_reminding}");
                dialogService.ShowDialog("TipsDialog", parameter, drp =>
                {
                    drResult = drp.Result;
                });
                InputPracticePromptModel newmodel = new();
                newmodel.token = GlobalClass.User.Token;
                newmodel.scene = model.scene;
                newmodel.code = model.code;
                newmodel.way = model.way;
                if (drResult == ButtonResult.No)
                {
                    //不再提醒
                    newmodel.operate = "0";
                }
                else
                {
                    //继续提醒
                    newmodel.operate = "1";
                }
                // The prompt reply is handled recursively with the original model, not newmodel,
                // so any further retry resends the original input.
                Response<InputDataModel> reresult = dataService.OrderInputPracticePrompt(newmodel);
                GetOrderInputResult(reresult, obj, arr, model);

            }
            else
            {
                // The error sound is wrapped in try/catch so that a speech failure cannot stop the
                // error tip from showing.
                try
                {
                    speech?.SpeechSound();
                }
                catch (Exception) { }
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_add_to_cart}&EnterKeyText=Esc&message={result.Message.Replace("{!}", string.Empty)}&text={Lang.bt_understand}"));
            }
            // Clears the scan flag on every path that reaches the end of the method.
            IsScanInput = false;
        }

        #endregion
    }
}
