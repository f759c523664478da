/*
 * Holds the state a WPF customer-facing second screen binds to: window visibility, a welcome line,
 * the item and payment tables with their totals, a receipt QR block, member details, image panels
 * and theme colours. All of it is plain auto-properties, and the PropertyChanged weaving requested
 * by [AddINotifyPropertyChangedInterface] adds change notification to each setter. Code that fills
 * the model only assigns values, and the bound view updates. ItemInfo is the row type for the item
 * table.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using Newtonsoft.Json;
using PropertyChanged;

namespace K.DoubleScreenModule.Models
{
    [AddINotifyPropertyChangedInterface]
    public class SecondaryScreenModel: INotifyPropertyChanged
    {
        #region 属性

        #region 主窗体设置

        public bool WindowVis { get; set; }

        #endregion

        #region 上部分

        public string WelcomeStr { get; set; }

        #endregion

        #region 中间部分

        /// <summary>
        /// 表格
        /// </summary>
        public bool ShowGoodsList { get; set; }
        /// <summary>
        /// Collections start empty rather than null, so a binding has a list at once. Adding or
        /// removing items notifies through the collection itself, while assigning a new collection
        /// notifies through the property.
        /// </summary>
        public ObservableCollection<ItemInfo> ItemList { get; set; } = new ObservableCollection<ItemInfo>();
        public ItemInfo CurrentSelectItem { get; set; }
        /// <summary>
        /// 付款记录表格
        /// </summary>
        public ObservableCollection<K.Model.Responses.ScreenPayInfo> PayList { get; set; } = new ObservableCollection<K.Model.Responses.ScreenPayInfo>();

        public bool ShowPayList { get; set; }
        /// <summary>
        /// Totals are kept as already formatted text, so the screen shows exactly the string
        /// assigned. The defaults show a zero count and zero amounts with two decimals until a sale
        /// sets them.
        /// </summary>
        public string TotalQty { get; set; } = "0";
        public string TotalAmt { get; set; } = "0.00";
        public string TotalPromoteAmt { get; set; } = "0.00";
        public string NeedPay { get; set; } = "0.00";
        public string ChangeZero { get; set; } = "0";
        public string WaitAmtDes { get; set; } = "应付";

        #region 小票二维码相关

        public string MiniTitle { get; set; }
        public string MiniSubTitle { get; set; }
        public string MiniImage { get; set; }
        /// <summary>
        /// 是否显示小票二维码
        /// </summary>
        public bool ShowMini { get; set; }

        #endregion

        #endregion

        #region 右边

        #region 会员信息

        public bool ShowVip { get; set; }
        public string Mobile { get; set; }
        public ObservableCollection<string> PreferentialList { get; set; } = new ObservableCollection<string>();
        public string Intergral { get; set; }
        public string BalanceAmt { get; set; }

        #endregion

        #region 是否显示小图

        /// <summary>
        /// Uses the WPF Visibility enum rather than a bool, so it can bind straight to an element's
        /// Visibility without a converter. It starts as Visible, the enum's zero value.
        /// </summary>
        public Visibility ShowSmallImage { get; set; }

        #endregion

        #region 是否显示大图

        public Visibility ShowBigImage { get; set; }

        /// <summary>
        /// 大图列表
        /// </summary>
        public ObservableCollection<string> ImgList { get; set; } = new ObservableCollection<string>();
        /// <summary>
        /// 是否自动播放
        /// </summary>
        public bool IsAutoPlay { get; set; } = true;
        /// <summary>
        /// 跨栏数
        /// </summary>
        public int RowSpanCount { get; set; } = 1;
        /// <summary>
        /// 自动播放间隔时间
        /// </summary>
        public TimeSpan ImgInterval { get; set; } = TimeSpan.FromSeconds(5);

        #endregion

        #endregion

        public string SecondaryIcon { get; set; }

        #region 主题

        //客显主题背景色
        public string SpcrBackground { get; set; } = "#FFFFFF";
        //客显主题字体色
        public string TbcrForeground { get; set; } = "#666666";

        #endregion

        #endregion

        #region 构造函数

        public SecondaryScreenModel()
        {
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event with the given arguments; the null-conditional call does nothing when
        /// no view is subscribed.
        /// </summary>
        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }

    #region Model

    /// <summary>
    /// One row of ItemList. Price, quantity and amount are display text like the totals, and every
    /// property notifies through the same weaving.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class ItemInfo : INotifyPropertyChanged
    {
        public bool IsCheck { get; set; }
        public string Name { get; set; }
        public string Price { get; set; }
        public string Qty { get; set; }
        public string Amt { get; set; }
        public string Unit { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }

    }
    #endregion
}
