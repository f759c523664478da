/*
 * Drives a tips dialog from the TipsViewModel found in its DataContext. On load it lays out one to
 * three buttons according to how many button infos there are. It also sets the title's visibility
 * and margin, shows or hides the item list, and moves focus to txt. Enter and Escape run the ok or
 * close button's command depending on EnterKeyText and the button count. Every other key is marked
 * handled, and base handling is never called. Unloading hands control back to the view model
 * through UnLoadData.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.Controls.Controls;
using K.WindowShell.ViewModels.Dialogs;

namespace K.WindowShell.Views.Dialogs
{
    /// <summary>
    /// TipsDialog.xaml 的交互逻辑
    /// </summary>
    public partial class TipsDialog : UserControl
    {
        /// <summary>
        /// Set in UserControl_Loaded and read both by the key handler and by the Unloaded handler.
        /// </summary>
        TipsViewModel vm;

        public TipsDialog()
        {
            InitializeComponent();
            this.Unloaded += (o, e) => {
                // If the control unloads before Loaded found a TipsViewModel, nothing is released.
                if (vm != null)
                {
                    vm.UnLoadData();
                }
            };  
        }


        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    // The comparison ignores case, so "enter" also matches. When it does not
                    // match, the key is left unhandled.
                    if(string.Compare(vm.TipsModel.EnterKeyText, "Enter", true) == 0)
                    {
                        okbtn.Command.Execute(null);
                        e.Handled = true;
                    } 
                    return;
                case Key.Escape:
                    // With a single button, closebtn is hidden, so Escape runs its command only
                    // when EnterKeyText names "Esc". With two or three buttons, Escape always runs
                    // it.
                    if (vm.TipsModel.BtnInfos.Count == 1)
                    {
                        if (string.Compare(vm.TipsModel.EnterKeyText,"Esc",true) == 0)
                        {
                            closebtn.Command.Execute(null);
                        }
                    }
                    else
                    {
                        closebtn.Command.Execute(null);
                    }
                    // Escape is marked handled even when no command ran.
                    e.Handled = true;
                    vm.logger.Info("TipsDialog---Esc");
                    return;
             }

             // Any other key, such as Tab or a letter, is handled here and goes no further.
             e.Handled = true;

         }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            TipsViewModel vm = this.DataContext as TipsViewModel;
            if (vm != null)
            {
                this.vm = vm;
                // Counts other than 1, 2 or 3 leave the buttons as XAML defines them. Content
                // receives the button info object itself, not its text.
                switch (vm.TipsModel.BtnInfos.Count)
                {
                    case 3:
                        closebtn.Content = vm.TipsModel.BtnInfos[0];
                        okbtn.Content = vm.TipsModel.BtnInfos[1];
                        trybtn.Content = vm.TipsModel.BtnInfos[2];

                        closebtn.Visibility = Visibility.Visible;
                        okbtn.Visibility = Visibility.Visible;
                        trybtn.Visibility = Visibility.Visible;


                        closebtn.Width = 357;
                        okbtn.Width = 357;
                        break;
                    case 2:
                        closebtn.Content = vm.TipsModel.BtnInfos[0];
                        okbtn.Content = vm.TipsModel.BtnInfos[1];

                        closebtn.Visibility = Visibility.Visible;
                        okbtn.Visibility = Visibility.Visible;
                        trybtn.Visibility = Visibility.Hidden;

                        closebtn.Width = 357;
                        okbtn.Width = 357;
                        break;
                    case 1:
                        // The single button is placed in okbtn, which Enter triggers, and it is
                        // widened to fill the row.
                        okbtn.Content = vm.TipsModel.BtnInfos[0];
                        okbtn.Width = 734;

                        closebtn.Visibility = Visibility.Hidden;
                        okbtn.Visibility = Visibility.Visible;
                        trybtn.Visibility = Visibility.Hidden;
                        break;
                    default:
                        break;
                }


                if (String.IsNullOrEmpty(vm.TipsModel.Title))
                {
                    tbTitle.Visibility = Visibility.Hidden;
                    tbTitle.Margin = new Thickness(0);
                }
                else
                {
                    tbTitle.Visibility = Visibility.Visible;
                    tbTitle.Margin = new Thickness(0, 0, 0, 20);
                }


                // Overrides the margin chosen above. Example: Title "X", an empty Message and
                // IsGiftPay true keep the 20-unit gap.
                if ((String.IsNullOrEmpty(vm.TipsModel.Title) || (String.IsNullOrEmpty(vm.TipsModel.Message) && !vm.TipsModel.IsGiftPay)))
                {
                    tbTitle.Margin = new Thickness(0);
                }
                else
                {
                    tbTitle.Margin = new Thickness(0, 0, 0, 20);
                }

                itemList.ItemsSource = vm.TipsModel.ItemList;
                // Count is read, so ItemList must be non-null. Hidden still reserves the list's
                // layout space.
                if (vm.TipsModel.ItemList.Count > 0)
                {
                    itemList.Visibility = Visibility.Visible;
                }
                else
                {
                    itemList.Visibility = Visibility.Hidden;
                }
                this.Focusable = true;
                this.Focus();
                // Background priority delays focusing txt until pending layout work is done.
                // Because txt is inside this control, the tunnelling OnPreviewKeyDown still sees
                // its keys.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action( () =>
                 {
                     txt.Focus();
                 }));
                UpdateSize();
            }
        }

        private void UpdateSize()
        {
        }

        private void gridcontent_LayoutUpdated(object sender, EventArgs e)
        {
        }

    }
}
