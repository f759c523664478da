/*
 * A WPF list view of share settings that sends each key press to a scan helper, with ScanSuccess
 * as the helper's callback. A scan ending in Return runs the query marked as a scan, a typed
 * Return runs it unmarked, and Escape closes the host window. On load it keeps the view model,
 * loads data and gives it a focus callback.
 */
using K.Controls.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using K.CashierModule.ViewModels;
using K.CashierModule.Models;
using K.CashierModule.Helpers;

namespace K.CashierModule.Views
{
    /// <summary>
    /// ShareSettingListView.xaml 的交互逻辑
    /// </summary>
    public partial class ShareSettingListView : UserControl
    {
        /// <summary>
        /// Set only in Loaded when the DataContext is the view model, so until then the keyboard
        /// toggle and item clicks do nothing.
        /// </summary>
        ShareSettingListViewModel vm;
        private readonly ScanCodesHelper _codeHelper;
        public ShareSettingListView()
        {
            InitializeComponent();
            _codeHelper = new ScanCodesHelper(ScanSuccess);
        }
        private void ScanSuccess(Key key)
        {
            // A scanned code ends with Return, so only a scan that the helper has reported plus
            // Return takes this path.
            if (_codeHelper.IsScan() && key == Key.Return)
            {
                // 1.条码是最后以回车结束的
                {
                    var curMember = this.DataContext as ShareSettingListViewModel;
                    if (curMember is not null)
                    {
                        curMember.ShareSettingListModel.IsScan = true;

                        // Hides the on-screen keyboard and runs the query, then selects the search
                        // text so the next input replaces it.
                        keyboard.Visibility = Visibility.Hidden;
                        curMember.QueryCommand.Execute();
                        txtseach.Focus();
                        txtseach.SelectAll();
                    }
                }
                // The helper is reset only on this scan path.
                _codeHelper.Reset();
            }
            else
            {
                if (key == Key.Escape)
                {
                    // Escape closes the window hosting this control, if there is one.
                    Window.GetWindow(this)?.Close();
                }
                else if (key == Key.Return)
                {
                    // A typed Return runs the same query without setting IsScan.
                    var curMember = this.DataContext as ShareSettingListViewModel;
                    if (curMember is not null)
                    {
                        keyboard.Visibility = Visibility.Hidden;
                        curMember.QueryCommand.Execute();
                        txtseach.Focus();
                        txtseach.SelectAll();
                    }
                }
            }
        }
        /// <summary>
        /// 当前页面载入时发生
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardUpIcon"];
            var model = this.DataContext as ShareSettingListViewModel;
            if (model is not null)
            {
                vm = model;
                model.LoadData();
                // The view model calls this to ask for focus, and BeginInvoke queues the work on
                // the UI dispatcher.
                model.FocusAction = new Action(() =>
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.txtseach.Focus();
                        txtseach.SelectAll();
                    }));
                });
            }



            // Focus goes to the search box even when the DataContext did not match.
            txtseach.Focus();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The helper sees every key first, and base handling still runs afterwards.
            this._codeHelper.AnalysisKey(e.Key);
            base.OnKeyDown(e);
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Window.GetWindow(this)?.Close();
        }

        private void keyboardbg_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only Visible and Hidden are handled, so a Collapsed keyboard ignores the click.
            switch (keyboard.Visibility)
            {
                case Visibility.Visible:
                    {
                        keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardUpIcon"];
                        keyboard.Visibility = Visibility.Hidden;
                    }
                    break;
                case Visibility.Hidden:
                    {
                        // The keyboard opens only if the view model allows it, and the icon swaps
                        // to show the state.
                        if (vm?.IsOpenVirtualKeyboard == true)
                        {

                            keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardDownIcon"];
                            keyboard.Visibility = Visibility.Visible;
                        }
                    }
                    break;
            }




        }

        private void Border_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only a click on a Border bound to a ShareSettingInfo passes that item to
            // CheckCommand.
            if (e.Source is Border border && border.DataContext is ShareSettingInfo info)
            {
                vm?.CheckCommand.Execute(info);
            }
        }
    }
}
