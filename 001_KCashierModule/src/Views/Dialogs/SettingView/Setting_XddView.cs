/*
 * Code-behind that only loads the XAML layout whose controls Setting_XddViewModel reads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace K.CashierModule.Views.Dialogs.SettingView
{
	public partial class Setting_XddView : UserControl
	{
		public Setting_XddView()
		{
			InitializeComponent();
		}
	}
}
