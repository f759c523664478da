/*
 * Turns scanned input into order-input requests and reacts to the server's answer. Scan events
 * reach Enter, which splits the scanned text, appends the current scale weight and posts the
 * request. The response goes to GetOrderInputResult, which branches on the response code and, for
 * a success, on the Operate and Assist values. Those branches open dialogs, refresh the cart, show
 * the product mask or start a payment flow. Weight and weighing state are read from GlobalClass,
 * and authorization or practice-mode answers send the input through again. LoadData sizes the
 * product panel from the configured label columns.
 */
using J.Core.Commands;
using J.Core.Ioc;
using K.CashierModule.Models;
using K.CashierModule.Views.Dialogs;
using K.CashierModule.Views.Dialogs.Take;
using K.Controls.Controls.Helper;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using K.Service.Dtos.Ai;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using J.Wpf.Services.Dialogs;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// 商品展示ViewModel
    /// </summary>
    public class ItemShowViewModel : BaseViewModel
    {
        private IDataService dataService;
        private IDialogService dialogService;
        private IWeighService weighService;

        private IAiService _aiService;
        private Speech speech;
        /// <summary>
        /// 商品展示Model
        /// </summary>
        public ItemShowModel ItemShowModel { get; set; }
        /// <summary>
        /// 加载数据Command
        /// </summary>
        public DelegateCommand<object> LoadCommand { get; set; }
        /// <summary>
        /// 回调示例：true：左侧展示脱离视野
        /// </summary>
        public Action<bool> OnUIChanged;

        #region  展示加载等待的loading
        /// <summary>
        /// Backs the loading indicator shown while the operate 1 cart fetch runs longer than 100
        /// ms.
        /// </summary>
        private Visibility _showLoadingVis = Visibility.Collapsed;
        public Visibility ShowLoadingVis
        {
            get => _showLoadingVis; set
            {
                _showLoadingVis = value;
                OnPropertyChanged("ShowLoadingVis");
            }
        }
        #endregion


        public ItemShowViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            logger.Info("加载ItemShowViewModel");
            speech = containerExtension.Resolve<Speech>();
            weighService = containerExtension.Resolve<IWeighService>();
            _aiService = containerExtension.Resolve<IAiService>();
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            ItemShowModel = new ItemShowModel();
            LoadCommand = new DelegateCommand<object>(LoadData);
            //订阅扫码枪事件
            var eventToken = eventAggregator.GetEvent<ScanCodeEvent>().Subscribe((o) =>
            {
                // Each scan event's payload goes straight to Enter. The subscription token is
                // handed to EventHelper together with the event.
                Enter(o);
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<ScanCodeEvent>(), eventToken);


            //订阅公共事件
            eventAggregator.GetEvent<CommonEvent>().Subscribe(s =>
            {
                // Only the CheckActivitySuccess signal, compared by its string name, triggers a
                // layout reload.
                if (s == EventsType.CheckActivitySuccess.ToString())
                {
                    LoadData(null);
                }
            });

            logger.Info("加载ItemShowViewModel完成");
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="obj"></param>
        private void LoadData(object obj)
        {
            int width = 0;
            int n = 1;
            if (GlobalClass.HasPreItem)
            {
                int column = 3;
                int itemWidth = 0;
                // int.TryParse writes 0 to its out argument when parsing fails. The initial 3
                // therefore does not survive an unparsable label_column, and the width becomes 0.
                int.TryParse(GlobalClass.Config.label_column, out column);
                int.TryParse(GlobalClass.Config.label_width, out itemWidth);
                // Three columns of width 120 make the panel 360 wide. n is 1 when the panel is
                // present and 0 otherwise, and it becomes the margin width.
                width = column * itemWidth;
            }
            else
            {
                n = 0;
            }
            ItemShowModel.Width = width;
            ItemShowModel.MarWidth = n;
            // Listeners learn whether the panel takes space: true only when the computed width is
            // positive.
            OnUIChanged?.Invoke(width > 0);
        }

        /// <summary>
        /// 回车事件
        /// </summary>
        /// <param name="obj"></param>
        private void Enter(object obj)
        {
            logger.Info($"商品触发称重{obj}");
            if (Tablet.TabletDevices.Count > 0)
            {
                this.logger.Info($"触摸设备数量:{Tablet.TabletDevices.Count}");
            }
            if (string.IsNullOrWhiteSpace(obj?.ToString())) { return; }
            // Scanned text is code#`way with an optional third field. Empty fields are dropped, so
            // adjacent delimiters add no fields.
            string[] arr = obj.ToString().Split(new[] { "#`" }, StringSplitOptions.RemoveEmptyEntries);
            // Fewer than two fields means no way was given, so the scan is dropped.
            if (arr != null && arr.Length < 2) { return; }
            // Only exactly three fields supply is_analyze; two, or four or more, send 0. For
            // ABC#`1#`1 the code is ABC, the way is 1 and is_analyze is 1.
            string values = arr != null && arr.Length == 3 ? arr[2] : "0";
            InputModel model = new InputModel();
            model.token = GlobalClass.User.Token;

            model.scene = "1";
            model.code = arr[0].Trim(' ');
            model.way = arr[1];
            model.is_analyze = values;
            logger.Info("当前称重量" + GlobalClass.Weight);
            // A non-empty scale reading is appended to the code after {#}. Code ABC with weight
            // 0.352 is sent as ABC{#}0.352, and this suffixed code is what later dialogs receive.
            if (!string.IsNullOrEmpty(GlobalClass.Weight))
            {
                model.code += "{#}" + GlobalClass.Weight;
            }

            var result = dataService.OrderInput(model);
            // An insufficient-balance answer opens the payment view in vipFullPay mode with the
            // input code and way. It then returns before the general handler runs.
            if (result != null && result.Code == CodeType.PaymentBalanceNotEnough)
            {
                //直接开启vip会员消费需要的参数，调用收银台的卡券支付并且卡券支付需要的vip身份_Code
                dialogService.Show(nameof(PaymentView), new DialogParameters($"inputCode={model.code}&inputWay={model.way}&inputSrc=vipFullPay"), br => { });
                return;
            }
            GetOrderInputResult(result, obj, arr, model);
        }

        /// <summary>
        /// 处理商品下单结果
        /// </summary>
        private void GetOrderInputResult(Response<InputDataModel> result, object obj, string[] arr, InputModel model = null)
        {
            // A null result fails every code check below and ends in the final else branch with an
            // empty message.
            if (result?.Code == CodeType.Success)
            {
                // Operate selects the kind of action; in operate 0 the Assist value picks the
                // exact step.
                switch (result.Data.Operate)
                {
                    case "0":
                        if (result.Data?.Assist == "0.4")
                        {
                            dialogService.Show("InfoDialog", new DialogParameters("icontype=success&message=" + result.Data?.message), dr => { });
                            eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                        }
                        else if (result.Data?.Assist == "0.9")
                        {
                            // model.code here still carries any {#} weight suffix added in Enter.
                            dialogService.Show(nameof(QueryItemView), new DialogParameters("key=" + model.code), null);
                        }
                        else if (result.Data?.Assist == "0.8")
                        {
                            // The key from the server, not the scanned code, is republished, with
                            // the current weight appended again.
                            string _code = result?.Data?.key;
                            if (!string.IsNullOrEmpty(GlobalClass.Weight))
                            {
                                _code += "{#}" + GlobalClass.Weight;
                            }
                            eventAggregator.GetEvent<ItamOtherEvent>().Publish(_code);
                        }
                        else if (result.Data?.Assist == "0.7")  //添加商品，后端一律返回0.7的指令
                        {
                            // A stable reading of zero or less refuses the scan. The method
                            // returns before clearing ItemShowModel.Text.
                            if (GlobalClass.WeightStableFlag && !string.IsNullOrEmpty(GlobalClass.Weight) && decimal.Parse(GlobalClass.Weight) <= 0)
                            {
                                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=称重异常&message=请添加商品到称台！&text=我知道了"), null);
                                return;
                            }

                            // Under continuous weighing the same check breaks out of the switch
                            // instead, so Text is still cleared at the end.
                            if (GlobalClass.Setting?.Weigh?.is_continuous_weighing == "1" && !string.IsNullOrEmpty(GlobalClass.Weight) && decimal.Parse(GlobalClass.Weight) <= 0)
                            {
                                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=称重异常&message=请添加商品到称台！&text=我知道了"), null);
                                break;
                            }
                            GlobalClass.PageMethod_Weight = "Enter";
                            GlobalClass.PageObject_Weight = obj;
                            eventAggregator.GetEvent<ShowLoadingEvent>().Publish(new ShowLoadingEventArgs() { Operate = "1" });
                        }
                        else if (result.Data?.Assist == "0.6")   //商品抹零
                        {
                            // Returns without clearing ItemShowModel.Text.
                            eventAggregator.GetEvent<ShowRoundUpEvent>().Publish(result?.Data?.key);
                            return;
                        }
                        else
                        {
                            var drResult = ButtonResult.None;
                            // 0.5 and 0.51 first open the product entry dialog. The item is
                            // serialized to JSON and passed through CommHelper's escaping. Only
                            // 0.51 sets isWeight.
                            if (result.Data?.Assist == "0.5" || result.Data?.Assist == "0.51")
                            {
                                bool isWeight = false;
                                if (result.Data?.Assist == "0.51")
                                {
                                    isWeight = true;
                                }
                                string str = JsonConvert.SerializeObject(result?.Data?.Item);
                                str = CommHelper.ReplaceOrRestoreExceptionString(str, true);
                                dialogService.ShowDialog("CommonBaseDialog",
                                    new DialogParameters(string.Format("target={0}&title=商品录入&row={1}&type=q&param2={2}&isWeight={3}", "ProductEntryView", result?.Data?.Item?.Row, str, isWeight)),
                                    dr => { drResult = dr.Result; });
                            }
                            // Every remaining operate 0 answer then reloads the cart and publishes
                            // it. The mask name and price come from the row whose index
                            // Row_current holds as text: Row_current "2" reads List[2].
                            var resultcart = dataService.OrderCart(GlobalClass.User.Token);
                            if (resultcart?.Code == CodeType.Success)
                            {
                                eventAggregator.GetEvent<RefreshCartEvent>().Publish(resultcart);
                                if (resultcart.Data != null && resultcart.Data.List.Count > 0)
                                {
                                    ItemShowModel.MaskTxt = resultcart.Data.List[int.Parse(resultcart.Data.Row_current)].Name;
                                    ItemShowModel.MaskPrice = resultcart.Data.List[int.Parse(resultcart.Data.Row_current)].animation_price;
                                }
                            }
                            // The mask shows for every Assist other than 0.5, including 0.51. For
                            // 0.5 it shows only when the entry dialog's callback set drResult to
                            // something other than None before this check.
                            if (result.Data?.Assist == "0.5" && drResult != ButtonResult.None || result.Data?.Assist != "0.5")
                            {
                                eventAggregator.GetEvent<ShowMaskEvent>().Publish();
                            }

                            speech.SpeechSuccess();
                            // The AI codes from the answer are sent to the AI service as feedback
                            // after each add in this branch.
                            _aiService.SetFeedBack(new SetFeedBackDto()
                            {
                                AICode = result.Data?.ai_code,
                                AICodeNew = result.Data?.ai_code_new
                            });
                        }
                        break;
                    case "1":
                        // Subscribers are told to refresh before the cart is read. The mask is
                        // published at once below, without waiting for the cart.
                        eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);

                        Response<CartDataModel> resultcart1 = null;
                        var taskcart = Task.Factory.StartNew(() =>
                        {
                            resultcart1 = dataService.OrderCart(GlobalClass.User.Token);
                        });
                        // Waits at most 100 ms. A slower fetch turns on the loading indicator, and
                        // the continuation turns it off again.
                        Task.WaitAll(new Task[] { taskcart }, 100);
                        if (!taskcart.IsCompleted)// 没有完成执行加载框
                        {
                            ShowLoadingVis = Visibility.Visible;
                        }
                        taskcart.ContinueWith(taskresult =>
                        {
                            // The continuation runs off the UI thread, so property updates go
                            // through the application dispatcher. resultcart1 is read only after
                            // the task has finished, and the mask text may change after the mask
                            // is already shown.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                if (ShowLoadingVis == Visibility.Visible)
                                {
                                    ShowLoadingVis = Visibility.Collapsed;
                                }
                                if (resultcart1?.Code == CodeType.Success && resultcart1.Data != null && resultcart1.Data.List.Count > 0)
                                {
                                    ItemShowModel.MaskTxt = resultcart1.Data.List[int.Parse(resultcart1.Data.Row_current)].Name;
                                    ItemShowModel.MaskPrice = resultcart1.Data.List[int.Parse(resultcart1.Data.Row_current)].animation_price;
                                }
                            }));
                        });
                        eventAggregator.GetEvent<ShowMaskEvent>().Publish();
                        speech.SpeechSuccess();
                        break;
                    case "2":
                    case "50.2":
                        // Forwards the scanned code with Assist and Operate, joined by the same #`
                        // delimiter: code ABC with operate 2 yields ABC#`<Assist>#`2.
                        eventAggregator.GetEvent<FastPaymentEvent>().Publish(arr[0] + "#`" + result.Data?.Assist + "#`" + result.Data?.Operate);
                        break;
                    case "50.1":
                        eventAggregator.GetEvent<FastUnionPayEvent>().Publish(arr[0] ?? "");
                        break;
                    case "3":
                        // Operate 3 goes on only when the vip_consume permission allows it,
                        // possibly after an authorization dialog.
                        if (!AllowVipConsume())
                        {
                            break;
                        }
                        if (result.Data?.Assist == "3.1")
                        {
                            dialogService.Show(nameof(QueryVipView), new DialogParameters("code=" + model.code + "&sance=2"), null);
                        }
                        else if (result.Data?.Assist == "3.2")
                        {
                            eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                        }
                        break;
                    case "8":
                        // Opens the order-taking dialog with the trimmed code as keyword and an
                        // empty state.
                        dialogService.ShowDialog(nameof(TakeOrderDialog), new DialogParameters("state=&keyword=" + arr[0].Trim(' ')), dr => { });
                        break;
                    default:
                        break;
                }
            }
            else if (result?.Code == CodeType.AuthorizeUser)
            {
                string dy_msg = "";
                string dy_key = "";
                if (result.Data != null)
                {
                    // For this code Data is turned back into text and parsed as an
                    // ExchangeMsgModel. Its title heads the dialog, and its item list is
                    // serialized and escaped into itemlist.
                    var exch = JsonConvert.DeserializeObject<ExchangeMsgModel>(result.Data.ToString());
                    dy_msg = exch?.Title;
                    if (exch?.Items != null)
                    {
                        dy_key = JsonConvert.SerializeObject(exch?.Items);
                        dy_key = CommHelper.ReplaceOrRestoreExceptionString(dy_key, true);
                    }
                }
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={dy_msg}&message={result.Message}&text=我知道了&itemlist={dy_key}"), null);
                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
            }
            else if (result?.Code == CodeType.AuthorizeInput)
            {
                if (result.Data != null)
                {
                    string auth_name = result?.Data?.auth_name;
                    string auth_type = result?.Data?.auth_type;
                    string value = "";


                    // value is passed empty. When the user confirms with Yes, the whole scan runs
                    // again from Enter, including a new request.
                    dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={auth_type}&value={value}&name={auth_name}"), drs =>
                    {
                        if (drs.Result == ButtonResult.Yes)
                        {
                            Enter(obj);
                        }
                    });
                }
            }
            else if (result?.Code == CodeType.DiscountFial)
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=折扣失败&EnterKeyText=Esc&message=" + result.Message + "&text=我知道了"), dr => { });
            }
            else if (result?.Code == CodeType.CommonError)
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=销售失败&EnterKeyText=Esc&message=" + result.Message + "&text=我知道了"), dr => { });
                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
            }
            else if (result?.Code == CodeType.CommonTips)
            {
                // Title, message and button text come from the response data, and this tip uses
                // the non-modal Show.
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=fail&title=" + result?.Data?.title + "&message=" + result?.Data?.message + "&text=" + result?.Data?.ok + "&EnterKeyText=Esc"), null);
            }

            else if (result?.Code == CodeType.PracticeFail)
            {
                var drResult = ButtonResult.Yes;//保持提醒
                // drResult starts as Yes, so any result other than No, including one the callback
                // never set, sends operate 1.
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title=练习模式提示&message=" + result.Message + "&text=不再提醒#保持提醒"), drp =>
                {
                    drResult = drp.Result;
                });
                InputPracticePromptModel imodel = new InputPracticePromptModel();
                imodel.token = GlobalClass.User.Token;
                imodel.scene = model.scene;
                imodel.code = model.code;
                imodel.way = model.way;
                if (drResult == ButtonResult.No)
                {
                    imodel.operate = "0";
                }
                else
                {
                    imodel.operate = "1";
                }
                // The prompt reuses scene, code and way from the original input, so the code still
                // carries any weight suffix.
                var result1 = dataService.OrderInputPracticePrompt(imodel);
                // The practice-prompt answer is fed back into this handler with the input
                // model.
                GetOrderInputResult(result1, obj, arr, model);
            }
            else if (result?.Code == CodeType.SaleFail)
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=销售失败&EnterKeyText=Esc&message=" + result.Message + "&text=我知道了"), dr => { });
            }
            else if (result?.Code == CodeType.PaymentBalanceNotEnough)
            {
                // Reached only through the practice-prompt path, because Enter returns early on
                // this code. Here the payment view opens without the input parameters.
                dialogService.Show(nameof(PaymentView), br => { });
            }

            else
            {
                try
                {
                    // The sound is best effort. A failure to resolve or play it is swallowed, so
                    // the error dialog still appears.
                    if (speech == null)
                    {
                        speech = containerExtension.Resolve<Speech>();
                    }
                    speech.SpeechSound();
                }
                catch (Exception)
                {
                }
                // The {!} marker is stripped from the server message; a null result leaves the
                // message empty.
                string message = result?.Message?.Replace("{!}", "");
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=&EnterKeyText=Esc&message=" + message + "&text=我知道了"), dr => { });
            }
            // The early returns of the 0.7 stable-weight check and of the 0.6 branch skip this
            // clearing of the input text.
            ItemShowModel.Text = string.Empty;
        }

        /// <summary>
        /// Answers whether the current user may use member consumption. When the permission demands
        /// it, authorization is asked for through a dialog, and ok is captured by that dialog's
        /// callback.
        /// </summary>
        public bool AllowVipConsume()
        {
            bool ok = false;
            var pw = GetUserPowerAuthority("vip_consume");
            // Only operate "0" requires authorization. A null permission, for example when the
            // lookup failed, refuses consumption. The result comes from the modal dialog's
            // callback.
            if (pw?.operate == "0")
            {
                string type = "vip_consume";
                string valuep = "";
                dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={type}&value={valuep}&name={pw?.auth_name}"), drs =>
                {
                    if (drs.Result == ButtonResult.Yes)
                    {
                        ok = true;
                    }
                });
            }
            else
            {
                ok = pw != null;
            }
            return ok;
        }

        /// <summary>
        /// Returns the permission record for the given operation type. When the call fails or does
        /// not report success, it logs the service message and returns null.
        /// </summary>
        private UserPowerModel GetUserPowerAuthority(string operate_type)
        {
            UserPowerModel result = null;
            var service_result = dataService.GetUserPower(GlobalClass.User.Token, operate_type);
            if (service_result != null && service_result.Code == CodeType.Success)
            {
                result = service_result?.Data;
            }
            else
            {
                logger?.Info("ItemShowViewModel获取用户权限失败：" + service_result?.Message);
            }
            return result;
        }
    }
}
