/*
 * Edits the Xdd payment settings in a dialog. LoadCmd hands in the view, fetches the current
 * settings through IDataService.SetPos with operate "100", fills the bound properties and keeps
 * the settings in OldXddData. SaveCmd sends the edited values as JSON with operate "300".
 * ReturnCmd compares the current values with OldXddData as JSON and asks whether to save before
 * closing. The view must be loaded first, because the return password is read from its password
 * box rather than from XddReturnPwd, and the focus calls use its controls.
 */
using K.CashierModule.Views.Dialogs.SettingView;
using J.Core.Commands;
using K.Core.Common;
using K.Core.ViewModels;
using K.Service;
using System;
using K.Model.Requests;
using K.Model.Responses;
using J.Core.Ioc;
using Newtonsoft.Json;
using J.Wpf.Services.Dialogs;

namespace K.CashierModule.ViewModels.Dialogs.SettingView
{
	public class Setting_XddViewModel : BaseViewModel, IDialogAware
	{
		IDataService dataService;
		IDialogService dialogService;
		Setting_XddView CurrentView;
		public Action GetFocusedAction;
		public string Title { get { return Controls.Properties.Lang.label_xdd_settings; } }
		public event Action<IDialogResult> RequestClose;

		private bool isXddThird;
		public bool IsXddThird
		{
			get { return isXddThird; }
			set { isXddThird = value; OnPropertyChanged(); }
		}

		private string xddNo;
		public string XddNo
		{
			get { return xddNo; }
			set { xddNo = value; OnPropertyChanged(); }
		}

		private string xddReturnPwd;
		public string XddReturnPwd
		{
			get { return xddReturnPwd; }
			set { xddReturnPwd = value; OnPropertyChanged(); }
		}

		private string xddRsaKey;
		public string XddRsaKey
		{
			get { return xddRsaKey; }
			set { xddRsaKey = value; OnPropertyChanged(); }
		}

		private string xddThirdTxt;
		public string XddThirdTxt
		{
			get { return xddThirdTxt; }
			set { xddThirdTxt = value; OnPropertyChanged(); }
		}
		
		public DelegateCommand<Setting_XddView> LoadCmd { get; set; }
		public DelegateCommand ReturnCmd { get; set; }
		public DelegateCommand SaveCmd { get; set; }

		/// <summary>
		/// Baseline for the unsaved-changes check, replaced by each load and by each successful
		/// save.
		/// </summary>
		XddPaySetting OldXddData = new XddPaySetting();
		public Setting_XddViewModel(IContainerExtension containerExtension) : base(containerExtension)
		{
			dataService = containerExtension.Resolve<IDataService>();
			dialogService = containerExtension.Resolve<IDialogService>();
			
			LoadCmd = new DelegateCommand<Setting_XddView>(LoadMethod);
			ReturnCmd = new DelegateCommand(CloseMethod);
			SaveCmd = new DelegateCommand(SaveMethod);
		}

		private void LoadMethod(Setting_XddView _view)
		{
			CurrentView = _view;
			SetPosModel set = new SetPosModel();
			set.token = GlobalClass.User.Token;
			set.operate = "100";
			var response = dataService.SetPos(set);
			if (response != null && response.Code == CodeType.Success)
			{
				// When the reply has no xdd_pay_setting, this becomes null. Null serializes as
				// "null", so it always differs from the edited values on close.
				OldXddData = response?.Data?.show_data?.xdd_pay_setting;
				XddNo = response?.Data?.show_data?.xdd_pay_setting?.mid;
				XddReturnPwd = response?.Data?.show_data?.xdd_pay_setting?.return_password;
				XddRsaKey = response?.Data?.show_data?.xdd_pay_setting?.key;
				XddThirdTxt = response?.Data?.show_data?.xdd_pay_setting?.store_id;
				// Only "1" turns the store id on.
				IsXddThird = response?.Data?.show_data?.xdd_pay_setting?.store_id_enable == "1" ? true : false;
			}
			 
			//重新设置光标
			CurrentView.textboxNo.Focus();
			CurrentView.textboxNo.SelectAll();
		}

		private void SaveMethod()
		{
			SetPosModel set = new SetPosModel();
			set.token = GlobalClass.User.Token;
			set.operate = "300";
			var SSa = GetXddData();
			var test = JsonConvert.SerializeObject(SSa);
			set.req_data = test;
			var response = dataService.SetPos(set);
			if (response != null && response.Code == CodeType.Success)
			{
				// The object just sent becomes the new baseline.
				OldXddData = SSa;
				RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
			}
			else if (response != null && response.Code == CodeType.SmsVerify)//双重验证
			{
				// The parameter string uses & to separate values, so the JSON's own & and %
				// characters are swapped for placeholders before it goes to the verification
				// dialog. The settings count as saved only when that dialog returns OK, and focus
				// goes back to the grid either way.
				dialogService.ShowDialog(nameof(Views.Dialogs.SmsVerifyView), new DialogParameters("msg=" + response?.Message + "&phone=" + response?.Data?.phone + "&jsonstr=" + test.Replace("&", "~#")?.Replace("%", "`#")), dr =>
				{
					if (dr.Result == ButtonResult.OK)
					{
						OldXddData = SSa;
						RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
					}
					CurrentView.grid.Focus();
				});
			}
			else
			{
				// Any other outcome, including a null response, shows the failure message and
				// leaves this dialog open.
				dialogService.ShowDialog(nameof(Views.PosSaveView), new DialogParameters($"text={Controls.Properties.Lang.tip_save_fail}&msg={response?.Message}&saveerror=1&oktext={Controls.Properties.Lang.bt_ok}"), null);
			}
		}

		private XddPaySetting GetXddData()
		{
			// store_id_enable maps true to "1" and false to "0". return_password comes from the
			// view's password box, so it is null when no view was loaded.
			XddPaySetting setting = new XddPaySetting
			{
				mid = XddNo,
				key = XddRsaKey,
				store_id_enable = IsXddThird ? "1" : "0",
				return_password = CurrentView?.bdTbReturn?.PasswordText,
				store_id = XddThirdTxt
			};
			return setting;
		}

		private void CloseMethod()
		{
			XddPaySetting ssa = GetXddData();
			string newstr = JsonConvert.SerializeObject(ssa);
			string oldstr = JsonConvert.SerializeObject(OldXddData);
			// Both sides are the same type, so equal values give equal JSON. A changed mid, for
			// example, makes the strings differ and brings up the prompt.
			if (oldstr != newstr)
			{
				dialogService.ShowDialog(nameof(Views.PosSaveView), new DialogParameters($"text={Controls.Properties.Lang.label_save_tip}&msg={Controls.Properties.Lang.tip_xdd_modified_save}"), dr =>
				{
					if (dr.Result == ButtonResult.Yes)
					{
						// SaveMethod closes only when the save, or its verification, succeeds;
						// otherwise the dialog stays open.
						SaveMethod();
					}
					else
					{
						// Any answer other than Yes discards the edits and closes with a null
						// result.
						RequestClose?.Invoke(null);
					}
				});
			}
			else
			{
				RequestClose?.Invoke(null);
			}
		}

		#region IDialogAware
		public bool CanCloseDialog() { return true; }

		public void OnDialogClosed()
		{
		}

		public void OnDialogOpened(IDialogParameters parameters)
		{
		}
		#endregion
	}
}
