/*
 * Drives a dialog for entering one number for a line item: a quantity, a unit price or an amount.
 * OnDialogOpened copies the caller's parameters into InputItemInfoDialogModel and, by Type, sets
 * the title, the labels, the reference value in Conent and the starting text in Txt. SaveCommand
 * then parses Txt and checks it against the limit for that Type. It either marks IsError and shows
 * a failure tip, or closes the dialog with ButtonResult.Yes and one parameter named after the kind
 * of value. RefundRegex is exposed for binding, and a parameter can narrow it to whole numbers.
 */
using J.Core.Commands;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views.Dialogs;
using K.Controls.Properties;
using K.Core.Common;
using J.Core.Ioc;
using K.Core.ViewModels;
using K.Service;
using System;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class InputItemInfoDialogViewModel : BaseViewModel, IDialogAware
    {
        private IDataService dataService;
        private IDialogService dialogService;

        InputItemInfoDialog CurrentView;

        public event Action<IDialogResult> RequestClose;
        /// <summary>
        /// Each read builds a new command, and LoadMethod only keeps the view.
        /// </summary>
        public DelegateCommand<InputItemInfoDialog> LoadCmd => new Lazy<DelegateCommand<InputItemInfoDialog>>(() =>
        {
            return new DelegateCommand<InputItemInfoDialog>(LoadMethod);
        }).Value;

        public InputItemInfoDialogModel InputItemInfoDialogModel { get; set; }
        /// <summary>
        /// Created once in the constructor and bound to save.
        /// </summary>
        public DelegateCommand SaveCommand { get; set; }

        public string Title => "";
        /// <summary>
        /// The first alternative matches one to four digits. The other two match text ending in one
        /// to four digits followed by a lone dot, or by a dot and one to three decimals.
        /// </summary>
        private string _refundRegex = "^([0-9]{1,4}$)|([0-9]{1,4}(\\.)$)|([0-9]{1,4}(\\.[0-9]{1,3})$)";

        public string RefundRegex
        {
            get { return _refundRegex; }
            set
            {
                _refundRegex = value;
                // Raises the change so that a bound view picks up the narrower pattern set in
                // OnDialogOpened.
                OnPropertyChanged(nameof(RefundRegex));
            }
        }

        public InputItemInfoDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            InputItemInfoDialogModel = new InputItemInfoDialogModel();
            SaveCommand = new DelegateCommand(save);
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
        }

        private void LoadMethod(InputItemInfoDialog obj)
        {
            CurrentView = obj;
        }

        private void SetTopTips(IconTypes iconType, string msg)
        {
            // Marshals to the UI thread so a tip can be shown from any thread. Invoke waits until
            // the dialog call returns.
            Application.Current.Dispatcher.Invoke(() =>
            {
                dialogService.Show("InfoDialog", new DialogParameters($"icontype={iconType}&message={msg}"), null);
            });
        }

        private void save()
        {
            // A failed parse leaves value at 0, so unparsable text is treated like zero.
            decimal.TryParse(InputItemInfoDialogModel.Txt, out var value);
            // Zero is refused for price, amount and any unknown Type. The three quantity types let
            // zero through to their range checks; e.g. Txt "0" with Type qty closes with qty=0.
            if (value == 0 && InputItemInfoDialogModel.Type != "qty" && InputItemInfoDialogModel.Type != "changeQty" && InputItemInfoDialogModel.Type != "giveqty")
            {
                SetTopTips(IconTypes.fail, Lang.tip_update_input_illegal);
                return;
            }
            switch (InputItemInfoDialogModel.Type)
            {
                case "qty":
                    {
                        // The entered quantity may not exceed OrgQty, the value shown in Conent;
                        // an equal value is accepted.
                        if (value > InputItemInfoDialogModel.OrgQty)
                        {
                            InputItemInfoDialogModel.IsError = true;
                            SetTopTips(IconTypes.fail, Lang.tip_update_count_too_big);
                        }
                        else
                        {
                            // The value goes back as text under the key qty.
                            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"qty={value}")));
                        }
                    }
                    break;
                case "giveqty":
                    {
                        if (value > InputItemInfoDialogModel.OrgQty)
                        {
                            InputItemInfoDialogModel.IsError = true;
                            // Scene "1" picks the give-away wording, and any other scene uses the
                            // exchange wording; both quote OrgQty as the maximum.
                            if (InputItemInfoDialogModel.Scene == "1")
                            {
                                SetTopTips(IconTypes.fail, $"{Lang.tip_item_can_be_given_away_at_most}{InputItemInfoDialogModel.OrgQty}{Lang.label_pieces_j}");
                            }
                            else
                            {
                                SetTopTips(IconTypes.fail, $"{Lang.tip_item_can_be_exchanged_at_most}{InputItemInfoDialogModel.OrgQty}{Lang.label_pieces_j}");
                            }
                        }
                        else
                        {
                            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"giveqty={value}")));
                        }
                    }
                    break;
                case "price":
                    // Price and amount follow the same rule as quantity: any value up to the
                    // original, inclusive, is accepted.
                    if (value > InputItemInfoDialogModel.OrgPrice)
                    {
                        InputItemInfoDialogModel.IsError = true;
                        SetTopTips(IconTypes.fail, Lang.tip_update_price_too_big);
                    }
                    else
                    {
                        RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"price={value}")));
                    }
                    break;
                case "amt":
                    if (value > InputItemInfoDialogModel.OrgAmt)
                    {
                        InputItemInfoDialogModel.IsError = true;
                        SetTopTips(IconTypes.fail, Lang.tip_update_total_price_too_big);
                    }
                    else
                    {
                        RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"amt={value}")));
                    }
                    break;
                case "changeQty":
                    // changeQty has only a lower bound, MinQty, and no upper limit. It returns
                    // under the same qty key as the qty type.
                    if (value < InputItemInfoDialogModel.MinQty)
                    {
                        InputItemInfoDialogModel.IsError = true;
                        SetTopTips(IconTypes.fail, $"修改数量不能小于{InputItemInfoDialogModel.MinQty}");
                    }
                    else
                    {
                        RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"qty={value}")));
                    }
                    break;
                // An unknown Type neither closes the dialog nor shows a tip.
                default: break;
            }
        }
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Any non-empty regex parameter, whatever its text, switches input to one to four
            // digits with no decimal part.
            if (!string.IsNullOrEmpty(parameters.GetValue<string>("regex")))
            {
                RefundRegex = "^([0-9]{1,4}$)";
            }

            // Every value is copied before the switch below uses Type and the original values to
            // fill in the display.
            InputItemInfoDialogModel.Qty = parameters.GetValue<decimal>("qty");
            InputItemInfoDialogModel.OrgQty = parameters.GetValue<decimal>("orgqty");
            InputItemInfoDialogModel.Price = parameters.GetValue<decimal>("price");
            InputItemInfoDialogModel.OrgPrice = parameters.GetValue<decimal>("orgprice");
            InputItemInfoDialogModel.Amt = parameters.GetValue<decimal>("amt");
            InputItemInfoDialogModel.OrgAmt = parameters.GetValue<decimal>("orgamt");
            InputItemInfoDialogModel.Type = parameters.GetValue<string>("type");
            InputItemInfoDialogModel.QtyFlag = parameters.GetValue<string>("qtyflag");
            InputItemInfoDialogModel.Scene = parameters.GetValue<string>("scene");
            InputItemInfoDialogModel.IsShowNew = parameters.GetValue<bool>("isShowNew");
            InputItemInfoDialogModel.MinQty = parameters.GetValue<int>("minQty");
            InputItemInfoDialogModel.Is_default_max_qty = parameters.GetValue<string>("is_default_max_qty");
            InputItemInfoDialogModel.IsDefaultQty = parameters.GetValue<bool>("isDefaultQty");
            switch (InputItemInfoDialogModel.Type)
            {
                case "qty":
                    {
                        InputItemInfoDialogModel.Title = Lang.bt_change_qty;
                        InputItemInfoDialogModel.LeftTitle = Lang.label_returnable_qty;
                        InputItemInfoDialogModel.RightTitle = Lang.label_current_qty;
                        InputItemInfoDialogModel.Conent = InputItemInfoDialogModel.OrgQty.ToString();
                        // Equivalent to Is_default_max_qty != "1" || IsDefaultQty. The current Qty
                        // is prefilled unless the flag is "1" and IsDefaultQty is false, in which
                        // case the full OrgQty is prefilled; e.g. flag "1", IsDefaultQty false,
                        // Qty 2 and OrgQty 5 give Txt "5".
                        if (InputItemInfoDialogModel.Is_default_max_qty != "1" || (InputItemInfoDialogModel.Is_default_max_qty == "1" && InputItemInfoDialogModel.IsDefaultQty))
                        {
                            InputItemInfoDialogModel.Txt = InputItemInfoDialogModel.Qty.ToString();
                        }
                        else
                        {
                            InputItemInfoDialogModel.Txt = InputItemInfoDialogModel.OrgQty.ToString();
                        }
                    }
                    break;
                case "changeQty":
                    {
                        // Unlike qty, changeQty leaves Conent unset here, because its check in
                        // save uses MinQty rather than an original value.
                        InputItemInfoDialogModel.Title = Lang.bt_change_qty;
                        InputItemInfoDialogModel.LeftTitle = Lang.label_returnable_qty;
                        InputItemInfoDialogModel.RightTitle = Lang.label_current_qty;
                        InputItemInfoDialogModel.Txt = InputItemInfoDialogModel.Qty.ToString();
                    }
                    break;
                case "price":
                    {
                        InputItemInfoDialogModel.Title = Lang.label_update_price;
                        InputItemInfoDialogModel.LeftTitle = Lang.label_refundable_price;
                        InputItemInfoDialogModel.RightTitle = Lang.label_current_price;
                        // Conent shows the limit that save checks against, and Txt starts at the
                        // current price.
                        InputItemInfoDialogModel.Conent = InputItemInfoDialogModel.OrgPrice.ToString();
                        InputItemInfoDialogModel.Txt = InputItemInfoDialogModel.Price.ToString();
                    }
                    break;
                case "amt":
                    {
                        InputItemInfoDialogModel.Title = Lang.label_update_amt;
                        InputItemInfoDialogModel.LeftTitle = Lang.label_refundable_amt;
                        InputItemInfoDialogModel.RightTitle = Lang.label_current_amt;
                        InputItemInfoDialogModel.Conent = InputItemInfoDialogModel.OrgAmt.ToString();
                        // Conent shows OrgAmt, the limit save enforces, and Txt starts at the
                        // current amount.
                        InputItemInfoDialogModel.Txt = InputItemInfoDialogModel.Amt.ToString();
                    }
                    break;
                case "giveqty":
                    {
                        InputItemInfoDialogModel.Title = Lang.bt_change_qty;
                        // giveqty reuses the change-quantity title but labels its limit as
                        // exchangeable.
                        InputItemInfoDialogModel.LeftTitle = Lang.label_exchangeable_qty;
                        InputItemInfoDialogModel.RightTitle = Lang.label_current_qty;
                        InputItemInfoDialogModel.Conent = InputItemInfoDialogModel.OrgQty.ToString();
                        InputItemInfoDialogModel.Txt = InputItemInfoDialogModel.Qty.ToString();
                    }
                    break;
                default: break;
            }
        }
    }
}
