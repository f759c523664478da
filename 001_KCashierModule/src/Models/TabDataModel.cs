/*
 * One tab for binding, with a number, a name and a background brush; each setter stores its value
 * and then announces the change. IsAI is derived rather than stored.
 */
using K.Controls.Properties;
using K.Core.Models;
using System.Windows.Media;

namespace K.CashierModule.Models
{
    /// <summary>
    /// 页签model
    /// </summary>
    public class TabDataModel : BaseModel
    {
        /// <summary>
        /// 页签编号
        /// </summary>
        private string _tabNo;
        /// <summary>
        /// 页签名称
        /// </summary>
        private string _tabName;
        /// <summary>
        /// 页签背景
        /// </summary>
        private Brush _tabBackground;

        /// <summary>
        /// 页签编号
        /// </summary>
        public string TabNo
        {
            get { return _tabNo; }
            set
            {
                _tabNo = value;
                OnPropertyChanged("TabNo");
            }
        }
        /// <summary>
        /// 页签名称
        /// </summary>
        public string TabName
        {
            get { return _tabName; }
            set
            {
                _tabName = value;
                OnPropertyChanged("TabName");
            }
        }
        /// <summary>
        /// 页签背景
        /// </summary>
        public Brush TabBackground
        {
            get { return _tabBackground; }
            set
            {
                _tabBackground = value;
                OnPropertyChanged("TabBackground");
            }
        }
        /// <summary>
        /// 是否智能推荐页签
        /// </summary>
        public bool IsAI
        {
            // Compared on every read with the localized label from Lang, so a tab counts only if
            // its name matches that text in the current language. Setting TabName raises
            // notification for TabName alone, not for IsAI.
            get { return TabName == Lang.bt_discerning_recommendation; }
        }
    }
}
