/*
 * Dialog view model that collects a payment or refund amount for one pay method, validates it and
 * hands the request on as an event instead of calling the payment service itself. OnDialogOpened
 * must run first: it fills the model from dialog parameters, requires a scene value and chooses
 * between pay and refund labels. The pay command checks the input and serializes either a refund
 * request or a pay request into a "param" dialog parameter, together with the PayWay that was
 * passed in. It then publishes that on an event chosen by scene and refund state. The dialog
 * closes when a PaySuccessEvent arrives or when ShowPayFail's failure dialog returns.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models.Dialogs;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Extensions;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using J.Core.Ioc;
using RefundPayModel = K.Model.Requests.RefundPayModel;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class CustomPayViewModel : K.Core.ViewModels.BaseViewModel, J.Wpf.Services.Dialogs.IDialogAware
    {
        public K.Service.IDataService dataService;
        public J.Wpf.Services.Dialogs.IDialogService dialogService;

        public K.CashierModule.Models.Dialogs.CustomPayModel CustomPayModel { get; set; }
        /// <summary>
        /// PayWay received in OnDialogOpened and forwarded unchanged with every published request.
        /// </summary>
        K.CashierModule.Models.Dialogs.PayWay _pw;
        public DelegateCommand<bool?> PayCommand { get; set; }
        public DelegateCommand TextClearCommond { get; set; }
        public DelegateCommand OkCommand { get; set; }
        /// <summary>
        /// Cleared at the start of pay and by TextClear; set true when validation fails and also
        /// once a request has been published.
        /// </summary>
        public bool ErrorData { get; set; }
        /// <summary>
        /// Taken from the "scene" parameter; it is copied into every request, including the
        /// compensation request, and for non-refund requests it selects which event pay publishes.
        /// </summary>
        protected string Scene { get; set; }
        K.CashierModule.Models.Dialogs.PayType _PayNoType;
       
        public CustomPayViewModel(J.Core.Ioc.IContainerExtension containerExtension)
            : base(containerExtension)
        {
            dialogService = containerExtension.Resolve<IDialogService>();
            CustomPayModel = new K.CashierModule.Models.Dialogs.CustomPayModel();
            dataService = containerExtension.Resolve<IDataService>();
            PayCommand = new DelegateCommand<bool?>(pay);
            TextClearCommond = new DelegateCommand(TextClear);
            OkCommand = new DelegateCommand(Ok);
            // Any PaySuccessEvent published while this view model exists closes the dialog with
            // Yes; the handler ignores the event payload.
            eventAggregator.GetEvent<PaySuccessEvent>().Subscribe((o) =>
            {
                Close(new J.Wpf.Services.Dialogs.DialogResult(J.Wpf.Services.Dialogs.ButtonResult.Yes, null));
            });
        }

        public void Ok()
        {

        }

        /// <summary>
        /// Undoes what a failed CheckData left behind, so the next entry starts in normal style
        /// without a tip.
        /// </summary>
        public void TextClear()
        {
            SetStyle(false);
            CustomPayModel.TipTxt = "";
            ErrorData = false;
        }
        /// <summary>
        /// Styles are stored as the string form of brushes looked up by key in the application
        /// resources, so every key used here must exist there; error mode uses one brush for
        /// border, selection and text.
        /// </summary>
        protected void SetStyle(bool isError)
        {
            if (isError)
            {
                CustomPayModel.ShowError = true;
                CustomPayModel.TextBorderForeground = System.Windows.Application.Current.Resources["CommonErrorBrush"].ToString();
                CustomPayModel.TxtSelectBrush = System.Windows.Application.Current.Resources["CommonErrorBrush"].ToString();
                CustomPayModel.TxtForBrush = System.Windows.Application.Current.Resources["CommonErrorBrush"].ToString();

            }
            else
            {
                CustomPayModel.ShowError = false;
                CustomPayModel.TextBorderForeground = System.Windows.Application.Current.Resources["MainBtnBackBrush"].ToString();
                CustomPayModel.TxtSelectBrush = System.Windows.Application.Current.Resources["TxtFoucsForBrush"].ToString();
                CustomPayModel.TxtForBrush = System.Windows.Application.Current.Resources["InitFFFFFF80_Brush"].ToString();
            }
        }
        /// <summary>
        /// Pre-fills the input with the amount owed that OnDialogOpened read from "ower".
        /// </summary>
        public virtual void LoadData()
        {
            CustomPayModel.Input = CustomPayModel.OweAmt;
        }
        /// <summary>
        /// Validation stops at the first failure, writes a tip built from ActualPayName and
        /// switches to error style. For example, "" fails as empty and "abc" fails parsing.
        /// "0.0000005" parses to 5e-7, which is below the 1e-06 threshold, so it counts as zero.
        /// Negative values such as "-3" pass.
        /// </summary>
        public virtual bool CheckData()
        {
            if (string.IsNullOrEmpty(CustomPayModel.Input))
            {
                CustomPayModel.TipTxt = CustomPayModel.ActualPayName + "不能为空";
                SetStyle(true);
                return false;

            }
            double _amt = 0.00000;
            if (!double.TryParse(CustomPayModel.Input, out _amt))
            {
                CustomPayModel.TipTxt = CustomPayModel.ActualPayName + "只能为数字";
                SetStyle(true);
                return false;
            }
            if (Math.Abs(_amt) < 1e-06)
            {
                CustomPayModel.TipTxt = CustomPayModel.ActualPayName + "不能为0";
                SetStyle(true);
                return false;
            }
            return true;
        }
        /// <summary>
        /// An isScan of true gives is_scan "1", while false and null both give "0"; the amount is
        /// sent as the typed text, not the parsed number.
        /// </summary>
        public virtual void pay(bool? isScan)
        {
            this.ErrorData = false;
            if (!CheckData())
            {
                this.ErrorData = true;
                return;
            }
            string p = "";
            // A refund request is built only when the dialog was opened as a return and hasorder
            // is "1"; a return without an order goes down the normal pay branch. In the refund
            // shape, code carries the pay method number and operate is fixed. The pay shape puts
            // the pay method number in operate and the trimmed order id in code.
            if (CustomPayModel.IsReturn && !string.IsNullOrEmpty(CustomPayModel.HasOrder) && CustomPayModel.HasOrder == "1")
            {
                RefundPayModel _model = new RefundPayModel();
                _model.token = GlobalClass.User.Token;
                _model.operate = "300";
                _model.code = CustomPayModel.PayNo;
                _model.amount = CustomPayModel.Input;
                _model.order_id = CustomPayModel.OrderId;
                _model.scene = this.Scene;
                _model.is_scan = isScan == true ? "1" : "0";
                p = JsonConvert.SerializeObject(_model);
            }
            else
            {
                PayModel _model = new PayModel();
                _model.token = GlobalClass.User.Token;
                _model.operate = CustomPayModel.PayNo;
                _model.amount = CustomPayModel.Input;
                _model.scene = this.Scene;
                _model.code = CustomPayModel.OrderId?.Trim();
                _model.is_confirm = CustomPayModel.Isconfirm;
                _model.is_scan = isScan == true ? "1" : "0";
                p = JsonConvert.SerializeObject(_model);
            }
            ErrorData = true;
            // The serialized request travels as the value of "param" in a key=value string; the
            // PayWay object is added separately because it is not text.
            var param = new J.Wpf.Services.Dialogs.DialogParameters("param=" + p);
            param.Add("PayWay", _pw);
            var callback = new J.Wpf.Services.Dialogs.DialogResult(J.Wpf.Services.Dialogs.ButtonResult.Yes, param);

            // Refund requests go to the same event in both scenes; only the non-refund case
            // depends on the scene.
            if (this.Scene == "1")//充值
            {
                if (CustomPayModel.IsReturn && CustomPayModel.HasOrder == "1")
                {
                    eventAggregator.GetEvent<RefundPayInputFinishEvent>().Publish(callback);
                }
                else
                {
                    eventAggregator.GetEvent<RechargePayInputFinishEvent>().Publish(callback);
                }
            }
            else
            {
                if (CustomPayModel.IsReturn && CustomPayModel.HasOrder == "1")
                {
                    eventAggregator.GetEvent<RefundPayInputFinishEvent>().Publish(callback);
                }
                else
                {
                    eventAggregator.GetEvent<PayInputFinishEvent>().Publish(callback);
                }
            }
        }

        /// <summary>
        /// Accepts either response type and pulls code, title, message and amount from it; any
        /// other object leaves the code at its default. Returns true only for the three pay-fail
        /// codes, after opening the modal failure dialog whose result closes this dialog. Otherwise
        /// nothing is shown and the caller keeps handling the response.
        /// </summary>
        protected bool ShowPayFail(object obj)
        {
            CodeType _code = 0;
            string _title = string.Empty;
            string _message = string.Empty;
            string _amount = string.Empty;
            if (obj is Response<PayDataModel>)
            {
                Response<PayDataModel> _model = obj as Response<PayDataModel>;
                _code = _model.Code;
                _title = _model.Data?.title;
                _message = _model.Message;
                _amount = _model.Data?.amount;
            }
            else if (obj is Response<RefundPayDataModel>)
            {
                Response<RefundPayDataModel> _model = obj as Response<RefundPayDataModel>;
                _code = _model.Code;
                _title = _model.Data?.title;
                _message = _model.Message;
                _amount = _model.Data?.amount;
            }
            if (_code == CodeType.PayFailThird || _code == CodeType.PayFailVip || _code == CodeType.PayFailBank)
            {
                string _type = EventsType.PayFail.ToString();
                string _conte = "";
                // The global return flag, not this dialog's IsReturn, picks both the label and the
                // isreturn flag sent to the failure dialog.
                if (GlobalClass.IsReturnType)
                {
                    _conte = K.Controls.Properties.Lang.label_refunds;
                }
                else
                {
                    _conte = K.Controls.Properties.Lang.tip_payment;
                }
                string returnStr = GlobalClass.IsReturnType ? "1" : "0";
                dialogService.ShowDialog(typeof(Views.VipPayFailView).Name, new DialogParameters("title=" + _title + "&message=" + _message + "&amt=" + _amount + "&ispay=true&eventtype=" + _type + "&con=" + _conte + "&isreturn=" + returnStr), dr =>
                       {
                           // Yes passes the failure dialog's "result" string straight through as
                           // this dialog's result.
                           if (dr.Result == J.Wpf.Services.Dialogs.ButtonResult.Yes)
                           {
                               string same = dr.Parameters.GetValue<string>("result");
                               RequestClose?.Invoke(new J.Wpf.Services.Dialogs.DialogResult(J.Wpf.Services.Dialogs.ButtonResult.Yes, new DialogParameters("result=" + same)));
                           }
                           else
                           {
                               //VIP交易补偿
                               PayModel model = new Model.Requests.PayModel();
                               model.token = K.Core.Common.GlobalClass.User.Token;
                               model.operate = "801";
                               model.scene = Scene;
                               // The compensation request is sent synchronously inside the
                               // callback, and its whole response is serialized as the result.
                               var jsonStr = JsonConvert.SerializeObject(dataService.OrderPay(model));
                               // & and % are swapped for marker sequences because the result is
                               // embedded in a key=value string where & separates entries; whoever
                               // reads "result" must reverse both replacements.
                               jsonStr = jsonStr.Replace("&", "~#").Replace("%", "`#");

                               RequestClose?.Invoke(new J.Wpf.Services.Dialogs.DialogResult(J.Wpf.Services.Dialogs.ButtonResult.No, new DialogParameters("result=" + jsonStr)
                                   ));
                           }
                       });
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Raises RequestClose; the PaySuccessEvent handler closes the dialog through this method
        /// as well.
        /// </summary>
        public virtual void Close(IDialogResult dr)
        {
            RequestClose?.Invoke(dr);
        }

        public string Title { get {  return "自定义支付"; } }

        public event Action<J.Wpf.Services.Dialogs.IDialogResult> RequestClose;

        public virtual bool CanCloseDialog()
        {
            return true;
        }

        public virtual void OnDialogClosed()
        {
            
        }

        /// <summary>
        /// Pay type derived from the pay method number in OnDialogOpened; it keeps its default
        /// value until then.
        /// </summary>
        public PayType PayNoType { get { return _PayNoType; } }
        /// <summary>
        /// Title, amount and pay number are set before the scene check, so a missing scene throws
        /// after those but before the return labels, order data and PayWay are read. An isReturn of
        /// "1" switches the labels to refund wording; any other value leaves the model's own
        /// labels.
        /// </summary>
        public virtual void OnDialogOpened(J.Wpf.Services.Dialogs.IDialogParameters parameters)
        {
            CustomPayModel.Title = parameters.GetValue<string>("title");
            CustomPayModel.OweAmt = parameters.GetValue<string>("ower");
            CustomPayModel.PayNo = parameters.GetValue<string>("payway");
            this.Scene = parameters.GetValue<string>("scene");
            if (this.Scene.IsNullOrEmpty())
            {
                throw new Exception("场景值不能为空");
            }
            _PayNoType = PaymentHelper.GetPayTypeByNo(CustomPayModel.PayNo); 

            string isreturn = parameters.GetValue<string>("isReturn");
            if (!string.IsNullOrEmpty(isreturn) && isreturn == "1")
            {
                CustomPayModel.IsReturn = true;
                CustomPayModel.NeedPayName = "应退金额";
                CustomPayModel.ActualPayName = "实退金额";
            }
            CustomPayModel.HasOrder = parameters.GetValue<string>("hasorder");
            CustomPayModel.OrderId = parameters.GetValue<string>("orderid");
            _pw = parameters.GetValue<PayWay>("PayWay");
        }

        /// <summary>
        /// Opens a non-modal dialog on the UI thread through Dispatcher.Invoke, so it can be called
        /// from background work. The caller is blocked until Show returns, and nothing happens when
        /// the dialog service is missing.
        /// </summary>
        protected void CommonShow(string name, IDialogParameters parameters, Action<IDialogResult> callback = null)
        {
            if (dialogService == null)
            {
                return;
            }
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                dialogService.Show(name, parameters, callback);
            }));
        }
    }
}
