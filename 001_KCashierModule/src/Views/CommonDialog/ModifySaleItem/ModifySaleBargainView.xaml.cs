/*
 * Connects the bargain-editing view to its view model. On load it keeps the view model found in
 * DataContext and calls LoadMethod with this view, and each text edit clears the model's tip text.
 */
using J.Wpf.Services.Dialogs;
using K.CashierModule.ViewModels.CommonDialog.ModifySaleItem;
using K.CashierModule.Views.CommonDialog.Pay;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using K.Controls.Properties;
using static System.Collections.Generic.Dictionary<string, string>;
using K.Service.Dtos;
using K.Controls.Controls;

namespace K.CashierModule.Views.CommonDialog.ModifySaleItem
{
    /// <summary>
    /// ModifySaleBargainView.xaml 的交互逻辑
    /// </summary>
    public partial class ModifySaleBargainView : UserControl
    {
        public ModifySaleBargainView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Stays null when DataContext is not a ModifySaleBargainViewModel; the text handler checks
        /// it before touching the tip.
        /// </summary>
        ModifySaleBargainViewModel vm;
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is ModifySaleBargainViewModel vm)
            {
                this.vm = vm;
                vm.LoadMethod(this);
            }
        }

        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm != null)
            {
                // Empties the tip on any edit, whatever the new text is.
                vm.ModifySaleBargainModel.TipTxt = "";
            }
        }
    }
}
