/*
 * Connects the allowance-editing view to its view model. On load it takes the view model from
 * DataContext and calls LoadData, and every later edit of the price text clears the tip and sets
 * CanComfirm to false; this view only ever turns confirmation off.
 */
using J.Wpf.Services.Dialogs;
using K.CashierModule.ViewModels.CommonDialog.ModifySaleItem;
using K.Controls.Controls;
using K.Controls.Properties;
using K.Service.Dtos;
using System.Diagnostics.Eventing.Reader;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.CommonDialog.ModifySaleItem
{
    /// <summary>
    /// ModifySaleAllowanceView.xaml 的交互逻辑
    /// </summary>
    public partial class ModifySaleAllowanceView : UserControl
    {


        public ModifySaleAllowanceView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is ModifySaleAllowanceViewModel vm)
            {
                this.vm = vm;
                vm.LoadData();
            }
        }
        /// <summary>
        /// Stays null until Loaded finds a matching DataContext, so the text handler ignores edits
        /// made before then.
        /// </summary>
        ModifySaleAllowanceViewModel vm;


        private void txtprice_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm != null)
            {
                vm.DataModel.TipTxt = string.Empty;
                vm.DataModel.CanComfirm = false;
            }
        }

    }
}
