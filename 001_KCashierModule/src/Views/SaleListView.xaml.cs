/*
 * Handles a simpler sale list view bound to a SaleListViewModel. It mirrors the control version in
 * its Q-key selection, on-load setup, "Hold" shrink animation with cart refresh, and modify-type
 * border clicks. It does no resolution-based template selection or quick-key building, and it has
 * no empty-space click handling.
 */
using J.Core.Events;
using K.CashierModule.Models;
using K.CashierModule.ViewModels;
using K.Core.Events;
using K.Core.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace K.CashierModule.Views
{
    /// <summary>
    /// SaleListView.xaml 的交互逻辑
    /// </summary>
    public partial class SaleListView : UserControl
    {
        /// <summary>
        /// Assigned only in this_Loaded when the DataContext is a SaleListViewModel. Otherwise it
        /// stays null.
        /// </summary>
        SaleListViewModel vm = null;

        public string SceneType
        {
            get { return (string)GetValue(SceneTypeProperty); }
            set { SetValue(SceneTypeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SceneType.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SceneTypeProperty =
            DependencyProperty.Register("SceneType", typeof(string), typeof(SaleListView), new PropertyMetadata(""));


        public SaleListView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The last item with IsCheck true is kept. If none is checked, Q sends a new, empty
        /// SaleItem to SelectSaleItemCommand.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            SaleItem si = new SaleItem();
            foreach (var item in list1?.Items)
            {
                SaleItem listInfo = item as SaleItem;
                if (listInfo != null && listInfo.IsCheck == true)
                {
                    si = listInfo;//选中的商品
                }
            }
            if (e.Key == Key.Q)
            {
                vm?.SelectSaleItemCommand.Execute(si);
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// 计算列表中「商品名称」所在列的实际宽度
        /// </summary>
        /// <returns></returns>
        private double GetNameRegionActualWidth()
        {
            // Same formula as the control view. For example, a desired width of 680 gives (650 *
            // 0.43077) - 10 ≈ 270.
            return (this.list1.DesiredSize.Width - 30) * 0.4307692348957062 - 10;
        }

        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is SaleListViewModel)
            {
                vm = this.DataContext as SaleListViewModel;
                vm.SaleListModel.SaleListFontFamilyString = this.FontFamily.ToString();
                vm.SaleListModel.SceneType = SceneType;
                vm.Element = grid;

                // Only the "Hold" payload runs the shrink animation.
                vm.eventAggregator.GetEvent<ShowAnimationEvent>().Subscribe(o =>
                {
                    if (o.Equals("Hold"))
                    {
                        Animation();
                    }
                });

                // The width read and LoadCommand run on the UI thread after the Loaded handler has
                // returned.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        vm.SaleListModel.NameAndCodeActWidth = this.GetNameRegionActualWidth();

                        vm.LoadCommand.Execute(this);
                    }));
                });
            }
        }

        /// <summary>
        /// 跑动画
        /// </summary>
        private void Animation()
        {
            // Width and height shrink to 0 over 0.3 s. FillBehavior.Stop restores the list's size
            // afterwards, and completion publishes RefreshCartEvent.
            Storyboard storyboardWidth = new Storyboard();
            DoubleAnimation doubleAnimationWidth = new DoubleAnimation(list1.ActualWidth, 0,
                new Duration(TimeSpan.FromSeconds(0.3)), FillBehavior.Stop);

            DoubleAnimation doubleAnimationHeight = new DoubleAnimation(list1.ActualHeight, 0,
                new Duration(TimeSpan.FromSeconds(0.3)), FillBehavior.Stop);

            Storyboard.SetTarget(doubleAnimationWidth, list1);
            Storyboard.SetTargetProperty(doubleAnimationWidth, new PropertyPath(WidthProperty));
            storyboardWidth.Children.Add(doubleAnimationWidth);

            Storyboard.SetTarget(doubleAnimationHeight, list1);
            Storyboard.SetTargetProperty(doubleAnimationHeight, new PropertyPath(HeightProperty));
            storyboardWidth.Children.Add(doubleAnimationHeight);

            storyboardWidth.Completed += (o, e) =>
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    recovery();
                }));
            };
            storyboardWidth.Begin();
        }

        private void recovery()
        {
            var model = this.DataContext as BaseViewModel;
            if (model != null)
            {
                model.eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
            }
        }

        /// <summary>
        /// Sends the border's Tag string, or an empty string when there is none, to
        /// SelectModifyTypeCommand, and stops the click from bubbling.
        /// </summary>
        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (vm != null)
            {
                Border border = sender as Border;
                if (border != null)
                {
                    string info = border.Tag != null ? border.Tag.ToString() : "";

                    vm.SelectModifyTypeCommand.Execute(info);

                    e.Handled = true;
                }
            }
        }
    }
}
