/*
 * Code-behind for a payment-entry dialog whose DataContext is expected to be a BankPayViewModel.
 * When loaded, it keeps the view model, loads its data, focuses and selects the amount text box,
 * and registers Ok/Close quick-key actions. Key presses go through QuickKeyManager, the confirm
 * action runs PayCommand, and every text change runs TextClearCommond.
 */
using K.Controls.Controls;
using K.Core.Definition;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.CashierModule.ViewModels.Dialogs;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// BankPayView.xaml 的交互逻辑
    /// </summary>
    public partial class BankPayView : UserControl
    {
        /// <summary>
        /// Assigned only in UserControl_Loaded when DataContext is a BankPayViewModel, so it stays
        /// null until then.
        /// </summary>
        BankPayViewModel vm;
        public BankPayView()
        {
            InitializeComponent();
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Looks up an action registered for this view type and the key's numeric enum value; a
            // true result marks the key handled, and the base handler still runs either way.
            if (QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(e.Key)))
            {
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        private void AddKeyAction()
        {
            // The Ok quick key reuses the click handler, which never reads its sender or args, so
            // nulls are fine.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BankPayView_Ok, () =>
            {
                btn_Click(null, null);
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BankPayView_Close, () =>
            {
                var win = Window.GetWindow(this);
                win?.Close();
            });
        }
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vm != null)
                {
                    // After paying, focus returns to the text box, and on a pay error its contents
                    // are selected so the next typing replaces them.
                    vm.PayCommand.Execute(false);
                    txt.Focus();
                    if (vm.IsPayError)
                        txt.SelectAll();
                }
            }
            catch (Exception)
            {
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (DataContext is BankPayViewModel viewModel)
            {
                vm = viewModel;
                txt.Focus();
                // Subscribed only after vm is set, which is why Txt_TextChanged can use vm without
                // a null check.
                txt.TextChanged += Txt_TextChanged;
                if (viewModel.CustomPayModel.IsReturn)
                {
                    // For a return, the watermark prompts for the actual refund amount.
                    txt.WaterMark = "请输入实际退款金额";
                }
                // Focus and selection are applied after LoadData, so they cover whatever text is
                // present once loading finishes.
                vm.LoadData();
                txt.Focus();
                txt.SelectionStart = txt.Text.Length;
                txt.SelectAll();
                AddKeyAction();
            }


        }

        private void Txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            vm.TextClearCommond.Execute();
        }

        private void Image_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Window window = Window.GetWindow(this);
            window?.Close();
        }
    }
}
