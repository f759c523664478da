/*
 * Dialog that shows one stored-value plan. When it opens, it loads the plan by the "PlanID" and
 * "scene" parameters. ShowPlan then flattens the plan into PlanDetailsModel: the plan title, the
 * bonus points, and the first-time and periodic gift amounts with their coupon lists. It also sets
 * flags that say which sections have content. The close command ends the dialog with no result.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs.Recharge;
using K.Controls.Properties;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using System;
using System.Collections.ObjectModel;

namespace K.CashierModule.ViewModels.Dialogs.Recharge
{
    /// <summary>
    /// 储值方案详情：赠送积分、首次赠送、周期赠送与赠送优惠券
    /// </summary>
    public class PlanDetailsViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// Resolved once in the constructor and used only when the dialog opens.
        /// </summary>
        private IDataService dataService;

        public event Action<IDialogResult> RequestClose;

        public string Title => Lang.label_query_vip_charge_result;

        public PlanDetailsModel DataModel { get; set; }

        public DelegateCommand CloseCommand { get; set; }

        public PlanDetailsViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            DataModel = new PlanDetailsModel();
            // RequestClose is raised with null rather than a DialogResult, so the opener receives
            // no result object.
            CloseCommand = new DelegateCommand(() => RequestClose?.Invoke(null));
        }

        /// <summary>
        /// 把方案详情填入界面数据
        /// </summary>
        public void ShowPlan(PlanDataModel plan)
        {
            // A null plan leaves every field at its previous value.
            if (plan == null)
            {
                return;
            }
            DataModel.PlanTitle = plan.plan_name;
            // The title background shows whenever the plan name is non-empty.
            DataModel.PlanBacnkImg = !string.IsNullOrEmpty(plan.plan_name);
            DataModel.GivenNumber = plan.give_integral;

            // Each gift section is flagged by whether its object exists; the amounts then fall
            // back to null through the ?. operator when it is missing.
            DataModel.HasFirstImg = plan.first_give != null;
            DataModel.GivenNumber_First = plan.first_give?.amount;
            DataModel.GivenAmount_First = plan.first_give?.give_amount;
            // A new collection is built on each call. A missing first_give, coupons or items
            // becomes an empty list, so HasFirstList turns false instead of throwing.
            DataModel.FirstItemList = new ObservableCollection<CouponsDetail>(plan.first_give?.coupons?.items ?? new System.Collections.Generic.List<CouponsDetail>());
            DataModel.HasFirstList = DataModel.FirstItemList.Count > 0;

            DataModel.HasDatesImg = plan.date_give != null;
            DataModel.GivenNumber_Day = plan.date_give?.amount;
            DataModel.GivenAmount_Day = plan.date_give?.give_amount;
            // The dates value is copied as the server sends it, with no parsing.
            DataModel.GivenDates = plan.date_give?.dates;
            DataModel.DatesItemList = new ObservableCollection<CouponsDetail>(plan.date_give?.coupons?.items ?? new System.Collections.Generic.List<CouponsDetail>());
            DataModel.HasDatesList = DataModel.DatesItemList.Count > 0;

            // The plan-level coupons sit directly under coupons_give.items, one level less nested
            // than the coupons in the two gift sections.
            DataModel.CouponsItemList = new ObservableCollection<CouponsDetail>(plan.coupons_give?.items ?? new System.Collections.Generic.List<CouponsDetail>());
            DataModel.HasCouponsList = DataModel.CouponsItemList.Count > 0;
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // The plan id and scene come from the opener's dialog parameters. If the call fails,
            // nothing is shown and the model keeps its defaults.
            var result = dataService.GetPlanDetail(parameters.GetValue<string>("PlanID"), parameters.GetValue<string>("scene"));
            if (result != null && result.Code == CodeType.Success)
            {
                ShowPlan(result.Data);
            }
        }
    }
}
