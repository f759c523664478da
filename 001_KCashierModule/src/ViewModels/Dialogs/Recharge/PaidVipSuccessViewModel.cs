/*
 * Shows the result of opening or renewing a paid membership. OnDialogOpened takes the "result"
 * JSON, passes it through CommHelper.ReplaceOrRestoreExceptionString and hands it to GetData.
 * GetData keeps the raw PayDataModel for printing and builds a fresh DataModel. OnDialogOpened
 * then sets the title and icon from "type", may start a background print and sets the timer
 * button's visibility. The commands close the dialog with OK to continue, No on return or timer
 * end, and Back from Close, while PrintBillCommand asks the server for reprint data and prints it
 * without closing.
 */
using J.Core.Commands;
using K.Core.Common;
using K.Controls.Tools;
using J.Core.Ioc;
using K.Core.Tools;
using K.Core.ViewModels;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Models.Dialogs.Vip;
using K.CashierModule.Views.Dialogs;
using K.Model.Requests;
using K.Model.Responses;
using Newtonsoft.Json;
using K.Service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using K.CashierModule.Helpers;
using J.Wpf.Services.Dialogs;
using DialogResult = J.Wpf.Services.Dialogs.DialogResult;

namespace K.CashierModule.ViewModels.Dialogs.Recharge
{
	public class PaidVipSuccessViewModel : BaseViewModel, IDialogAware
	{
		private IDialogService dialogService;
		private IDataService dataService;
		/// <summary>
		/// Holds the raw payload kept by GetData. The print started in OnDialogOpened reads it, so
		/// it stays null when no result was passed.
		/// </summary>
		PayDataModel _PayDataMode;
		public event Action<IDialogResult> RequestClose;
		
		private PaidVipSuccessModel _dataModel;
		/// <summary>
		/// 开通结果（打开时按应答换新，通知界面）
		/// </summary>
		public PaidVipSuccessModel DataModel
		{
			get { return _dataModel; }
			set { _dataModel = value; OnPropertyChanged(nameof(DataModel)); }
		}
		public DelegateCommand PrintBillCommand { get; set; }
		public DelegateCommand ContinueCommand { get; set; }
		public DelegateCommand<FunctionEventArgs<bool>> TimerEndCmd { get; set; }
		public DelegateCommand ReturnPageCmd { get; set; }

		public string Title { get { return ""; } }
		
		
		public PaidVipSuccessViewModel(IContainerExtension containerExtension):base(containerExtension)
		{
			dialogService=containerExtension.Resolve<IDialogService>();
			dataService=containerExtension.Resolve<IDataService>();
			
			PrintBillCommand=new DelegateCommand(Print);
			ContinueCommand=new DelegateCommand(ContinueRecharge);
			TimerEndCmd = new DelegateCommand<FunctionEventArgs<bool>>(TimerEndMethod);
			ReturnPageCmd = new DelegateCommand(ReturnPage);
		}

		private void ReturnPage()
		{
			RequestClose?.Invoke(new DialogResult(ButtonResult.No));
		}

		private void TimerEndMethod(FunctionEventArgs<bool> obj)
		{
			// Closes only when the timer reports true; a false Info leaves the dialog open.
			if (obj.Info)
			{
				RequestClose?.Invoke(new DialogResult(ButtonResult.No));
			}
		}

		/// <summary>
		/// 实际支付中，展示的关闭
		/// </summary>
		public void Close()
		{
			RequestClose?.Invoke(new DialogResult(ButtonResult.Back));
		}

		public void LoadData()
		{
			
		}
		private void Print(){
			// Prints nothing when the reprint call returns null or a non-success code. Print is
			// resolved from the container on each call.
			var printRes= dataService.RechargeReprint(GlobalClass.User.Token );
			if (printRes != null && printRes.Code == CodeType.Success)
			{
				var print = containerExtension.Resolve<Print>();
				print.PrintRepeatRecharge(printRes.Data);
			}
		}
		private void ContinueRecharge()
		{
			RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
		}
		
		/// <summary>
		/// Replaces DataModel with a new instance each time; its setter tells the view.
		/// </summary>
		private void GetData(string value)
		{
			var response = JsonConvert.DeserializeObject<Response<PayDataModel>>(value);
			_PayDataMode = response.Data;
			DataModel =new PaidVipSuccessModel();
			DataModel.Vip=new QueryVip();
			DataModel.Vip.VipNo  = response.Data?.vip?.vip_no;
			DataModel.Vip.Name  = response.Data?.vip?.vip_name;
			DataModel.Vip.Telephone = response.Data?.vip?.telephone;
			DataModel.Vip.CardNumber = response.Data?.vip?.card_number;
			DataModel.Vip.Integral = response.Data?.vip?.curr_integral;
			// These lines read vip with null checks, like the lines around them, so a
			// response without vip leaves the values unset.
			DataModel.Vip.TotalCouponCountStr = response.Data?.vip?.curr_coupons_count;
			DataModel.Vip.AccountBalance = response.Data?.vip?.curr_balance;
			DataModel.Vip.CategoryName = response.Data?.vip?.category_name;
			// Comma-separated text becomes a list: "a,b" gives the two items "a" and "b". Null or
			// empty text gives an empty list rather than null.
			DataModel.Vip.Preferential=  !string.IsNullOrEmpty(response.Data?.vip?.preferential) ? response.Data?.vip?.preferential.Split(',').ToList() : new List<string>();
			DataModel.GiftBalanceAdd = response.Data?.vip?.gift_amount;
			DataModel.IntegralAdd = response.Data?.vip?.integral;
			DataModel.RechargeBalanceAdd=response.Data?.vip?.recharge_amount;
			DataModel.GrowupValue = response.Data?.vip?.growth;
			//覆盖成功页面的优惠券
			DataModel.PouponNum = response.Data?.vip?.coupons_count;
			DataModel.Vip.RechargeBalance = response.Data?.vip?.curr_recharge_amount;
			DataModel.Vip.GiftBalance = response.Data?.vip?.curr_gift_amount;
			// Each section is added only when its list has items, in the order paid benefits, gift
			// pack, other benefits, and its title is a fixed string.
			if (response.Data?.vip?.pay_benefits != null && response.Data?.vip?.pay_benefits.Count>0)
			{
				var list = new ObservableCollection<string>(response.Data?.vip?.pay_benefits);
				DataModel.ChildList.Add(new PaidDetailItemInfo { Title = "付费权益", DescList= list });
			}
			if (response.Data?.vip?.pay_gifts != null&& response.Data?.vip?.pay_gifts.Count>0)
			{
				var list = new ObservableCollection<string>(response.Data?.vip?.pay_gifts);
				DataModel.ChildList.Add(new PaidDetailItemInfo { Title = "付费礼包", DescList= list });
			}
			if (response.Data?.vip?.other_benefits != null&&response.Data?.vip?.other_benefits.Count>0)
			{
				var list = new ObservableCollection<string>(response.Data?.vip?.other_benefits);
				DataModel.ChildList.Add(new PaidDetailItemInfo { Title = "其他权益", DescList= list });
			}

			DataModel.Plus_expired_time = response.Data?.vip?.plus_expired_time;
			DataModel.Plus_expired_time_desc = response.Data?.vip?.plus_expired_time_desc;
			// Splits the same way as Preferential, but into an ObservableCollection, which is
			// empty when the text is null or empty.
			DataModel.Plus_preferentialList = !string.IsNullOrEmpty(response.Data?.vip?.plus_preferential)? new ObservableCollection<string>(response.Data?.vip?.plus_preferential.Split(',').ToList()) : new ObservableCollection<string>();
			// Gift balance is hidden when it is empty or numerically zero: "0.00" parses to 0 and
			// collapses it. Text that does not parse, such as "n/a", leaves ShowGiftBalance
			// unchanged.
			if (string.IsNullOrEmpty(DataModel.Vip.GiftBalance) || (double.TryParse(DataModel.Vip.GiftBalance, out double gii) && gii == 0))
			{
				DataModel.ShowGiftBalance = Visibility.Collapsed;
			}
		}
		#region IDialogAware
		public bool CanCloseDialog() { return true; }

		public void OnDialogClosed()
		{
		}

		/// <summary>
		/// When "result" is missing, GetData never runs and DataModel stays unset, so ShowTimerBtn
		/// is only set when DataModel exists.
		/// </summary>
		public void OnDialogOpened(IDialogParameters parameters)
		{
			var showtimer = parameters.GetValue<bool>("showtimer");
			var value = parameters.GetValue<string>("result");
			bool ifprint = parameters.GetValue<bool>("isprint");
			var type = parameters.GetValue<string>("type");
			if (!string.IsNullOrEmpty(value))
			{
				// GetData must run before the title lines below, because they write into the
				// DataModel it creates.
				value = CommHelper.ReplaceOrRestoreExceptionString(value);
				GetData(value);
				// "4" selects the renewal title and icon. Any other type, null included, gets the
				// opening ones.
				if (!string.IsNullOrEmpty(type) && type== "4")
				{
					DataModel.PaidTypeIcon=Application.Current.Resources["RenewSuccess"].ToString();
					DataModel.Title= "续费成功";
				}
				else
				{
					DataModel.Title= "开通成功";
					DataModel.PaidTypeIcon=Application.Current.Resources["OpenSuccess"].ToString();
				}
			}
			if (ifprint)
			{
				// The print runs on a background task that is not awaited, so the dialog opens
				// without waiting. It uses _PayDataMode as set by GetData above.
				Task.Factory.StartNew(() =>
				{
					var print = containerExtension.Resolve<Print>();
					print.PrintRetail(_PayDataMode, true);
				});
				
			}
			if (DataModel != null)
				DataModel.ShowTimerBtn= showtimer ? Visibility.Visible : Visibility.Collapsed;
			
		}
		#endregion

	}
}
