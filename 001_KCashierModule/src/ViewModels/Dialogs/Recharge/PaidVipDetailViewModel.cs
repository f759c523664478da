/*
 * Shows the details of one paid membership plan in a dialog and lets the user confirm it or leave.
 * OnDialogOpened stores the plan id and recharge type from the "id" and "type" parameters.
 * LoadCommand must run after that, because LoadData sends the plan id to
 * IDataService.GetPaidDetail and picks its button label from the type. LoadData copies the reply's
 * rule into DataModel, which the view binds to, or sets ShowMsg and ErrorMsg when the call fails.
 * Closing returns Back, while OkCommand returns Yes only when the plan is enabled.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using J.Core.Commands;
using K.Core.Common;
using J.Core.Ioc;
using K.Core.ViewModels;
using K.CashierModule.Models.Dialogs.Vip;
using K.Service;
using K.Model.Requests;
using K.Model.Responses;
using J.Wpf.Services.Dialogs;

namespace K.CashierModule.ViewModels.Dialogs.Recharge
{
	public class PaidVipDetailViewModel : BaseViewModel, IDialogAware
	{
		private IDialogService dialogService;
		private IDataService dataService;
		
		public event Action<IDialogResult> RequestClose;
		
		public PaidVipDetailModel DataModel { get; set; }
		public DelegateCommand<object> LoadCommand { get; set; }
		public DelegateCommand CloseCommand { get; set; }
		public DelegateCommand OkCommand { get; set; }

		
		public string Title { get { return ""; } }

		
		public PaidVipDetailViewModel(IContainerExtension containerExtension) : base(containerExtension)
		{
			dialogService=containerExtension.Resolve<IDialogService>();
			dataService=containerExtension.Resolve<IDataService>();
			
			LoadCommand=new DelegateCommand<object>(LoadData);
			CloseCommand=new DelegateCommand(Close);
			OkCommand = new DelegateCommand(Ok);
			DataModel=new PaidVipDetailModel();
		}
		private void LoadData(object obj)
		{
			// The type is read here, so OnDialogOpened must already have set it. "3" picks the
			// open-now label, and any other value, null included, picks the renewal label.
			var btn= DataModel.RechargeType == "3" ? Controls.Properties.Lang.bt_open_immediately : Controls.Properties.Lang.bt_immediate_renewal;
			var request=new PaidDetailQueryModel();
			request.token=GlobalClass.User.Token;
			request.plan_id= DataModel.PlanId;
			var res= dataService.GetPaidDetail(request);
			if (res != null && res.Code == CodeType.Success)
			{
				// When the rule is missing, the null name joins as an empty string, so Title is
				// then just the details label.
				DataModel.Title = res.Data?.rule?.name + Controls.Properties.Lang.bt_details;
				DataModel.PaidTypeIcon=res.Data?.rule?.name;
				DataModel.Price = res.Data?.rule?.price;
				DataModel.Org_price = res.Data?.rule?.org_price;
				// For example, symbol "$", sum_amt_desc "99" and the renewal label give "$99 "
				// followed by that label.
				DataModel.SumAmtDesc = GlobalClass.CurrencySymbol + res.Data?.rule?.sum_amt_desc + " "+ btn;
				// Only the exact string "1" disables the plan. EnterEnabled then also stops Ok
				// from closing with Yes.
				if (res.Data?.rule?.is_disable == "1")
				{
					DataModel.EnterEnabled=false;
					// Each resource key must exist in the application resources, because the
					// looked-up value is turned into a string with ToString.
					DataModel.EnterBackBrush=Application.Current.Resources["RechargeEnterDefaultBackBrush"].ToString();
					DataModel.EnterForBrush=Application.Current.Resources["RechargeEnterDefaultForBrush"].ToString();
				}
				else
				{
					DataModel.EnterEnabled=true;
					DataModel.EnterBackBrush=Application.Current.Resources["MainBtnBackBrush"].ToString();
					DataModel.EnterForBrush="#FFFFFF";
				}
				if(!string.IsNullOrEmpty(res.Data?.rule?.duration))
				{
					var durDesc = Controls.Properties.Lang.label_months_on_average;
					// Any "d" in the duration picks the per-day label, and otherwise the months
					// label is used. "30d" gives the days label and Duration "30", and "12m" gives
					// the months label and "12".
					if (res.Data.rule.duration.Contains("d"))
					{
						durDesc = Controls.Properties.Lang.label_days_on_average;
					}
					DataModel.DurationDesc = durDesc;
					DataModel.Duration = !string.IsNullOrEmpty(res.Data?.rule?.duration) ? res.Data?.rule?.duration.Replace("m","").Replace("d", "") : "";
				}
				DataModel.Price_per_day=res.Data?.rule?.price_per_day;
				// Sections are appended to ChildList in the order benefits, gifts, other, and only
				// when their list has items. Nothing here clears ChildList first.
				if (res.Data?.rule?.pay_benefits != null && res.Data?.rule?.pay_benefits.Count  > 0)
				{
					var list = new ObservableCollection<string>(res.Data.rule.pay_benefits);
					DataModel.ChildList.Add(new PaidDetailItemInfo { Title = Controls.Properties.Lang.label_paid_interest, DescList= list });
				}
				if (res.Data?.rule?.gifts != null && res.Data?.rule?.gifts.Count > 0)
				{
					var list = new ObservableCollection<string>(res.Data.rule.gifts);
					DataModel.ChildList.Add(new PaidDetailItemInfo { Title = Controls.Properties.Lang.label_pay_gift_pack, DescList= list });
				}
				if (res.Data?.rule?.other_benefits != null&& res.Data?.rule?.other_benefits.Count>0)
				{
					var list = new ObservableCollection<string>(res.Data.rule.other_benefits);
					DataModel.ChildList.Add(new PaidDetailItemInfo { Title = Controls.Properties.Lang.label_other_interests, DescList= list });
				}
			}
			else
			{
				// When res is null, ErrorMsg becomes null but ShowMsg is still set.
				DataModel.ShowMsg = true;
				DataModel.ErrorMsg = res?.Message;
			}
		}

		private void Close()
		{
			RequestClose?.Invoke(new DialogResult(ButtonResult.Back));
		}
		private void Ok()
		{
			if (DataModel.EnterEnabled)
			{
				RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
			}
		}

		public bool CanCloseDialog() { return true; }

		public void OnDialogClosed()
		{
		}

		public void OnDialogOpened(IDialogParameters parameters)
		{
			DataModel.PlanId = parameters.GetValue<string>("id");
			DataModel.RechargeType = parameters.GetValue<string>("type");
		}
	}
}
