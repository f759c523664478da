/*
 * Code-behind for an about dialog that closes its host window on Escape, an image click or a
 * button click, and asks its view model to release data when unloaded. It also has a hidden
 * gesture: five left-button releases on a text block run the view model's upload command. Loaded
 * resets that counter and takes keyboard focus so Escape reaches the preview key handler.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    public partial class AboutDialog
    {
        public AboutDialog()
        {
            InitializeComponent();
            Unloaded += (o, e) =>
            {
                // The view model is read from DataContext at unload time; if it is missing or of
                // another type, the as-cast gives null and the call is skipped.
                var vm = DataContext as AboutDialogViewModel;
                vm?.UnLoadData();
            };
        }


        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Window.GetWindow finds the window hosting this control, so the whole dialog
                // closes, not just this view.
                Window.GetWindow(this).Close();
            }
            base.OnPreviewKeyDown(e);
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Window.GetWindow(this).Close();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            grid.Apply();
            Focusable = true;
            Focus();
            // Counting restarts each time the control loads, so releases from an earlier showing
            // don't carry over.
            ClickCount = 0;
        }

        private void ButtonUserControl_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
        }

        private int ClickCount = 0;
        private void TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ClickCount++;
            if (ClickCount >= 5)
            {
                // The counter goes back to zero before the command runs, so the fifth release
                // fires it once and a tenth would fire it again.
                ClickCount = 0;
                var vm = DataContext as AboutDialogViewModel;
                vm?.UploadCommand.Execute();
            }
        }
    }
}
