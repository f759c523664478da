/*
 * Holds one order's receipt header, its goods lines and its payment lines, mostly as display
 * strings rather than numbers. The string fields are plain auto-properties that raise no
 * OnPropertyChanged, while ShowReduceCashAmt, Details, Pays and PayAmtStr call OnPropertyChanged
 * with their own names in their setters. The Pays setter ties the payment list to the displayed
 * payment total by resetting that total when the list is missing or empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class OrderBill : BaseModel
    {
        /// <summary>
        /// 订单编号
        /// </summary>
        public string order_id { get; set; }

        /// <summary>
        /// 收银机操作员编号
        /// </summary>
        public string oper_no { get; set; }

        /// <summary>
        /// 员工姓名
        /// </summary>
        public string oper_name { get; set; }

        /// <summary>
        /// 销售方公司名称
        /// </summary>
        public string company_name { get; set; }

        /// <summary>
        /// 支付查询串号
        /// </summary>
        public string pay_remote_order { get; set; }

        /// <summary>
        /// 收银机号
        /// </summary>
        public string mac_no { get; set; }

        /// <summary>
        /// 订单时间
        /// </summary>
        public string create_time { get; set; }

        /// <summary>
        /// 销售日期
        /// </summary>
        public string sale_time { get; set; }

        /// <summary>
        /// 销售数量
        /// </summary>
        public string total_qty { get; set; }

        /// <summary>
        /// 销售总金额
        /// </summary>
        public string wait_amt { get; set; }

        /// <summary>
        /// 支付总金额
        /// </summary>
        public string paid_amt { get; set; }

        /// <summary>
        /// 现金抹分金额
        /// </summary>
        public string reduce_cash_amt { get; set; }

        private bool showReduceCashAmt;

        /// <summary>
        /// 是否显示抹零
        /// </summary>
        public bool ShowReduceCashAmt
        {
            get { return showReduceCashAmt; }
            set { showReduceCashAmt = value; OnPropertyChanged("ShowReduceCashAmt"); }
        }

        /// <summary>
        /// Starts as an empty list, so Details is non-null until a caller assigns null; changes
        /// inside the list raise nothing, only replacing the whole list calls OnPropertyChanged.
        /// </summary>
        private List<OrderGoods> details = new List<OrderGoods>();

        /// <summary>
        /// 明细List
        /// </summary>
        public List<OrderGoods> Details
        {
            get { return details; }
            set { details = value; OnPropertyChanged("Details"); }
        }

        public ObservableCollection<OrderPays> pays = new ObservableCollection<OrderPays>();

        /// <summary>
        /// 支付List
        /// </summary>
        public ObservableCollection<OrderPays> Pays
        {
            get { return pays; }
            set
            {
                pays = value;
                // A null or empty list resets PayAmtStr to "0.00"; a non-empty list leaves
                // PayAmtStr as it was, so whoever assigns one must also set the total. The reset
                // runs before the Pays notification, so PayAmtStr is already current when that
                // fires.
                if (pays == null || pays.Count <= 0)
                {
                    PayAmtStr = "0.00";
                }
                OnPropertyChanged("Pays");
            }
        }

        private string payAmtStr = "";

        /// <summary>
        /// 支付总金额，页面显示
        /// </summary>
        public string PayAmtStr
        {
            get { return payAmtStr; }
            set { payAmtStr = value; OnPropertyChanged("PayAmtStr"); }
        }
    }
}
