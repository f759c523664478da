/*
 * Holds the bindable state of an integral-adjustment dialog: a member query step, inputs for an
 * integral value and remarks with their error texts, and a completion step with its own title,
 * button text and brush. IsShowQuery is the one setter with a side effect. Any assignment to it
 * also sets IsFrist to false, so the first-time flag is cleared as soon as that property is set.
 * Text defaults come from Lang, and the completion brush comes from Application.Current.Resources,
 * both read at construction.
 */
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Core.Models;
using System.Windows;
using System.Windows.Media;

namespace K.CashierModule.Models.Dialogs.Vip
{
    public class VipIntegrAldjustModel : BaseModel
    {
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        private string title = Lang.label_integral_increase_or_decrease;
        /// <summary>
        /// 完成的文案
        /// </summary>
        public string CompleteTitle
        {
            get
            {
                return _completeTitle;
            }
            set
            {
                _completeTitle = value;
                OnPropertyChanged("CompleteTitle");
            }
        }

        /// <summary>
        /// 完成按键
        /// </summary>
        public string CompleteButtonContent
        {
            get
            {
                return _completeButtonContent;
            }
            set
            {
                _completeButtonContent = value;
                OnPropertyChanged("CompleteButtonContent");
            }
        }


        /// <summary>
        /// The completion title and button text are fixed at construction from Lang. They are not
        /// recomputed when SelectType changes, so callers that switch the type must set them as
        /// well.
        /// </summary>
        private string _completeTitle = Lang.label_increased;
        private string _completeButtonContent = Lang.tip_enter_credits;

        public bool IsShowReadCard
        {
            get
            {
                return isShowReadCard;
            }
            set
            {
                isShowReadCard = value;
                OnPropertyChanged("IsShowReadCard");
            }
        }
        public bool IsShowVirtualKeyboard
        {
            get
            {
                return isShowVirtualKeyboard;
            }
            set
            {
                isShowVirtualKeyboard = value;
                OnPropertyChanged("IsShowVirtualKeyboard");
            }
        }
        private bool isShowReadCard;
        private bool isShowVirtualKeyboard;

        public double TxtWidth
        {
            get
            {
                return txtWidth;
            }
            set
            {
                txtWidth = value;
                OnPropertyChanged("TxtWidth");
            }
        }
        private double txtWidth = 560;



        public Brush CompleteBrush
        {
            get
            {
                return _completeBrush;
            }
            set
            {
                _completeBrush = value;
                OnPropertyChanged("CompleteBrush");
            }
        }
        /// <summary>
        /// This direct cast runs at construction. A missing resource key leaves CompleteBrush null,
        /// and a resource that is not a Brush throws InvalidCastException.
        /// </summary>
        private Brush _completeBrush = (Brush)Application.Current.Resources["F1C87FFBrush"];




        public bool IsFrist
        {
            get
            {
                return isFrist;
            }
            set
            {
                isFrist = value;
                OnPropertyChanged("IsFrist");
            }
        }
        private bool isFrist = true;

        /// <summary>
        /// 当前是积分增加还是减少
        /// </summary>
        public string SelectType
        {
            get
            {
                return selectType;
            }
            set
            {
                selectType = value;
                OnPropertyChanged("SelectType");
            }
        }
        /// <summary>
        /// SelectType is a string code starting at "0", and nothing here checks which codes are
        /// allowed.
        /// </summary>
        private string selectType = "0";

        public bool IsComplete
        {
            get
            {
                return isComplete;
            }
            set
            {
                isComplete = value;
                OnPropertyChanged("IsComplete");
            }
        }
        private bool isComplete;
        public bool IsShowQuery
        {
            get
            {
                return isShowQuery;
            }
            set
            {
                isShowQuery = value;
                // IsFrist is set to false, with its own notification, before IsShowQuery's
                // notification, even when the new value is true. Field initialization bypasses
                // this setter, which is why isShowQuery and isFrist can both start true.
                IsFrist = false;
                OnPropertyChanged("IsShowQuery");
            }
        }
        private bool isShowQuery = true;

        public string QueryTxt
        {
            get
            {
                return queryTxt;
            }
            set
            {
                queryTxt = value;
                OnPropertyChanged("QueryTxt");
            }
        }
        public string QueryTxtErr
        {
            get
            {
                return queryTxtErr;
            }
            set
            {
                queryTxtErr = value;
                OnPropertyChanged("QueryTxtErr");
            }
        }

        private string queryTxt;
        private string queryTxtErr;

        /// <summary>
        /// TxtInput is separate from QueryTxt, InputIntegral and InputRemarks, and no setter copies
        /// text between them.
        /// </summary>
        public string TxtInput
        {
            get
            {
                return txtInput;
            }
            set
            {
                txtInput = value;
                OnPropertyChanged("TxtInput");
            }
        }
        /// <summary>
        /// InputIntegral_Error is backed by _integralAdd_Error. Because the names differ, a search
        /// for one will not find the other.
        /// </summary>
        public string InputIntegral_Error
        {
            get
            {
                return _integralAdd_Error;
            }
            set
            {
                _integralAdd_Error = value;
                OnPropertyChanged("InputIntegral_Error");
            }
        }

        public string IntegralStr
        {
            get
            {
                return _integralStr;
            }
            set
            {
                _integralStr = value;
                OnPropertyChanged("IntegralStr");
            }
        }
        /// <summary>
        /// IntegralStr starts from a Lang label and, like CompleteTitle, is not updated by
        /// SelectType.
        /// </summary>
        private string _integralStr = Lang.label_add_integral;

        /// <summary>
        /// InputIntegral is text, so parsing and sign handling happen outside this model.
        /// InputIntegral_Error holds only what a caller writes.
        /// </summary>
        public string InputIntegral
        {
            get
            {
                return inputIntegral;
            }
            set
            {
                inputIntegral = value;
                OnPropertyChanged("InputIntegral");
            }
        }

        public string InputRemarks
        {
            get
            {
                return inputRemarks;
            }
            set
            {
                inputRemarks = value;
                OnPropertyChanged("InputRemarks");
            }
        }

        public string InputRemarks_Error
        {
            get
            {
                return _inputRemarks_Error;
            }
            set
            {
                _inputRemarks_Error = value;
                OnPropertyChanged("InputRemarks_Error");
            }
        }

        public VipInfo VipInfo
        {
            get
            {
                return vipInfo;
            }
            set
            {
                vipInfo = value;
                OnPropertyChanged("VipInfo");
            }
        }

        private string txtInput;
        private string _integralAdd_Error;
        /// <summary>
        /// vipInfo is created at construction, so VipInfo is non-null until a caller assigns null.
        /// </summary>
        private VipInfo vipInfo = new VipInfo();

        public int VipInfoRowsCount
        {
            get
            {
                return vipInfoRowsCount;
            }
            set
            {
                vipInfoRowsCount = value;
                OnPropertyChanged("VipInfoRowsCount");
            }
        }

        public int VipInfoColumnsCount
        {
            get
            {
                return vipInfoColumnsCount;
            }
            set
            {
                vipInfoColumnsCount = value;
                OnPropertyChanged("VipInfoColumnsCount");
            }
        }
        /// <summary>
        /// The row and column counts both default to 2. They are independent ints with no bounds
        /// check.
        /// </summary>
        private int vipInfoRowsCount = 2;
        private int vipInfoColumnsCount = 2;
        private string inputIntegral;
        private string inputRemarks;
        private string _inputRemarks_Error;
    }
}
