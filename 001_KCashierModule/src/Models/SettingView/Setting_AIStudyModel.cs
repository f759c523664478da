/*
 * Models an AI study settings view: a list of StudyData rows plus display flags and a text.
 * StudyData is one row, holding a check flag, a folder path, a device type and string identifiers;
 * each of its setters reports the change through OnPropertyChanged. The view model starts with an
 * empty list, so rows can be added at once. Assigning Learnings swaps the whole collection and
 * notifies, while adding or removing items in place relies on ObservableCollection's own
 * collection-change events.
 */
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.SettingView
{
    public class Setting_AIStudyModel : BaseModel
    {
        /// <summary>
        /// Learnings can still be set to null through the property; only the constructor gives it a
        /// non-null start.
        /// </summary>
        private ObservableCollection<StudyData> learnings;
        /// <summary>
        /// 学习数据
        /// </summary>
        public ObservableCollection<StudyData> Learnings
        {
            get { return learnings; }
            set
            {
                learnings = value;
                OnPropertyChanged("Learnings");
            }
        }

        private bool isShowData;
        /// <summary>
        /// 是否显示数据
        /// </summary>
        public bool IsShowData
        {
            get => isShowData;
            set { isShowData = value; OnPropertyChanged("IsShowData"); }
        }

        private bool isShowBottonThickness;
        /// <summary>
        /// 是否显示底部边框
        /// </summary>
        public bool IsShowBottonThickness
        {
            get => isShowBottonThickness;
            set { isShowBottonThickness = value; OnPropertyChanged("IsShowBottonThickness"); }
        }

        private string contentText;
        /// <summary>
        /// 文本
        /// </summary>
        public string ContentText
        {
            get => contentText;
            set { contentText = value; OnPropertyChanged("ContentText"); }
        }
        /// <summary>
        /// Assigns through the property rather than the field, so the initial empty collection also
        /// goes through OnPropertyChanged.
        /// </summary>
        public Setting_AIStudyModel()
        {
            Learnings = new ObservableCollection<StudyData>();
        }
    }
    public class StudyData : BaseModel
    {
        private string index;
        public string Index
        {
            get => index;
            set { index = value; OnPropertyChanged("Index"); }
        }


        private string branchIdAndPosId;
        public string BranchIdAndPosId
        {
            get => branchIdAndPosId;
            set { branchIdAndPosId = value; OnPropertyChanged("BranchIdAndPosId"); }
        }

        private string posId;
        public string PosId
        {
            get => posId;
            set { posId = value; OnPropertyChanged("PosId"); }
        }


        /// <summary>
        /// Check is a plain stored flag per row; nothing here links it to other rows or to the
        /// parent list.
        /// </summary>
        private bool check;
        public bool Check
        {
            get => check;
            set { check = value; OnPropertyChanged("Check"); }
        }

        private string filePath;
        /// <summary>
        /// 文件夹路径
        /// </summary>
        public string FilePath
        {
            get => filePath;
            set { filePath = value; OnPropertyChanged("FilePath"); }
        }

        private string devicesType;
        /// <summary>
        /// 设备类型
        /// </summary>
        public string DevicesType
        {
            get => devicesType;
            set { devicesType = value; OnPropertyChanged("DevicesType"); }
        }
    }
}
