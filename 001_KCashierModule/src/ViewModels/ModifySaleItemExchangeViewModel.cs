/*
 * Lets the cashier set how many units of a cart line to redeem with points. LoadData copies the
 * sale line and its points-exchange terms into NumberModel, which the view binds to. When the
 * quantity is a positive number, it labels the confirm button with the total points, and any cash,
 * that the quantity costs. Confirm sends the quantity as operate "8". On success it refreshes the
 * cart and closes the modify view. On failure it disables the button and shows the server message
 * in error colours. LoadData must run before Confirm, because Confirm reads NumberModel.Number.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using System.Windows;

namespace K.CashierModule.ViewModels
{
    public class ModifySaleItemExchangeViewModel : BaseViewModel
    {
        #region 属性值
        private IDataService dataService;
        IDialogService dialogService = null;       
        /// <summary>
        /// Shared state for LoadData, UpdateUI and Confirm, and the binding source for the view's
        /// text box, button and tip.
        /// </summary>
        public ModifySaleItemExchangeModel NumberModel { get; set; }



        #endregion


        #region 命令
        public DelegateCommand ConfirmCommand { get; set; }


        #endregion

        #region 初始化
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="containerExtension"></param>
        public ModifySaleItemExchangeViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            this.dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();

            this.NumberModel = new ModifySaleItemExchangeModel();

            // 命令注册
            ConfirmCommand = new DelegateCommand(Confirm);

        }
        #endregion

        #region 加载数据

        /// <summary>
        /// Called with the line being edited; exchangeModel supplies the points price, limits and
        /// stock shown in the dialog.
        /// </summary>
        public void LoadData(SaleItem item, ExchangeInfoModel exchangeModel)
        {
            NumberModel.Item = item;
            // The quantity is prefilled from Qty only when the line is already an exchange line;
            // otherwise it starts empty and the cashier must type one.
            NumberModel.Number = NumberModel.Item.SaleOperatorType != EnumSaleOperatorType.Exchange ? "" : item.Qty;
            NumberModel.Unit = item.Unit;

            // A null exchangeModel leaves the exchange fields as they were on the reused
            // NumberModel.
            if (exchangeModel != null)
            {
                NumberModel.Can_exchange_integral = exchangeModel.can_exchange_integral;
                NumberModel.Exchange_enddate = exchangeModel.exchange_enddate;
                NumberModel.Exchange_limit = exchangeModel.exchange_limit;
                NumberModel.Exchange_need_integral = exchangeModel.exchange_need_integral;
                NumberModel.Exchange_stock = exchangeModel.exchange_stock;
                NumberModel.Exchange_need_amt = exchangeModel.exchange_need_amt;
            }

            // UpdateUI runs only for a positive parsed quantity; an empty or zero quantity leaves
            // the button state untouched.
            double ret = -1;
            if (double.TryParse(NumberModel.Number, out ret))
            {
                if (ret > 0)
                {
                    UpdateUI(false, "");
                }
            }
        }


        /// <summary>
        /// 修改界面
        /// </summary>
        /// <param name="isError"></param>
        /// <param name="msg"></param>
        public void UpdateUI(bool isError, string msg)
        {
            // The error branch disables the button and restores its plain "兑换" text and default
            // colours; an empty message also puts the text box back to default colours.
            if (isError)//显示异常
            {
                NumberModel.BtnEnabled = false;
                NumberModel.BtnText = "兑换";
                NumberModel.BtnBackBrush = ModifySaleItemExchangeModel.DefaultBtnBackBrush;
                NumberModel.BtnForBrush = ModifySaleItemExchangeModel.DefaultBtnForBrush;

                NumberModel.TipMsg = msg;
                if (!string.IsNullOrEmpty(msg))
                {
                    NumberModel.TxtBordeBrush = ModifySaleItemExchangeModel.ErrorBrush;
                    NumberModel.TxtForBrush = ModifySaleItemExchangeModel.ErrorBrush;
                    NumberModel.TxtSelectionBrush = ModifySaleItemExchangeModel.ErrorSelectBrush;
                }
                else
                {
                    NumberModel.TxtBordeBrush = ModifySaleItemExchangeModel.DefaultTxtBorderBrush;
                    NumberModel.TxtForBrush = ModifySaleItemExchangeModel.DefaultTxtForBrush;
                    NumberModel.TxtSelectionBrush = ModifySaleItemExchangeModel.DefaultTxtSelectionBrush;
                }
            }
            else//显示正常
            {
                // If the points price does not parse, it stays 0 and the button shows 0 points.
                double exchange_need_integral = 0;
                double.TryParse(NumberModel.Exchange_need_integral, out exchange_need_integral);

                NumberModel.BtnEnabled = true;

                // Example: points price "100" and quantity "3" give "300积分 兑换"; adding a cash
                // price "2.5" gives "(300积分+7.5元) 兑换". " Enter" is appended when IsOpenShortKey is
                // true.
                if (string.IsNullOrWhiteSpace(NumberModel.Exchange_need_amt))
                {
                    NumberModel.BtnText = "" + (exchange_need_integral * double.Parse(NumberModel.Number)) + "积分 兑换" + (IsOpenShortKey ? " Enter" : "");
                }
                else
                {
                    NumberModel.BtnText = "(" + (exchange_need_integral * double.Parse(NumberModel.Number)) + "积分" + "+" + (double.Parse(NumberModel.Number) * double.Parse(NumberModel.Exchange_need_amt)) + "元) 兑换" + (IsOpenShortKey ? " Enter" : "");
                }

                NumberModel.BtnBackBrush = ModifySaleItemExchangeModel.ValidBtnBackBrush;
                NumberModel.BtnForBrush = ModifySaleItemExchangeModel.ValidBtnForBrush;
                if (!string.IsNullOrEmpty(NumberModel.TipMsg))
                {
                    NumberModel.TipMsg = "";
                }
                // The text box brushes are reset only when the border is not already the default.
                if (NumberModel.TxtBordeBrush != ModifySaleItemExchangeModel.DefaultTxtBorderBrush)
                {
                    NumberModel.TxtBordeBrush = ModifySaleItemExchangeModel.DefaultTxtBorderBrush;
                    NumberModel.TxtForBrush = ModifySaleItemExchangeModel.DefaultTxtForBrush;
                    NumberModel.TxtSelectionBrush = ModifySaleItemExchangeModel.DefaultTxtSelectionBrush;
                }
            }
        }

        #endregion

        #region 确认
        /// <summary>
        /// The command is created without a can-execute check, so the BtnEnabled test below is what
        /// stops a disabled confirm.
        /// </summary>
        private void Confirm()
        {

            if (!NumberModel.BtnEnabled)
            {
                return;
            }

            var request = new OperateModel();
            request.token = GlobalClass.User.Token;
            request.operate = "8";
            request.code = NumberModel.Number.ToString();

            // Runs synchronously on the calling thread.
            Response<object> response = dataService.OrderOperate(request);

            if (response.Code == CodeType.Success)  //成功
            {
                UpdateUI(false, "");

                // The cart is refreshed before the modify view is closed.
                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                eventAggregator.GetEvent<CloseViewEvent>().Publish("ModifySaleItemView");
            }
            else  //失败
            {
                // Leaves the button disabled until UpdateUI(false, ...) runs again.
                UpdateUI(true, response?.Message);
            }
        }



        #endregion


    }
}
