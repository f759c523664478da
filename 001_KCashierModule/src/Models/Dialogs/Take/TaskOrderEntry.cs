/*
 * Holds one bindable list entry: an id, an icon string, a path geometry, a name, a quantity and a
 * check state, each notifying with its own property name when set.
 */
using K.Core.Models;

using System.Windows.Media;

namespace K.CashierModule.Models.Dialogs.Take
{
    public class TaskOrderEntry : BaseModel
    {
        private string id;
        /// <summary>
        /// 编号
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; OnPropertyChanged("Id"); }
        }
        private string icon;
        /// <summary>
        /// 小红点的图片
        /// </summary>
        public string Icon
        {
            get { return icon; }
            set { icon = value;OnPropertyChanged("Icon"); }
        }

        /// <summary>
        /// PathGeometry has no default and is independent of Icon, so an entry can carry an icon
        /// string, a geometry, both or neither.
        /// </summary>
        private Geometry _pathGeometry;

        public Geometry PathGeometry
        {
            get { return _pathGeometry; }
            set { _pathGeometry = value; OnPropertyChanged("PathGeometry"); }
        }   

        private string name;
        /// <summary>
        /// 操作者名字
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }
        private string qty;
        /// <summary>
        /// 退货数量
        /// </summary>
        public string Qty
        {
            get { return qty; }
            set
            {
                qty = value;
                OnPropertyChanged("Qty");
            }
        }
        /// <summary>
        /// 勾选状态
        /// </summary>
        private bool check;

        public bool Check
        {
            get { return check; }
            set { check = value; OnPropertyChanged("Check"); }
        }
    }
}
