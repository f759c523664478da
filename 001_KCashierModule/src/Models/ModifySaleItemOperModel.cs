/*
 * Bindable state for picking a salesperson by typed number or barcode: the input, an error
 * message, a paged list of Saleman entries and the size of each picture tile. Paging values are
 * only stored here. Nothing in this class recalculates TotalPage or CurPage when the list changes.
 */
using K.CashierModule.Models.Dialogs;
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models
{
    public class ModifySaleItemOperModel : BaseModel
    {
        /// <summary>
        /// 输入的工号/条码
        /// </summary>
        private string inputOper;
        public string InputOper
        {
            get { return inputOper; }
            set { inputOper = value; OnPropertyChanged("InputOper"); }
        }

        private string errorMsg;

        public string ErrorMsg
        {
            get { return errorMsg; }
            set { errorMsg = value; OnPropertyChanged("ErrorMsg"); }
        }
        
        /// <summary>
        /// Created at construction so the list is not null at the start. Items added to it notify
        /// through the collection itself, while replacing the whole list goes through the setter.
        /// </summary>
        private ObservableCollection<Saleman> listSaleMan=new ObservableCollection<Saleman>();

        public ObservableCollection<Saleman> ListSaleMan
        {
            get { return listSaleMan; }
            set { listSaleMan = value; OnPropertyChanged("ListSaleMan"); }
        }

        /// <summary>
        /// 是否展示分页
        /// </summary>
        private bool isShowPage;

        public bool IsShowPage
        {
            get { return isShowPage; }
            set { isShowPage = value; OnPropertyChanged("IsShowPage"); }
        }

        /// <summary>
        /// 是否强制输入营业员
        /// </summary>
        private bool isMastInputSaleman;

        /// <summary>
        /// Defaults to false, so entering a salesperson stays optional until a caller sets it.
        /// </summary>
        public bool IsMastInputSaleman
        {
            get { return isMastInputSaleman; }
            set { isMastInputSaleman = value; OnPropertyChanged("IsMastInputSaleman"); }
        }

        /// <summary>
        /// 当前页
        /// </summary>
        private int curPage;

        /// <summary>
        /// CurPage starts at 0, not 1.
        /// </summary>
        public int CurPage
        {
            get { return curPage; }
            set { curPage = value; OnPropertyChanged("CurPage"); }
        }
        /// <summary>
        /// 每次展示最大个数
        /// </summary>
        private int pageSize = 12;

        /// <summary>
        /// Defaults to 12 entries per page.
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; OnPropertyChanged("PageSize"); }
        }
        /// <summary>
        /// 总页数
        /// </summary>
        private int totalPage;

        public int TotalPage
        {
            get { return totalPage; }
            set { totalPage = value; OnPropertyChanged("TotalPage"); }
        }

        /// <summary>
        /// The picture tile defaults to 150 wide and 127 high, kept as doubles so it can bind to
        /// layout sizes.
        /// </summary>
        private double borderW = 150;
        /// <summary>
        /// 营业员图片宽度
        /// </summary>
        public double BorderW
        {
            get { return borderW; }
            set { borderW = value; OnPropertyChanged("BorderW"); }
        }
        private double borderH = 127;
        /// <summary>
        /// 营业员图片高度
        /// </summary>
        public double BorderH
        {
            get { return borderH; }
            set { borderH = value; OnPropertyChanged("BorderH"); }
        }


    }
}
