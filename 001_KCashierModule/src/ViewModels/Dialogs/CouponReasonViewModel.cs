/*
 * Shows coupon details. OnDialogOpened reads a JSON string from the "data" parameter, restores '&'
 * characters that were encoded as "~#", and deserializes it into CouponsData. It then raises a
 * property change so the bound view refreshes. The close command raises RequestClose with a null
 * result.
 */
using J.Core.Commands;
using J.Wpf.Services.Dialogs;
using K.Core.ViewModels;
using K.CashierModule.Models;
using Newtonsoft.Json;
using System;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class CouponReasonViewModel : BaseViewModel, IDialogAware
    {
        #region ----命令处理 ---
        public DelegateCommand CloseCommand { get; set; }
        #endregion
        #region ---属性
        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return $"优惠券明细"; }
        }
        public CouponsModel CouponsData { get; set; }

        #endregion

        #region --- 构造&实现IDialogAware ---
        public CouponReasonViewModel(J.Core.Ioc.IContainerExtension containerExtension)
          : base(containerExtension)//一定要加这个构造函数，否则会提示eventAggregator为null
        {
            // Starts with an empty model, so bindings have a non-null source before the dialog
            // opens.
            CouponsData = new CouponsModel();

            //按钮初始化
            CloseCommand = new DelegateCommand(() => Close());
        }
        private void Close()
        {
            this.RequestClose?.Invoke(null);
        }
        #endregion

        #region ---实现IDialogAware
        /// <summary>
        /// 是否允许关闭
        /// </summary>
        /// <returns></returns>
        public bool CanCloseDialog()
        {
            return true;
        }
        /// <summary>
        /// 关闭时触发
        /// </summary>
        public void OnDialogClosed()
        {

        }
        /// <summary>
        /// 打开时触发
        /// </summary>
        /// <param name="parameters"></param>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            var jsonStr = parameters.GetValue<string>("data");
            // If "data" is missing or empty, the empty model from the constructor is kept.
            if (!string.IsNullOrEmpty(jsonStr))
            {
                jsonStr = jsonStr.Replace("~#", "&");
                CouponsData = JsonConvert.DeserializeObject<CouponsModel>(jsonStr);
                // CouponsData has a plain auto setter, so the change notification must be raised
                // here for the view to pick up the new object.
                OnPropertyChanged(nameof(CouponsData));
            }
        }
        /// <summary>
        /// 关闭时调用
        /// </summary>
        public event Action<IDialogResult> RequestClose;
        #endregion
    }
}
