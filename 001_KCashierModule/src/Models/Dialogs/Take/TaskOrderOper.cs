using K.Core.Models;

namespace K.CashierModule.Models.Dialogs.Take
{
    /// <summary>
    /// 外卖订单上的一个操作按钮（Id "98" 为打印）
    /// </summary>
    public class TaskOrderOper : BaseModel
    {
        /// <summary>
        /// 操作编号，作为 GetTakeoutOrderChange 的 operate 发送
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 所属订单号
        /// </summary>
        public string OrderId { get; set; }

        /// <summary>
        /// 按钮文字
        /// </summary>
        public string Name { get; set; }

        private string isPrintCountSum;
        /// <summary>
        /// 打印时带上的已打印次数
        /// </summary>
        public string IsPrintCountSum
        {
            get { return isPrintCountSum; }
            set { isPrintCountSum = value; OnPropertyChanged("IsPrintCountSum"); }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
