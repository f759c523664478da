/*
 * Code-behind for the coupon list panel. On load it takes a CouponsViewModel from DataContext,
 * calls LoadData, and registers quick-key actions that switch list modes, move the selection,
 * select coupons and run the sell and delete commands. UpdateCouponView runs on load and on every
 * CouponsChanged event. It decides, per coupon, whether the unavailable-reason text fits inline or
 * needs a button. QuickKeyOperator only passes keys to QuickKeyManager after Loaded has set vm and
 * CanOperatorNext allows it. Unloading calls UnLoadData.
 */
using K.CashierModule.Models;
using K.CashierModule.ViewModels;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Core.Definition;
using K.Core.Models;
using K.Core.Tools;
using K.Model;
using K.Service;
using NLog;
using System;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace K.CashierModule.Views
{
	[SuppressMessage("Microsoft.Design", "CA1063:Implement IDisposable Correctly")]
	public partial class CouponsView : UserControl
	{

		private const int showDetailWidth = 88;
		private CouponsViewModel vm;
		/// <summary>
		/// Width of the element named "bd", kept between calls; zero until a measurement or the
		/// size fallback sets it.
		/// </summary>
		private double width = 0.0;
		public CouponsView()
		{
			InitializeComponent();
			Unloaded += (o, s) =>
			{
				// vm is only set in cv_Loaded, so nothing is released if the DataContext was never
				// a CouponsViewModel.
				if (vm != null)
				{
					vm.UnLoadData();
				}
			};
		}

		public void QuickKeyOperator(KeyEventArgs e)
		{
			// When an IME handles the keystroke, Key is ImeProcessed, so the real key is taken
			// from ImeProcessedKey.
			var key = e.Key == Key.ImeProcessed ? e.ImeProcessedKey : e.Key;
			if (vm == null || !vm.CanOperatorNext())
			{
				return;
			}
			if (vm != null)
			{
				QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(key));
			}
		}


		private void cv_Loaded(object sender, RoutedEventArgs e)
		{
			var mvm = this.DataContext;
			// The lambdas below capture this local variable, not the field.
			var vm = mvm as CouponsViewModel;
			if (vm != null)
			{
				this.vm = vm;
				vm.LoadData(this);
				vm.CouponsListModel.CouponsChanged += () =>
				{
					UpdateCouponView();
				};
				UpdateCouponView();

				QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CouponsView_NoUseCheck, () =>
				{
					if (vm.CouponsListModel.SelectedUseds == "w")
						vm.ShowReasonDialogByQuickKey();
				});

				QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CouponsView_Check, () =>
				{
					if (vm.CouponsListModel.SelectedUseds == "w")
						vm.ShowReasonDialogByQuickKey();
					else
					{
						if (vm != null && vm.CouponsListModel.Coupons.Count > 0 && vm.CouponsListModel.SelectedUseds != "s")
						{
							// Find returns the first coupon with IsSelectd set, or null if none is
							// selected.
							var model = vm.CouponsListModel.Coupons.ToList().Find(f => { return f.IsSelectd; });

							vm.SelectCommand.Execute(model);
						}
					}
				});

				QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CouponsView_Available, () =>
				 {
					 if (vm.CouponsListModel.SelectedUseds == "w")
					 {
						 var reuseCmd = "s";
						 // From mode "w" this goes to "s", or to "q" when SellUseCoupons is zero
						 // or below; "q" goes to "w", and any other mode goes to "q".
						 if (vm.CouponsListModel.SellUseCoupons <= 0)
						 {
							 reuseCmd = "q";
						 }
						 vm.ChangedUseCoupons.Execute(reuseCmd);
					 }
					 else if (vm.CouponsListModel.SelectedUseds == "q")
					 {
						 vm.ChangedUseCoupons.Execute("w");
					 }
					 else
					 {
						 vm.ChangedUseCoupons.Execute("q");
					 }
				 });



				QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CouponsView_Up, () =>
				{
					vm.KeyOperator("up");
				});

				QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CouponsView_Down, () =>
				{
					vm.KeyOperator("down");
				});

				QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CouponsView_Left, () =>
				{
					vm.KeyOperator("left");
				});

				QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CouponsView_Right, () =>
				{
					vm.KeyOperator("right");
				});

				QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CouponsView_SellFuncOrReset, () =>
				{
					//销售优惠券
					vm.SellFuncOrResetCmd.Execute();
				});

				QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CouponsView_DellSellCoupons, () =>
				{
					if (vm.CouponsListModel.SelectedUseds == "s" && !vm.CouponsListModel.IsSellVisibility)
					{
						vm.DellSellCouponsCmd.Execute();
					}
				});

			}
		}


		double AutoGetWidth()
		{
			if (AutoControl.Is1920x1080())
			{
				return 337;
			}
			else
			{
				return 250;
			}
		}

		private void UpdateCouponView()
		{
			// The measurement is queued at ContextIdle and runs after this method returns. The
			// loop below therefore uses the width from an earlier pass.
			Dispatcher.BeginInvoke(new Action(() =>
			{
				foreach (Border item in list.FindVisualChildren<Border>())
				{
					if (item.Name == "bd")
					{
						width = item.ActualWidth;
						break;
					}
				}
			}), DispatcherPriority.ContextIdle);
			// On the first pass width is still zero, so the size-based fallback is used: 337 on
			// 1920x1080, else 250.
			if (width == 0)
			{
				width = AutoGetWidth();
			}
			vm.CouponsListModel.Coupons.ForEach(x =>
			{
				// Coupons with no reason text keep their current flags.
				if (!string.IsNullOrEmpty(x.UnavailableReasonstr))
				{
					// The reason is measured at 22 pt. If it measures 300 against a width of 250,
					// the button is shown instead of the inline text.
					if (GetTextDisplayWidth(x.UnavailableReasonstr, 22) > width)
					{
						x.IsShowReasonButton = true;
						x.IsShowReasonText = false;
					}
					else
					{
						x.IsShowReasonButton = false;
						x.IsShowReasonText = true;
					}

				}
			});
		}


		private void bdMain_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			if (vm == null)
			{
				return;
			}
			// In mode "s" clicks do nothing; "q" selects the clicked coupon; any other mode opens
			// its reason detail.
			if (vm.CouponsListModel.SelectedUseds == "s")
			{
				return;
			}
			if (vm.CouponsListModel.SelectedUseds == "q")
			{
				vm.SelectCommand.Execute((sender as FrameworkElement).DataContext);
				return;
			}
			vm.ShowReasonDetail.Execute((sender as FrameworkElement).DataContext);
		}


		public double GetTextDisplayWidth(string text, double FontSize = 18)
		{
			FormattedText formattedText = new FormattedText(
				text,
				CultureInfo.CurrentUICulture,
				FlowDirection.LeftToRight,
				new Typeface("微软雅黑"),
				FontSize,
				Brushes.Black);
			return formattedText.Width;
		}
	}
}
