/*
 * Code-behind for a confirm dialog whose button labels, title and keyboard handling come from the
 * view model found in DataContext when it loads. Loaded caches that view model in a field, which
 * both the key handler and the unload handler read. Enter presses the OK button only when
 * EnterKeyText is "Enter", and Escape runs the close button's command.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace K.CashierModule.Views.Dialogs
{
    public partial class ComfirmTipsDialog
    {
        public ComfirmTipsDialog()
        {
            InitializeComponent();
            Unloaded += (o, e) =>
            {
                // The view model is only unloaded if Loaded found one.
                if (vm != null)
                {
                    vm?.UnLoadData();
                }
            };
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
                switch (e.Key)
                {
                    case Key.Return:
                        // Any other EnterKeyText leaves Return to the base handling.
                        if (vm.TipsModel.EnterKeyText == "Enter")
                        {
                            okbtn.Command.Execute(null);
                        }
                        break;
                    case Key.Escape:
                        // Escape runs the close command even when that button is hidden because
                        // there is only one label.
                        closebtn.Command.Execute(null);
                        break;
                }

            base.OnKeyDown(e);
        }
        /// <summary>
        /// Set only in UserControl_Loaded, and stays null if DataContext is not a
        /// ComfirmTipsDialogViewModel.
        /// </summary>
        private ComfirmTipsDialogViewModel vm = null;
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            grid.Apply();
            var vmodel = DataContext as ComfirmTipsDialogViewModel;
            if (vmodel != null)
            {
                vm= vmodel;
                // Labels map in order: the first to closebtn, the second to okbtn, the third to
                // trybtn; a single label goes on okbtn instead. Any other count leaves the buttons
                // as the XAML defines them.
                switch (vmodel.TipsModel.BtnInfos.Count)
                {
                    case 3:
                        closebtn.Text = vmodel.TipsModel.BtnInfos[0];
                        okbtn.Text = vmodel.TipsModel.BtnInfos[1];
                        trybtn.Text = vmodel.TipsModel.BtnInfos[2];
                        break;
                    case 2:
                        closebtn.Text = vmodel.TipsModel.BtnInfos[0];
                        okbtn.Text = vmodel.TipsModel.BtnInfos[1];
                        trybtn.Visibility = System.Windows.Visibility.Hidden;
                        // The width is zeroed as well, because Hidden still reserves layout space.
                        trybtn.Width = 0;
                        break;
                    case 1:
                        okbtn.Text = vmodel.TipsModel.BtnInfos[0];
                        // A lone OK button gets a fixed width of 484, while the other two buttons
                        // shrink to zero width.
                        okbtn.Width = 484;
                        closebtn.Visibility = System.Windows.Visibility.Hidden;
                        trybtn.Visibility = System.Windows.Visibility.Hidden;
                        closebtn.Width = 0;
                        trybtn.Width = 0;
                        break;
                  
                }
                if (string.IsNullOrEmpty(vmodel.TipsModel.Title))
                {
                    // Collapsed removes the title from layout when Title is null or empty.
                    tbTitle.Visibility = Visibility.Collapsed;
                }

                
                Focusable = true;
                Focus();
                // Focusing txt is queued at Background priority, so it runs after the current
                // loaded and layout work and overrides the control's own Focus call above.
                Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    txt.Focus();
                }));
            }
        }
    }
}
