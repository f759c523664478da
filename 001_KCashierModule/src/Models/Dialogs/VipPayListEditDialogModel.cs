/*
 * Holds the bindable state of a member-payment refund edit dialog: row height, a tip message with
 * its status text, refund amounts, the chosen refund method and the list of payment detail rows.
 * Every setter stores its value and raises OnPropertyChanged under the property's name. Amounts
 * are kept as strings, so any parsing, arithmetic or formatting happens in the code that sets or
 * reads them.
 */
using K.Core.Models;
using System.Collections.ObjectModel;
using K.Core.Tools;

namespace K.CashierModule.Models.Dialogs
{
    public class VipPayListEditDialogModel : BaseModel
    {
        /// <summary>
        /// Row height defaults to 30 and changes only when assigned.
        /// </summary>
        private double rowHeight = 30;
        public double RowHeight
        {
            get { return rowHeight; }
            set
            {
                rowHeight = value;
                OnPropertyChanged("RowHeight");
            }
        }
   
        private bool showTip;
        /// <summary>
        /// 是否显示提示
        /// </summary>
        public bool ShowTip
        {
            get { return showTip; }
            set
            {
                showTip = value;
                OnPropertyChanged("ShowTip");
            }
        }

        private string tipTxt;
        /// <summary>
        /// 提示内容
        /// </summary>
        public string TipTxt
        {
            get { return tipTxt; }
            set
            {
                tipTxt = value;
                OnPropertyChanged("TipTxt");
            }
        }

        /// <summary>
        /// Typed as string; the view receives whatever text is assigned, with no conversion in this
        /// class.
        /// </summary>
        string _isNotifySuccess;
        /// <summary>
        /// 提示是否成功
        /// </summary>
        public string IsNotifySuccess
        {
            get { return _isNotifySuccess; }
            set
            {
                _isNotifySuccess = value;
                OnPropertyChanged("IsNotifySuccess");
            }
        }

    
         /// <summary>
         /// Defaults to false. Nothing here links it to the amounts or the payment list.
         /// </summary>
         private bool isCoupon;
        /// <summary>
        /// 是否消费卷退货
        /// </summary>
        public bool IsCoupon
        {
            get { return isCoupon; }
            set
            {
                isCoupon = value;
                OnPropertyChanged("IsCoupon");
            }
        }

        private string totalAmt;
        /// <summary>
        /// 总退货金额
        /// </summary>
        public string TotalAmt
        {
            get { return totalAmt; }
            set
            {
                totalAmt = value;
                OnPropertyChanged("TotalAmt");
            }
        }
        private string disAmt;
        /// <summary>
        /// 优惠退货金额
        /// </summary>
        public string DisAmt
        {
            get { return disAmt; }
            set
            {
                disAmt = value;
                OnPropertyChanged("DisAmt");
            }
        }

        /// <summary>
        /// Each amount property starts null because none has an initializer, so a bound field stays
        /// empty until the caller fills it.
        /// </summary>
        private string sumAmt;
        /// <summary>
        /// 应退金额
        /// </summary>
        public string SumAmt
        {
            get { return sumAmt; }
            set
            {
                sumAmt = value;
                OnPropertyChanged("SumAmt");
            }
        }

         /// <summary>
         /// Kept apart from SumAmt so the two amounts can be compared. Nothing in this class
         /// compares them or keeps them in step.
         /// </summary>
         private string specSumAmt;
        /// <summary>
        /// 特使用金额,为了判断退款是否金额不一致
        /// </summary>
        public string SpecSumAmt
        {
            get { return specSumAmt; }
            set
            {
                specSumAmt = value;
                OnPropertyChanged("SpecSumAmt");
            }
        }
        /// <summary>
        /// Starts as an empty string rather than null, so equality checks against a refund method
        /// name work before anything is chosen.
        /// </summary>
        string curSelectPayName=string.Empty;
        /// <summary>
        /// 当前选择退款方式
        /// </summary>
        public string CurSelectPayName
        {
            get { return curSelectPayName; }
            set
            {
                curSelectPayName = value;
                OnPropertyChanged("CurSelectPayName");
            }
        }

        /// <summary>
        /// Starts empty. Items added to it are announced by the collection's own events, while
        /// replacing the whole collection raises PayList.
        /// </summary>
        ObservableCollection<PayVipPayDetailModel> payList=new ObservableCollection<PayVipPayDetailModel>();
        /// <summary>
        /// 支付方式
        /// </summary>
        public ObservableCollection<PayVipPayDetailModel> PayList
        {
            get { return payList; }
            set
            {
                payList = value;
                OnPropertyChanged("PayList");
            }
        }
      
    }
}
