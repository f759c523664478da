/*
 * Wires a card-query dialog to its view model through a read button, a text box whose edits clear
 * the query error, and quick keys for close, read and Enter. On load it applies AutoControl to the
 * grid, takes the view model from the DataContext, runs LoadCommand, focuses the text box and may
 * start a read at once. Shortcut registration happens on every load, with or without a view model,
 * so each action checks for null.
 */
using K.CashierModule.ViewModels.Dialogs.ChangeICCard;
using K.Controls.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.Core.Common;
using K.Core.Definition;

namespace K.CashierModule.Views.Dialogs.ChangeICCard
{
    /// <summary>
    /// ReadICardQueryView.xaml 的交互逻辑
    /// </summary>
    public partial class ReadICardQueryView : UserControl
    {
        ReadICardQueryViewModel vm;
        public ReadICardQueryView()
        {
            InitializeComponent();
        }

        private void btnread_Click(object sender, RoutedEventArgs e)
        {
            // A read is issued only while the button is enabled.
            if (this.btnread.IsEnabled)
            {
                vm?.ReadCommand.Execute();
            }
        }

        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            if(vm!=null)
            {
                // Any edit to the text box clears the previous query error text.
                vm.DataModel.QueryTxtErr = "";
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            var key = (e.Key == Key.System ? e.SystemKey : e.Key);
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(key)))
            {
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        private void Self_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);
            if (this.DataContext is ReadICardQueryViewModel vm)
            {
                this.vm = vm;
                this.Focusable = true;

                vm.LoadCommand.Execute();
                this.txt.Focus();

                // With continuous reading on, a card read starts immediately, but only when
                // ReadType is the string "1".
                if (GlobalClass.IsContinueReadCard)
                {
                    if (vm?.ReadType == "1")
                    {
                        vm?.ReadCommand.Execute();
                    }
                }
            }
            loadAction();
        }

        private void loadAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReadICardQueryView_Close,
              () =>
              {
                  if (vm != null)
                  {
                      vm.CloseCommand.Execute();
                  }
              });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReadICardQueryView_Read,
              () =>
              {
                  vm?.ReadCommand.Execute();
              });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReadICardQueryView_Enter,
              () =>
              {
                  // Enter submits the typed input through InputNoCommand instead of reading a
                  // card.
                  vm?.InputNoCommand.Execute();
              });
        }
    }
}
