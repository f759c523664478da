/*
 * Code-behind for a product entry view. After loading it keeps the ProductEntryViewModel from its
 * DataContext, and from then on it clears the model's IsError flag whenever the input text
 * changes.
 */
namespace K.CashierModule.Views.CommonDialog.ProductEntry
{
    using K.CashierModule.ViewModels.CommonDialog.ProductEntry;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>商品录入窗口</summary>
    public partial class ProductEntryView : UserControl
    {
        private ProductEntryViewModel vm = null;

        /// <summary>构造</summary>
        public ProductEntryView() => this.InitializeComponent();

        private void txt_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (this.vm != null)
            {
                // Edits made before Loaded, or under another DataContext, leave the flag untouched
                // because vm is still null.
                if (this.vm.DataModel?.IsError == true)
                {
                    this.vm.DataModel.IsError = false;
                }
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is ProductEntryViewModel model)
            {
                this.vm = model;
            }
        }
    }
}
