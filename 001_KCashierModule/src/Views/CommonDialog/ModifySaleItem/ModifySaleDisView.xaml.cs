/*
 * Connects ModifySaleDisView to its view model. On load it keeps the view model from DataContext,
 * and any later text edit clears the model's error flag, so an error raised earlier lasts only
 * until the next edit.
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
    /// ModifySaleDisView.xaml 的交互逻辑
    /// </summary>
    public partial class ModifySaleDisView : UserControl
    {


        public ModifySaleDisView()
        {
            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is ModifySaleDisViewModel vm)
            {
                this.vm = vm;
            }
        }
        ModifySaleDisViewModel vm;

        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm != null)
            {
                // DataModel may be null, and the ?? false treats that as no error; the flag is
                // written only when it is set, so edits made while no error is showing write
                // nothing.
                if (vm.DataModel?.IsError ?? false)
                {
                    vm.DataModel.IsError = false;
                }
            }
        }
    }
}
