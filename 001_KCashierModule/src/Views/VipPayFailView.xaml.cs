/*
 * Screen shown when a member payment fails: Enter and Esc run the commands bound to the OK and
 * close buttons. The view model is cached on Loaded, and the countdown's completion hides the
 * loading overlay through it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.CashierModule.ViewModels;
using K.Controls.Controls;

namespace K.CashierModule.Views
{
    /// <summary>
    /// VipPayFailView.xaml 的交互逻辑
    /// </summary>
    public partial class VipPayFailView : UserControl
    {
        VipPayFailViewModel _vm;

        public VipPayFailView()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    // Runs the button's bound command directly rather than raising a click.
                    // Marking the key handled keeps it from reaching child controls.
                    okbtn.Command.Execute(null);
                    e.Handled = true;
                    break;
                case Key.Escape:
                    closebtn.Command.Execute(null);
                    e.Handled = true;
                    break;
            }

            base.OnPreviewKeyDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            // Focus is only taken when the DataContext is the expected view model. Otherwise
            // keyboard shortcuts stay inactive until the user clicks.
            if (DataContext is VipPayFailViewModel vipPayVieModel)
            {
               
                _vm = vipPayVieModel;
                Focusable = true;
                Focus();
            }
        }

        /// <summary>
        /// 失败失败倒计时
        /// </summary>
        private void LoadingSecondsCtrl_SecondsCompelete(object sender, EventArgs e)
        {
            // If the countdown ends before Loaded has cached the view model, the overlay flag is
            // left as it is.
            if (_vm != null) _vm.VipPayFailModel.ShowVipPayLoadVis = false;
        }
    }
}
