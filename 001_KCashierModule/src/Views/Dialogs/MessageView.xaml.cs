/*
 * On Loaded it applies AutoControl to grid. When the DataContext is a MessageViewModel, it makes
 * the control focusable and focuses it; nothing else is set up.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// MessageView.xaml 的交互逻辑
    /// </summary>
    public partial class MessageView : UserControl
    {
        public MessageView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is MessageViewModel vm)
            {
                Focusable = true;
                Focus();
            }
        }
    }
}
