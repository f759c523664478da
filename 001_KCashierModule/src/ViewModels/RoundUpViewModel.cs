/*
 * Weighs an item for sale. Navigation supplies the item code and an optional price, and LoadData
 * fetches the item through ItemPlu, taking the price from it only when none was passed. The
 * quantity is the live scale reading minus the box weight. When a scale type is configured, a
 * timer recomputes the quantity and the amount continuously. Confirming requires a stable scale
 * and a positive quantity; both confirm and cancel stop the timer and publish a close event that
 * carries the outcome.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using System;

namespace K.CashierModule.ViewModels
{
    public class RoundUpViewModel : BaseViewModel, INavigationAware
    {
        private IDataService dataService;
        public IDialogService dialogService;
        /// <summary>
        /// Created only when a scale type is configured, otherwise it stays null; Close stops it
        /// and clears it.
        /// </summary>
        private System.Timers.Timer weightTimer;
        /// <summary>
        /// Tare subtracted from each reading; it stays at its previous value (0 at first) when
        /// BoxWeight is blank, and TryParse sets it to 0 when BoxWeight cannot be parsed.
        /// </summary>
        private double boxweight;
        /// <summary>
        /// 数据
        /// </summary>
        public RoundUpModel DataModel { get; set; }

        /// <summary>
        /// 加载
        /// </summary>
        public DelegateCommand LoadCommand { get; set; }
        /// <summary>
        /// 确定
        /// </summary>
        public DelegateCommand OKCommand { get; set; }
        /// <summary>
        /// 取消
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }

        public RoundUpViewModel(IContainerExtension containerExtension)
             : base(containerExtension)
        {

            this.dataService = containerExtension.Resolve<IDataService>();
            this.dialogService = containerExtension.Resolve<IDialogService>();
            DataModel = new RoundUpModel();
            LoadCommand = new DelegateCommand(LoadData);
            OKCommand = new DelegateCommand(Ok);
            CloseCommand = new DelegateCommand(ClosePage);
            // Started from the constructor, so ticks can begin before navigation has supplied a
            // code or price.
            InitWeight();
        }

        /// <summary>
        /// 电子秤
        /// </summary>
        private void InitWeight()
        {
            if (!string.IsNullOrEmpty(K.Controls.Controls.Helper.ConfigHelper.ReadValue("SacleType")))
            {
                weightTimer = new System.Timers.Timer();
                weightTimer.Elapsed += new System.Timers.ElapsedEventHandler(WeightTimer_Elapsed);
                // System.Timers.Timer raises Elapsed on a thread-pool thread every 200 ms, so
                // DataModel is updated from that thread.
                weightTimer.Interval = 200;
                weightTimer.Enabled = true;
            }
        }
        /// <summary>
        /// 重新称重
        /// </summary>
        private void WeightTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Weight comes first so that the amount uses the fresh quantity.
            CalculatedWeight();
            UpdateData();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        private void LoadData()
        {

            if (!string.IsNullOrWhiteSpace(GlobalClass.BoxWeight))
            {
                _ = double.TryParse(GlobalClass.BoxWeight, out boxweight);
            }
            DataModel.IsShow = false;
            var req = new QueryItemModel();
            req.token = GlobalClass.User.Token;
            req.code = DataModel.Code;
            var result = dataService.ItemPlu(req);
            if (result != null && result.Code == CodeType.Success)
            {
                DataModel.Name = result?.Data?.Name;
                DataModel.Code = result?.Data?.Code;
                // A price passed by navigation takes precedence over the item's sale price.
                if (!DataModel.HasPrice)
                {
                    DataModel.Price = result?.Data?.Sale_Price;
                }
                CalculatedWeight();
            }
            else
            {
                DataModel.IsShow = true;
                // Falls back to a generic request error when the reply carries no message.
                DataModel.Message = string.IsNullOrEmpty(result?.Message) ? Lang.tip_request_exception : result.Message;
            }
        }

        private void CalculatedWeight()
        {
            // For example, a reading of "1.250" with a box weight of 0.050 gives a quantity of
            // "1.200". A positive result hides the message, a zero or negative result leaves it
            // unchanged, and an unreadable reading gives "0.000".
            if (double.TryParse(GlobalClass.WeightRealTimeVal, out double weight))
            {
                DataModel.Qty = (weight - boxweight).ToString("F3");
                if (double.TryParse(DataModel.Qty, out double num) && num > 0)
                {
                    DataModel.IsShow = false;
                }
            }
            else
            {
                DataModel.Qty = "0.000";
            }
        }

        /// <summary>
        /// 确认
        /// </summary>
        private void Ok()
        {
            if (!GlobalClass.WeightStableFlag)
            {
                DataModel.IsShow = true;
                DataModel.Message = K.Controls.Properties.Lang.tip_scale_is_not_stable;
                return;
            }
            // An unparsable quantity becomes 0 and is rejected by the check below.
            _ = double.TryParse(DataModel.Qty, out double qty);
            if (qty <= 0)
            {
                DataModel.IsShow = true;
                DataModel.Message = K.Controls.Properties.Lang.tip_add_items_to_the_scale;
                return;
            }
            Close(true);
        }

        /// <summary>
        /// 关闭
        /// </summary>
        private void ClosePage()
        {
            Close();
        }
        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="flag"></param>
        private void Close(bool flag = false)
        {
            // Stopping the timer here means no further ticks arrive after closing, and setting it
            // to null makes a repeated close skip this block.
            if (weightTimer != null)
            {
                weightTimer.Enabled = false;
                weightTimer.Stop();
                weightTimer = null;
            }
            // A bool interpolates as "True" or "False", so the published text is "TipsDialog#True"
            // after confirming and "TipsDialog#False" after cancelling.
            eventAggregator.GetEvent<CloseViewEvent>().Publish($"TipsDialog#{flag}");
        }

        /// <summary>
        /// 更新金额
        /// </summary>
        private void UpdateData()
        {
            // An unusable price or quantity is reset to a zero string and counts as 0; for
            // example, a price of "12.50" and a quantity of "1.200" give "15.00".
            if (!double.TryParse(DataModel.Price, out double price))
            {
                DataModel.Price = "0.00";
            }
            if (!double.TryParse(DataModel.Qty, out double num))
            {
                DataModel.Qty = "0.000";
            }
            DataModel.Amt = Math.Round(price * num, 2).ToString("f2");
        }

        #region 导航
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // The code is read before LoadData so that the lookup uses it, and an empty price
            // clears any earlier price and HasPrice.
            DataModel.Code = navigationContext.Parameters.GetValue<string>("code");
            var price = navigationContext.Parameters.GetValue<string>("price");
            if (!string.IsNullOrEmpty(price)) {
                DataModel.Price = price;
                DataModel.HasPrice = true;
            }
            else
            {
                DataModel.Price = "";
                DataModel.HasPrice = false;
            }
            LoadData();
        }
        #endregion
    }
}
