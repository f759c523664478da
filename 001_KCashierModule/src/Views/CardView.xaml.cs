/*
 * User control that forwards card-type combo box selections to its CardViewModel's SelectCommand
 * and closes its hosting window from the close button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Timers;
using K.CashierModule.ViewModels;



namespace K.CashierModule.Views
{
    /// <summary>
    /// CardView.xaml 的交互逻辑
    /// </summary>
    public partial class CardView : UserControl
    {
        public CardView()
        {
            InitializeComponent();
        }

        private void ComboBoxEx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Does nothing when the data context is not a CardViewModel.
            CardViewModel viewModel = this.DataContext as CardViewModel;
            if (viewModel != null)
            {
                object selected = cbcardtype.SelectedValue;
                viewModel.SelectCommand.Execute(selected);
            }
        }

        /// <summary>
        /// Selections are only forwarded once this has run, so a selection made before the control
        /// loads is not sent.
        /// </summary>
        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            cbcardtype.SelectionChanged += ComboBoxEx_SelectionChanged;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // The page is hosted in BaseDialog, so this closes that dialog's window.
            Window.GetWindow(this)?.Close();
        }
    }
}
