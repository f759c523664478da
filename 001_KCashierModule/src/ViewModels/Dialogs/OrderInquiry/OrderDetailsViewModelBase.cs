/*
 * Base for order-detail dialogs: when opened it copies the title, order number and member number
 * into DataModel, then calls the subclass's LoadDetail to fill it. Commands page through item
 * lines and payment entries by moving the current page one step, and Close raises RequestClose.
 * ShowError and CheckReprintPower are helpers for subclasses.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models.Dialogs.OrderInquiry;
using K.Controls.Properties;
using K.Core.ViewModels;
using K.Service;
using System;

namespace K.CashierModule.ViewModels.Dialogs.OrderInquiry
{
    /// <summary>
    /// 订单详情窗口的共同部分：打开时按订单号读取详情，上下翻明细、左右翻支付信息，关闭
    /// </summary>
    public abstract class OrderDetailsViewModelBase : BaseViewModel, IDialogAware
    {
        protected IDataService dataService;
        protected IDialogService dialogService;
        protected Print printService;

        public event Action<IDialogResult> RequestClose;

        public abstract string Title { get; }

        public OrderDetailsModel DataModel { get; set; }

        public DelegateCommand CloseCmd { get; set; }
        public DelegateCommand<string> PageCmd { get; set; }
        public DelegateCommand<string> PagePayCmd { get; set; }

        protected OrderDetailsViewModelBase(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            printService = containerExtension.Resolve<Print>();
            DataModel = new OrderDetailsModel();
            CloseCmd = new DelegateCommand(() => Close(ButtonResult.Cancel));
            // "up" asks for the previous page and "down" for the next (page 3 with "down" calls
            // ShowItemPage(4)); any other parameter re-requests the current page.
            PageCmd = new DelegateCommand<string>(t => DataModel.ShowItemPage(DataModel.CurrentListPage + (t == "up" ? -1 : t == "down" ? 1 : 0)));
            PagePayCmd = new DelegateCommand<string>(t => DataModel.ShowPayPage(DataModel.CurrentPayPage + (t == "left" ? -1 : t == "right" ? 1 : 0)));
        }

        /// <summary>
        /// 读取订单详情
        /// </summary>
        protected abstract void LoadDetail();

        /// <summary>
        /// 服务调用失败时显示的信息
        /// </summary>
        protected void ShowError(string msg)
        {
            DataModel.IsError = true;
            // A null or empty message falls back to the request-timed-out, check-network text.
            DataModel.Message = string.IsNullOrEmpty(msg) ? Lang.tip_request_timed_out_check_network : msg;
        }

        /// <summary>
        /// 重打权限：需要授权时弹出授权窗口
        /// </summary>
        protected bool CheckReprintPower()
        {
            bool isAuth = false;
            var power = dataService.GetUserPower(K.Core.Common.GlobalClass.User.Token, "order_print_previous");
            // Operate "0" means authorization is required, so the AuthorizeDialog is shown with
            // the backend's auth_name. isAuth is read only after ShowDialog returns, so only a
            // result delivered by then counts.
            if (power?.Data?.operate == "0")
            {
                dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type=order_print_previous&value=&name={power?.Data?.auth_name}"), drs =>
                {
                    isAuth = drs.Result == ButtonResult.Yes;
                });
            }
            else
            {
                // Any other operate value grants reprint when Data exists; a null response or Data
                // denies it.
                isAuth = power?.Data != null;
            }
            return isAuth;
        }

        protected void Close(ButtonResult result)
        {
            RequestClose?.Invoke(new DialogResult(result));
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public virtual void OnDialogOpened(IDialogParameters parameters)
        {
            DataModel.Title = Title;
            DataModel.OrderId = parameters.GetValue<string>("orderid");
            DataModel.VipNo = parameters.GetValue<string>("vipno");
            // LoadDetail runs last so that subclasses can read OrderId and VipNo from DataModel.
            LoadDetail();
        }
    }
}
