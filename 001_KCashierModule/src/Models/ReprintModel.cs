/*
 * Holds what a receipt reprint screen shows and edits: query text, status texts, display flags,
 * close-button layout and the list of reprintable orders, with each setter raising
 * OnPropertyChanged under its own name. The type runs no query itself; outside code fills
 * ReprintOrders and toggles IsShowWait and the other flags around its work.
 */
using K.Core.Models;
using System.Collections.ObjectModel;
using System.Windows;

namespace K.CashierModule.Models
{
    /// <summary>
    /// 重打小票界面的数据
    /// </summary>
    public class ReprintModel : BaseModel
    {
        private string _txt;
        /// <summary>
        /// 查询的单号/卡号
        /// </summary>
        public string Txt
        {
            get { return _txt; }
            set { _txt = value; OnPropertyChanged("Txt"); }
        }

        private string _cardMode;
        /// <summary>
        /// 读卡方式
        /// </summary>
        public string CardMode
        {
            get { return _cardMode; }
            set { _cardMode = value; OnPropertyChanged("CardMode"); }
        }

        private string _msg;
        /// <summary>
        /// 提示信息
        /// </summary>
        public string Msg
        {
            get { return _msg; }
            set { _msg = value; OnPropertyChanged("Msg"); }
        }

        private string _maxDateInfo;
        /// <summary>
        /// 可重打的最大天数说明
        /// </summary>
        public string MaxDateInfo
        {
            get { return _maxDateInfo; }
            set { _maxDateInfo = value; OnPropertyChanged("MaxDateInfo"); }
        }

        private bool _isJump;
        /// <summary>
        /// 是否可跳转到订单查询
        /// </summary>
        public bool IsJump
        {
            get { return _isJump; }
            set { _isJump = value; OnPropertyChanged("IsJump"); }
        }

        /// <summary>
        /// Defaults to false, so nothing shows as waiting until it is set.
        /// </summary>
        private bool _isShowWait;
        public bool IsShowWait
        {
            get { return _isShowWait; }
            set { _isShowWait = value; OnPropertyChanged("IsShowWait"); }
        }

        /// <summary>
        /// Defaults to false like every bool here.
        /// </summary>
        private bool _showReadCard;
        public bool ShowReadCard
        {
            get { return _showReadCard; }
            set { _showReadCard = value; OnPropertyChanged("ShowReadCard"); }
        }

        /// <summary>
        /// Defaults to 0 until assigned.
        /// </summary>
        private double _btnCloseWidth;
        public double BtnCloseWidth
        {
            get { return _btnCloseWidth; }
            set { _btnCloseWidth = value; OnPropertyChanged("BtnCloseWidth"); }
        }

        /// <summary>
        /// Thickness is a struct, so the default is a zero margin on every side rather than null.
        /// </summary>
        private Thickness _btnCloseMargin;
        public Thickness BtnCloseMargin
        {
            get { return _btnCloseMargin; }
            set { _btnCloseMargin = value; OnPropertyChanged("BtnCloseMargin"); }
        }

        /// <summary>
        /// Starts empty, so callers may clear and add rows without assigning a collection; adding
        /// or removing rows raises the collection's own events, while replacing it raises the
        /// ReprintOrders change.
        /// </summary>
        private ObservableCollection<ReprintOrder> _reprintOrders = new ObservableCollection<ReprintOrder>();
        /// <summary>
        /// 可重打的订单
        /// </summary>
        public ObservableCollection<ReprintOrder> ReprintOrders
        {
            get { return _reprintOrders; }
            set { _reprintOrders = value; OnPropertyChanged("ReprintOrders"); }
        }
    }
}
