/*
 * Drives the dialog for returning one order line. Opening it with a row code loads that line
 * through the data service (operate "200") and then the list of return reasons (operate "400").
 * The cashier can then change quantity, unit price or amount and pick a reason, and saving submits
 * the result (operate "300"). All three requests go through the same ReturnDetail call with the
 * current user's token. Every value lives on one shared RefundGoodDetailModel: editing one field
 * recomputes another, and checks keep the values within the line's original quantity, price and
 * amount.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views.Dialogs;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using K.Controls.Properties;
using K.Core.Tools;
using Mapster;
using System;
using System.Windows;
using ButtonResult = J.Wpf.Services.Dialogs.ButtonResult;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class RefundGoodDetailViewModel : BaseViewModel, IDialogAware
    {
        IDataService dataService;
        public IDialogService dialogService;

        /// <summary>
        /// Holds the state the view binds to. Every method here reads or writes it, so the Org*
        /// values loaded by getGoodInfo are the limits all later edits and checks compare against.
        /// </summary>
        public RefundGoodDetailModel RefundGoodDetailModel { get; set; }
        

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand SaveCommand { get; set; }
        public DelegateCommand<string> EditQtyCommand { get; set; }
        public DelegateCommand<string> EditCommand { get; set; }

        public DelegateCommand<RefundReason> SelectItemCmd
        {
            get
            {
                // A new Lazy is built on every get and its Value is read at once, so each access
                // returns a fresh DelegateCommand rather than a cached one.
                return new Lazy<DelegateCommand<RefundReason>>(() => new DelegateCommand<RefundReason>(SelectItemMethod)).Value;
            }
        }

        public string Title => "商品退货";

        public RefundGoodDetailViewModel(IContainerExtension containerExtension)
           : base(containerExtension)
        {
            RefundGoodDetailModel = new RefundGoodDetailModel();

            CloseCommand = new DelegateCommand(close);
            SaveCommand = new DelegateCommand(save);
            EditQtyCommand = new DelegateCommand<string>(EditQty);
            EditCommand = new DelegateCommand<string>(edit);

            // Both services are resolved once here, and every data request and popup in this view
            // model goes through them.
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
        }


        /// <summary>
        /// Marshals onto the UI dispatcher so warnings can be raised from any thread. The icon type
        /// and message are packed into a query-style parameter string for the non-modal
        /// "InfoDialog".
        /// </summary>
        private void SetTopTips(IconTypes iconType, string msg)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                dialogService.Show("InfoDialog", new DialogParameters($"icontype={iconType}&message={msg}"), null);
            });
        }

        private void loadData(string row)
        {
            var reason = "";
            // Fills GoodDetail and the original and current price, amount and quantity, which
            // later edits and checks rely on.
            getGoodInfo(row, ref reason);

            getReasons();

            // IsOpenShortKey comes from the base view model. When it is set, the labels show
            // keyboard hints; otherwise they are blanked so no hint text is displayed.
            if (IsOpenShortKey)
            {
                RefundGoodDetailModel.PriceKey = " P";
                RefundGoodDetailModel.QtyKey = " Q";
                RefundGoodDetailModel.AmtKey = " R";
                RefundGoodDetailModel.ReasonKey = " W";
                RefundGoodDetailModel.ReasonDelKey = "Del";
            }
            else
            {
                RefundGoodDetailModel.PriceKey = "";
                RefundGoodDetailModel.QtyKey = "";
                RefundGoodDetailModel.AmtKey = "";
                RefundGoodDetailModel.ReasonKey = "";
                RefundGoodDetailModel.ReasonDelKey = "";
            }
        }

        //退货原因选中事件
        void SelectItemMethod(RefundReason obj)
        {
            if (obj == null)
            {
                return;
            }

            // If the model or its reason list is null, the lifted int? comparison is false and the
            // loop does not run. Matching is by Name, so with duplicate names every match is
            // checked and the index ends on the last match.
            for (int i = 0; i < RefundGoodDetailModel?.RefundReasons?.Count; i++)
            {
                if (RefundGoodDetailModel.RefundReasons[i].Name == obj.Name)
                {
                    RefundGoodDetailModel.RefundReasons[i].Check = true;
                    RefundGoodDetailModel.Current_RefundReasonsIndex = i;
                }
                else
                {
                    RefundGoodDetailModel.RefundReasons[i].Check = false;
                }
            }

            RefundGoodDetailModel.Current_RefundReasons = obj;

            // RefundReasonTxt is the text that save sends as the return reason.
            RefundGoodDetailModel.RefundReasonTxt = obj.Name;
        }

        private void close()
        {
            // Cancel tells the caller that nothing was submitted.
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }

        /// <summary>
        /// 修改+ -时，更新商品数量
        /// </summary>
        /// <param name="str"></param>
        public void EditQty(string str)
        {
            // Validation runs before any step, so if the current values already break a limit, the
            // button only shows the warning and changes nothing.
            if (CheckData())
            {
                if (str.Equals("+"))
                {
                    decimal QtyMax = Convert.ToDecimal(RefundGoodDetailModel.GoodDetail.org_qty);

                    if (RefundGoodDetailModel.Qty < QtyMax)
                    {
                        // When is_default_max_qty is "1", quantity cannot be stepped: "+" jumps
                        // straight to the original quantity and "-" drops straight to 0.
                        if (RefundGoodDetailModel.GoodDetail.is_default_max_qty!="1")
                        {
                            if (RefundGoodDetailModel.QtyFlag == "1")
                            {
                                // QtyFlag "1" allows fractional quantities, so the step is clamped
                                // to the maximum and kept to three decimals. For example, 2.5 with
                                // a maximum of 3 becomes 3.5, clamped to 3.
                                decimal qty = RefundGoodDetailModel.Qty + 1 > QtyMax ? QtyMax : RefundGoodDetailModel.Qty + 1;
                                RefundGoodDetailModel.Qty = decimal.Parse(qty.ToString("#0.000"));
                            }
                            else
                            {
                                // For whole-unit items the result is rounded with "#0". For
                                // example, 2 becomes 3.
                                RefundGoodDetailModel.Qty = decimal.Parse((RefundGoodDetailModel.Qty + 1).ToString("#0"));
                            }
                        }
                        else
                        {
                            RefundGoodDetailModel.Qty = QtyMax;
                        }
                        
                        RefundGoodDetailModel.SubIcon = "true";
                    }
                }
                else if (str.Equals("-") && RefundGoodDetailModel.Qty > 1)
                {
                    if (RefundGoodDetailModel.GoodDetail.is_default_max_qty != "1")
                    {
                        if (RefundGoodDetailModel.QtyFlag == "1")
                        {
                            RefundGoodDetailModel.Qty = decimal.Parse((RefundGoodDetailModel.Qty - 1).ToString("#0.000"));
                        }
                        else
                        {
                            RefundGoodDetailModel.Qty = decimal.Parse((RefundGoodDetailModel.Qty - 1).ToString("#0"));
                        }
                    }
                    else
                    {
                        RefundGoodDetailModel.Qty = 0;
                    }
                    
                    RefundGoodDetailModel.AddIcon = "true";
                }

                // Both icon flags are recomputed from the final quantity, which overrides the
                // single flag set in the branches above.
                UpdateAddOrSubIcon();

                // The amount is quantity times price, rounded to cents, for example 3 × 4.99 =
                // 14.97. When price and quantity both equal the originals, the stored original
                // amount is restored, so a full return keeps its exact amount. For example, 3 ×
                // 3.33 gives 9.99, but an original of 10.00 wins.
                RefundGoodDetailModel.Amt = decimal.Parse((RefundGoodDetailModel.Qty * RefundGoodDetailModel.Price).ToString("#0.00"));
                if (RefundGoodDetailModel.Price == RefundGoodDetailModel.OrgPrice && RefundGoodDetailModel.Qty == RefundGoodDetailModel.OrgQty)
                {
                    RefundGoodDetailModel.Amt = RefundGoodDetailModel.OrgAmt;
                }
            }
        }
        /// <summary>
        /// 获取-和+是否可用
        /// </summary>
        public void UpdateAddOrSubIcon()
        {
            // "+" stays enabled while quantity is below org_qty and "-" while it is above 1. An
            // empty string means disabled.
            decimal QtyMax = Convert.ToDecimal(RefundGoodDetailModel.GoodDetail.org_qty);
            if (RefundGoodDetailModel.Qty < QtyMax)
            {
                RefundGoodDetailModel.AddIcon = "true";
            }
            else
            {
                RefundGoodDetailModel.AddIcon = "";
            }

            if (RefundGoodDetailModel.Qty > 1)
            {
                RefundGoodDetailModel.SubIcon = "true";
            }
            else
            {
                RefundGoodDetailModel.SubIcon = "";
            }
        }

        /// <summary>
        /// 点击单价和总额弹窗
        /// </summary>
        /// <param name="str"></param>
        private void edit(string str)
        {
            // This is the current price times quantity, not the stored amount. It is passed to the
            // input dialog as the "amt" value.
            var org_amt = (RefundGoodDetailModel.Price * RefundGoodDetailModel.Qty).ToString("#0.00");
           
            // In max-quantity mode the amount editor will not open when quantity is 0 but an
            // amount remains. The warning is shown instead.
            if (str=="amt"&&RefundGoodDetailModel.GoodDetail.is_default_max_qty=="1")
            {
                if (RefundGoodDetailModel.Qty == 0 && RefundGoodDetailModel.Amt>0)
                {
                    SetTopTips(IconTypes.warn, Lang.tip_value_cannot_be0);
                  
                    return;
                }
            }

            // Opens the modal input dialog with the field type plus the current and original
            // values. When it is confirmed with Yes, the entered number is read back under the
            // same key as the type.
            dialogService.ShowDialog(nameof(InputItemInfoDialog), new DialogParameters($"type={str}&orgqty={RefundGoodDetailModel.GoodDetail.org_qty}&qty={RefundGoodDetailModel.Qty}&orgprice={RefundGoodDetailModel.GoodDetail.org_price}&price={RefundGoodDetailModel.Price}&orgamt={RefundGoodDetailModel.GoodDetail.org_amt}&amt={org_amt}&qtyflag={RefundGoodDetailModel.QtyFlag}"), dr =>
            {
                if (dr.Result == ButtonResult.Yes)
                {
                    var input = dr.Parameters.GetValue<decimal>(str);

                    // Only a quantity entry is checked here: 0 is rejected unless in max-quantity
                    // mode. Price and amount entries go straight to UpdateData, and their limits
                    // are enforced later by CheckData.
                    if (str == "qty" && !CheckQtyData(input))
                    {
                        return;
                    }
                    else
                    {
                        UpdateData(str, input);
                    }
                }
            });
        }

        /// <summary>
        /// 更新退货商品的数量，总金额，单价
        /// </summary>
        /// <param name="str"></param>
        /// <param name="input"></param>
        public void UpdateData(string str, decimal input)
        {
            // UpdateType records which field was edited last ("1" price, "2" quantity, "3" amount)
            // and is sent with save. An unknown type changes nothing.
            switch (str)
            {
                case "qty":
                    RefundGoodDetailModel.UpdateType = "2";
                    
                    if (RefundGoodDetailModel.QtyFlag == "1")
                    {
                        RefundGoodDetailModel.Qty = decimal.Parse(input.ToString("#0.000"));
                    }
                    else
                    {
                        RefundGoodDetailModel.Qty = decimal.Parse(input.ToString("#0"));
                    }
                    RefundGoodDetailModel.Amt = decimal.Parse((RefundGoodDetailModel.Price * RefundGoodDetailModel.Qty).ToString("#0.00"));

                    if (RefundGoodDetailModel.Price == RefundGoodDetailModel.OrgPrice && RefundGoodDetailModel.Qty == RefundGoodDetailModel.OrgQty)
                    {
                        RefundGoodDetailModel.Amt = RefundGoodDetailModel.OrgAmt;
                    }
                    break;
                case "price":
                    RefundGoodDetailModel.UpdateType = "1";
                    // The price is kept to cents before the amount is recomputed from it.
                    RefundGoodDetailModel.Price = decimal.Parse(input.ToString("#0.00"));
                    RefundGoodDetailModel.Amt = decimal.Parse((RefundGoodDetailModel.Price * RefundGoodDetailModel.Qty).ToString("#0.00"));
                    
                    if (RefundGoodDetailModel.Price == RefundGoodDetailModel.OrgPrice && RefundGoodDetailModel.Qty == RefundGoodDetailModel.OrgQty)
                    {
                        RefundGoodDetailModel.Amt = RefundGoodDetailModel.OrgAmt;
                    }
                    break;
                case "amt":
                    RefundGoodDetailModel.UpdateType = "3";
                    RefundGoodDetailModel.Amt = decimal.Parse(input.ToString("#0.00"));
                    // In max-quantity mode, a positive amount with zero quantity is refused and
                    // reset to 0.
                    if (RefundGoodDetailModel.GoodDetail.is_default_max_qty == "1")
                    {
                        if (RefundGoodDetailModel.Qty==0&& RefundGoodDetailModel.Amt>0)
                        {
                            SetTopTips(IconTypes.warn, Lang.tip_value_cannot_be0);
                            RefundGoodDetailModel.Amt = 0;
                        }
                    }

                    // Price is derived as amount divided by quantity, rounded to cents. For
                    // example, 10.00 over 3 gives 3.33. A zero quantity forces the amount to 0
                    // instead, so the division is never attempted.
                    if (RefundGoodDetailModel.Qty != 0)
                    {
                        RefundGoodDetailModel.Price = decimal.Parse((RefundGoodDetailModel.Amt / RefundGoodDetailModel.Qty).ToString("#0.00"));
                    }
                    else
                    {
                        RefundGoodDetailModel.Amt = 0;
                    }
                    // If amount and quantity both equal the originals, the original price is
                    // restored, so the rounded division does not change the price of a full
                    // return.
                    if (RefundGoodDetailModel.Amt == RefundGoodDetailModel.OrgAmt && RefundGoodDetailModel.Qty == RefundGoodDetailModel.OrgQty)
                    {
                        RefundGoodDetailModel.Price = RefundGoodDetailModel.OrgPrice;
                    }
                    break;
            }
        }

        /// <summary>
        /// 检查数据
        /// </summary>
        /// <returns></returns>
        public bool CheckData()
        {
            // The checks run in the order quantity, price, amount, then zero quantity. The first
            // failure shows its warning and stops the rest.
            var flag = true;
            //数量不能大于原数量
            if (RefundGoodDetailModel.Qty > RefundGoodDetailModel.OrgQty)
            {
                SetTopTips(IconTypes.warn, Lang.tip_update_count_too_big);
                return false;
            }
            
            //单价不能大于原单价
            if (RefundGoodDetailModel.Price > RefundGoodDetailModel.OrgPrice)
            {
                SetTopTips(IconTypes.warn, Lang.tip_update_price_too_big);
                return false;
            }
            
            //总价不能大于原总价
            if (RefundGoodDetailModel.Amt > RefundGoodDetailModel.OrgAmt)
            {
                SetTopTips(IconTypes.warn, Lang.tip_update_total_price_too_big);
                return false;
            }
            if (!CheckQtyData(RefundGoodDetailModel.Qty))
            {
                return false;
            }

            return flag;
        }
        /// <summary>
        /// A zero quantity is accepted only when is_default_max_qty is "1". Otherwise the check
        /// warns, returns false and also resets Amt to 0 as a side effect.
        /// </summary>
        public bool CheckQtyData(decimal qty)
        {
            var flag = true;
            if (qty == 0)
            {
                if(RefundGoodDetailModel.GoodDetail.is_default_max_qty!="1")
                {
                    SetTopTips(IconTypes.warn, Lang.tip_update_input_illegal);
                    flag = false;
                    RefundGoodDetailModel.Amt = 0;
                }
                
            }
            return flag;
        }

        /// <summary>
        /// Applies the same limits as CheckData without showing warnings, except that a zero
        /// quantity always fails here, even in max-quantity mode.
        /// </summary>
        public bool CheckDataNoTips()
        {
            //数量不能大于原数量
            if (RefundGoodDetailModel.Qty > RefundGoodDetailModel.OrgQty)
            {
                return false;
            }
            //单价不能大于原单价
            if (RefundGoodDetailModel.Price > RefundGoodDetailModel.OrgPrice)
            {
                
                return false;
            }
            //总价不能大于原总价
            if (RefundGoodDetailModel.Amt > RefundGoodDetailModel.OrgAmt)
            {
                return false;
            }
            //退货数量不能为0
            if (RefundGoodDetailModel.Qty == 0)
            {
                return false;
            }
            return true;
        }

        private void save()
        {
            // Gift lines may be returned for nothing. Other lines need a nonzero amount unless in
            // max-quantity mode.
            if (RefundGoodDetailModel.GoodDetail?.is_item_gift!="1")
            {
                if (RefundGoodDetailModel.Amt == 0 && RefundGoodDetailModel.GoodDetail.is_default_max_qty != "1")
                {
                    SetTopTips(IconTypes.warn, Lang.label_return_amount_cannot_be0);
                    return;
                }
            }
            
            //退货商品
            var refundGoodDetailModel = new RefundDetailModel
            {
                token = GlobalClass.User.Token,
                operate = "300",
                qty = RefundGoodDetailModel.Qty.ToString(),
                price = RefundGoodDetailModel.Price.ToString(),
                amount = RefundGoodDetailModel.Amt.ToString(),
                reason = RefundGoodDetailModel.RefundReasonTxt,
                update_type = RefundGoodDetailModel.UpdateType
            };

            // Success closes the dialog with OK. On failure the server's message is shown in
            // TipsDialog and the dialog stays open, so the cashier can retry.
            var responseModel = dataService.ReturnDetail(refundGoodDetailModel);
            if (responseModel.Code == CodeType.Success)
            {
                RequestClose(new DialogResult(ButtonResult.OK));
            }
            else
            {
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&title=&message={responseModel?.Message}&text={Lang.bt_understand}"), null);
            }
        }

        /// <summary>
        /// 获取商品信息
        /// </summary>
        /// <param name="row"></param>
        /// <param name="reason"></param>
        private void getGoodInfo(string row, ref string reason)
        {
            // Requests the order line identified by the row code passed in when the dialog opened.
            var refundGoodDetailModel = new RefundDetailModel
            {
                token = GlobalClass.User.Token,
                operate = "200",
                code = row
            };

            var responseModel = dataService.ReturnDetail(refundGoodDetailModel);
            if (responseModel.Code == CodeType.Success)
            {
                RefundGoodDetailModel.GoodDetail = responseModel.Data?.order_curr_detail?.Adapt<GoodDetail>();

                decimal org_price = 0;
                decimal price = 0;
                // A failed TryParse leaves the value at 0, so a missing or malformed price, amount
                // or quantity is treated as zero.
                decimal.TryParse(responseModel.Data?.order_curr_detail?.org_price, out org_price);
                decimal.TryParse(responseModel.Data?.order_curr_detail?.price, out price);
                RefundGoodDetailModel.OrgPrice = org_price;
                RefundGoodDetailModel.Price = price;
                
                decimal org_amt = 0;
                decimal amt = 0;
                decimal.TryParse(responseModel.Data?.order_curr_detail?.org_amt, out org_amt);
                decimal.TryParse(responseModel.Data?.order_curr_detail?.amt, out amt);
                RefundGoodDetailModel.OrgAmt = org_amt;
                RefundGoodDetailModel.Amt = amt;

                decimal org_qty = 0;
                decimal qty = 0;
                decimal.TryParse(responseModel.Data?.order_curr_detail?.org_qty, out org_qty);
                decimal.TryParse(responseModel.Data?.order_curr_detail?.qty, out qty);
                RefundGoodDetailModel.OrgQty = org_qty;
                RefundGoodDetailModel.Qty = qty;

                RefundGoodDetailModel.RefundReasonTxt = responseModel.Data?.order_curr_detail?.reason;
                // Sets the starting state of the +/- buttons by the same rules as
                // UpdateAddOrSubIcon.
                RefundGoodDetailModel.SubIcon = qty > 1 ? "true" : "";
                RefundGoodDetailModel.AddIcon = org_qty > qty ? "true" : "";
                if (!string.IsNullOrEmpty(RefundGoodDetailModel.RefundReasonTxt))
                {
                    reason = RefundGoodDetailModel.RefundReasonTxt;
                }
                
                // QtyFlag "1" makes every later quantity change keep three decimals instead of
                // whole units.
                RefundGoodDetailModel.QtyFlag = responseModel.Data?.order_curr_detail?.qty_flag;
                RefundGoodDetailModel.Is_default_max_qty = responseModel?.Data?.order_curr_detail?.is_default_max_qty;
            }
            else
            {
                // If the line cannot be loaded, the server message is shown and the dialog closes
                // with Cancel.
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&title=&message={responseModel?.Message}&text={Lang.bt_understand}"), null);
                close();
            }
        }

        /// <summary>
        /// 获取退货原因
        /// </summary>
        private void getReasons()
        {
            // Fetches the reason list with an empty code. Each reason is appended with Index set
            // to its position in the response.
            var refundGoodDetailModel = new RefundDetailModel
            {
                token = GlobalClass.User.Token,
                operate = "400",
                code = ""
            };

            var responseModel = dataService.ReturnDetail(refundGoodDetailModel);
            if (responseModel.Code == CodeType.Success && responseModel.Data != null)
            {
                for (int i = 0; i < responseModel.Data.reasons.Count; i++)
                {
                    var r = responseModel.Data.reasons[i];
                    RefundReason refundReason = new RefundReason();
                    refundReason.Name = r.name;
                    refundReason.Index = i;

                    // Items are appended to whatever list the model already holds; nothing is
                    // cleared first.
                    RefundGoodDetailModel.RefundReasons.Add(refundReason);
                }
            }
        }

        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// Closing is never vetoed.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // The dialog's entry point: the caller must pass the line's code as "row".
            var row = parameters.GetValue<string>("row");
            loadData(row);
        }
    }
}
