/*
 * Supplies the list of refund plans a dialog offers, each with an image path, a name, a selection
 * flag and an index. Only IsSelect, Image and Name notify the view.
 */
using System.Collections.ObjectModel;
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs
{
    public class SelectRefundPlanModel : BaseModel
    {
        private ObservableCollection<ReturnPlanData> planList = new ObservableCollection<ReturnPlanData>();

        public ObservableCollection<ReturnPlanData> PlanList
        {
            get { return planList; }
            set { planList = value; OnPropertyChanged("PlanList"); }
        }
    }

    public class ReturnPlanData : BaseModel
    {
        /// <summary>
        /// Each item keeps its own flag, and nothing here clears the other items when one is
        /// selected, so callers must enforce single selection.
        /// </summary>
        private bool isSelect;

        /// <summary>
        ///  选中状态
        /// </summary>
        public bool IsSelect
        {
            get { return isSelect; }
            set { isSelect = value; OnPropertyChanged("IsSelect"); }
        }

        private string image;
        /// <summary>
        /// 图片
        /// </summary>
        public string Image
        {
            get { return image; }
            set { image = value; OnPropertyChanged("Image"); }
        }

        private string name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }

        public int Index { get; set; }
    }
}
