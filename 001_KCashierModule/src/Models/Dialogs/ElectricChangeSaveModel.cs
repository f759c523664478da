/*
 * Holds the bindable state of a balance top-up dialog: a phone number, the current balance, the
 * top-up amount, saved change, the balance after top-up, the index of the amount being entered and
 * two busy flags. It also holds a list of ChangeModel entries, each pairing an amount and an index
 * with a selection flag. All amounts and indexes are strings and the class does no arithmetic, so
 * derived figures such as AfterBalance hold exactly what a caller assigns. Each setter on
 * ElectricChangeSaveModel notifies through BaseModel's OnPropertyChanged.
 */
using K.Core;
using K.Core.Models;
using K.Service;
using System;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs
{
    public class ElectricChangeSaveModel : BaseModel
    {
        #region 页面相关

        private string tel;
        /// <summary>
        /// 手机号
        /// </summary>
        public string Tel
        {
            get => tel;
            set
            {
                tel = value;
                OnPropertyChanged("Tel");
            }
        }

        private string changeBalance;
        /// <summary>
        /// 当前电子卡号余额
        /// </summary>
        public string ChangeBalance
        {
            get => changeBalance;
            set
            {
                changeBalance = value;
                OnPropertyChanged("ChangeBalance");
            }
        }

        private string changeAmount;
        /// <summary>
        /// 本次充值金额
        /// </summary>
        public string ChangeAmount
        {
            get => changeAmount;
            set
            {
                changeAmount = value;
                OnPropertyChanged("ChangeAmount");
            }
        }

        /// <summary>
        /// Neither collection has an initializer, so both are null until assigned, and code that
        /// reads Amount_list or Balance_list before then must handle null.
        /// </summary>
        private ObservableCollection<ChangeModel> _amount_list;
        /// <summary>
        /// 金额集
        /// </summary>
        public ObservableCollection<ChangeModel> Amount_list
        {
            get { return _amount_list; }
            set { _amount_list = value; OnPropertyChanged("Amount_list"); }
        }

        private ObservableCollection<string> _balance_list;
        /// <summary>
        /// 余额集
        /// </summary>
        public ObservableCollection<string> Balance_list
        {
            get { return _balance_list; }
            set { _balance_list = value; OnPropertyChanged("Balance_list"); }
        }

        private string saveChange;
        /// <summary>
        /// 存零存金额
        /// </summary>
        public string SaveChange
        {
            get => saveChange;
            set
            {
                saveChange = value;
                OnPropertyChanged("SaveChange");
            }
        }

        /// <summary>
        /// The index is held as text, like ChangeModel.Index, so any comparison between them is a
        /// string comparison.
        /// </summary>
        private string _currentIndex;
        /// <summary>
        /// 当前输入金额序号
        /// </summary>
        public string CurrentIndex
        {
            get { return _currentIndex; }
            set { _currentIndex = value; OnPropertyChanged("CurrentIndex"); }
        }

        private string afterBalance;
        /// <summary>
        /// 充值后金额
        /// </summary>
        public string AfterBalance
        {
            get => afterBalance;
            set
            {
                afterBalance = value;
                OnPropertyChanged("AfterBalance");
            }
        }

        /// <summary>
        /// The two busy flags are independent: setting one leaves the other unchanged.
        /// </summary>
        private bool _isWaitCancel;
        /// <summary>
        /// 正在取消
        /// </summary>
        public bool IsWaitCancel
        {
            get => _isWaitCancel;
            set
            {
                _isWaitCancel = value;
                OnPropertyChanged("IsWaitCancel");
            }
        }

        private bool isWait;
        /// <summary>
        /// 是否在加载中
        /// </summary>
        public bool IsWait
        {
            get { return isWait; }
            set { isWait = value; OnPropertyChanged("IsWait"); }
        }
        #endregion
    }

    /// <summary>
    /// Only Check notifies on change. Money and Index are plain auto-properties, so replacing them
    /// after a view has read them is not announced.
    /// </summary>
    public class ChangeModel : BaseModel
    {
        private bool _check;
        /// <summary>
        /// 是否选择
        /// </summary>
        public bool Check
        {
            get => _check;
            set
            {
                _check = value;
                OnPropertyChanged("Check");
            }
        }

        /// <summary>
        /// 金额
        /// </summary>
        public string Money { get; set; }

        /// <summary>
        /// 下标
        /// </summary>
        public string Index { get; set; }
    }
}
