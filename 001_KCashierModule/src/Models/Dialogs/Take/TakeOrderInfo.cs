/*
 * Wraps one row of a takeout order list: the order id, status, print count and the order object
 * returned by the service, plus a selection flag and the operations offered for the row.
 */
using K.Core.Models;
using K.Model.Responses;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs.Take
{
    /// <summary>
    /// 外卖订单列表的一行
    /// </summary>
    public class TakeOrderInfo : BaseModel
    {
        /// <summary>
        /// 订单号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 订单状态
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// 服务返回的订单
        /// </summary>
        public TakeOrderModel Order { get; set; }

        /// <summary>
        /// 已打印次数
        /// </summary>
        public string PrintCount { get; set; }

        /// <summary>
        /// Only IsSelectItem and Oper raise notifications. Id, Status, Order and PrintCount are
        /// auto-properties, so changing them after binding produces no change notice.
        /// </summary>
        private bool isSelectItem;
        /// <summary>
        /// 当前选中
        /// </summary>
        public bool IsSelectItem
        {
            get { return isSelectItem; }
            set { isSelectItem = value; OnPropertyChanged("IsSelectItem"); }
        }

        private ObservableCollection<TaskOrderOper> oper = new ObservableCollection<TaskOrderOper>();
        /// <summary>
        /// 可执行的操作
        /// </summary>
        public ObservableCollection<TaskOrderOper> Oper
        {
            get { return oper; }
            set { oper = value; OnPropertyChanged("Oper"); }
        }
    }
}
