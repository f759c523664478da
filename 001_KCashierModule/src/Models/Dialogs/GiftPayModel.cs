/*
 * Extends CustomPayModel with the state a card-based dialog binds to: a card number, a
 * manager-mode flag and step, border and text colors, an error message with its height and wait
 * time, and flags for the left-hand card-reading and member panels. Because it derives from
 * CustomPayModel, constructing it also runs the base class's resource lookups. Its own
 * giftNoSelectForColor initializer reads Application.Current.Resources as well. Full setters
 * notify through OnPropertyChanged, while ManagerGiftUIHeight, CurStepStatus and
 * IsActualPayAmtEndabed are auto-properties that do not; IsActualPayAmtEndabed starts true.
 */
using K.Core;
using K.Service;
using K.Controls.Properties;
using K.Core.Tools;
using System.Windows;
using K.Core.Common;
using Mapster;
using Newtonsoft.Json;

namespace K.CashierModule.Models.Dialogs
{
    public class GiftPayModel : CustomPayModel
    {
        /// <summary>
        /// Defaults: manager mode is off, the error area height is 0, and both left-hand panels are
        /// hidden.
        /// </summary>
        private bool isMangerGift = false;
        private int errorUIHeight = 0;
        private bool isShowReadCard = false;
        private bool isShowVip = false;

        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        string giftNo = "";
        /// <summary>
        /// 充值卡
        /// </summary>
        public string GiftNo
        {
            get => giftNo;
            set
            {
                giftNo = value;
                OnPropertyChanged("GiftNo");
            }
        }

        /// <summary>
        /// 是否管理模式赠送
        /// </summary>
        public bool IsMangerGift
        {
            get => isMangerGift;
            set
            {
                isMangerGift = value;
                OnPropertyChanged("IsMangerGift");
            }
        }
        /// <summary>
        /// 管理赠送中的高度
        /// </summary>
        public int ManagerGiftUIHeight { get; set; }

        /// <summary>
        /// 当前管赠步骤
        /// </summary>
        public ManagerGiftStepStatus CurStepStatus { get; set; }

        /// <summary>
        /// Colors are kept as hex strings, "#ED7C32" for the card border and "#FFFFFF" for the card
        /// text. The selection color comes from the TxtFoucsForBrush resource, converted with
        /// ToString.
        /// </summary>
        string giftBackBorderColor = "#ED7C32";
        /// <summary>
        /// 卡号边框颜色
        /// </summary>
        public string GiftBackBorderColor
        {
            get => giftBackBorderColor;
            set
            {
                giftBackBorderColor = value;
                OnPropertyChanged("GiftBackBorderColor");
            }
        }

        string giftNoForColor = "#FFFFFF";
        /// <summary>
        /// 充值卡热点颜色
        /// </summary>
        public string GiftNoForColor
        {
            get => giftNoForColor;
            set
            {
                giftNoForColor = value;
                OnPropertyChanged("GiftNoForColor");
            }
        }

        string giftNoSelectForColor = System.Windows.Application.Current.Resources["TxtFoucsForBrush"].ToString();
        /// <summary>
        /// 充值卡选择色
        /// </summary>
        public string GiftNoSelectForColor
        {
            get => giftNoSelectForColor;
            set
            {
                giftNoSelectForColor = value;
                OnPropertyChanged("GiftNoSelectForColor");
            }
        }

        private string errorText = "";
        /// <summary>
        /// 错误消息
        /// </summary>
        public string ErrorText
        {
            get => errorText;
            set
            {
                errorText = value;
                OnPropertyChanged("ErrorText");
            }
        }

        private string okText = "确定";
        /// <summary>
        /// 确定文字
        /// </summary>
        public string OKText
        {
            get => okText;
            set
            {
                okText = value;
                OnPropertyChanged("OKText");
            }
        }

        /// <summary>
        /// Height of the error area. It is 0 by default, and nothing in this class changes it when
        /// ErrorText is set.
        /// </summary>
        public int ErrorUIHeight
        {
            get => errorUIHeight;
            set
            {
                errorUIHeight = value;
                OnPropertyChanged("ErrorUIHeight");
            }
        }

        /// <summary>
        /// Starts at 5, and the class does not count it down itself.
        /// </summary>
        int waitSecond = 5;
        /// <summary>
        /// 异常页等待
        /// </summary>
        public int WaitSecond
        {
            get => waitSecond;
            set
            {
                waitSecond = value;
                OnPropertyChanged("WaitSecond");
            }
        }
        #region 清算页面展示左侧控制
        /// <summary>
        /// 左侧读卡区域
        /// </summary>
        public bool IsShowReadCard
        {
            get => isShowReadCard;
            set
            {
                isShowReadCard = value;
                OnPropertyChanged("IsShowReadCard");
            }
        }
        /// <summary>
        /// 左侧vip区域
        /// </summary>
        public bool IsShowVip
        {
            get => isShowVip;
            set
            {
                isShowVip = value;
                OnPropertyChanged("IsShowVip");
            }
        }

        /// <summary>
        /// 赠送
        /// </summary>
        public bool IsActualPayAmtEndabed { get; set; } = true;


        #endregion
    }
}
