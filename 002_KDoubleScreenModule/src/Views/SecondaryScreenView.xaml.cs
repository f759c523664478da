/*
 * Runs the second-screen window's image carousel and keeps its item grid scrolled to the current
 * row. On load it runs the view model's LoadCmd and subscribes JumpRow to DataGridJumpRowEvent. It
 * also restarts the carousel whenever the image list changes. One DispatcherTimer advances the
 * image on each tick while IsAutoPlay is set, and it reads the interval from the model again on
 * every tick. The large and small image areas always show the same picture, selected by the shared
 * imgIndex.
 */
using K.Core.Events;
using K.DoubleScreenModule.Tools;
using K.DoubleScreenModule.ViewModels;
using System.Windows;
using System.Windows.Threading;

namespace K.DoubleScreenModule.Views
{
    /// <summary>
    /// SecondaryScreenView.xaml 的交互逻辑
    /// </summary>
    public partial class SecondaryScreenView : Window
    {
        /// <summary>
        /// 轮播计时：IsAutoPlay 时每隔 ImgInterval 换下一张图
        /// </summary>
        private readonly DispatcherTimer imgTimer = new DispatcherTimer();

        /// <summary>
        /// 当前显示的图在 ImgList 中的序号
        /// </summary>
        private int imgIndex;

        public SecondaryScreenView()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Util.AutoSize(grid);
            var vm = DataContext as SecondaryScreenViewModel;
            vm?.LoadCmd.Execute(this);
            vm?.eventAggregator.GetEvent<DataGridJumpRowEvent>().Subscribe(JumpRow);
            if (vm != null)
            {
                // 图片换了从第一张起
                vm.DataModel.ImgList.CollectionChanged += (s, args) => ShowImage(0);
                // The first tick uses the interval that applied at load time. A later change to
                // ImgInterval is copied in at the end of the following tick, so it takes effect
                // one tick late.
                imgTimer.Interval = vm.DataModel.ImgInterval;
                imgTimer.Tick += (s, args) =>
                {
                    if (vm.DataModel.IsAutoPlay)
                    {
                        // The timer keeps ticking while auto play is off, so that the interval
                        // stays in sync and play resumes without restarting the timer.
                        ShowImage(imgIndex + 1);
                    }
                    if (imgTimer.Interval != vm.DataModel.ImgInterval)
                    {
                        imgTimer.Interval = vm.DataModel.ImgInterval;
                    }
                };
                imgTimer.Start();
                ShowImage(0);
            }
        }

        /// <summary>
        /// 显示第 index 张图（过了最后一张回到第一张），大图、小图同一张
        /// </summary>
        private void ShowImage(int index)
        {
            var list = (DataContext as SecondaryScreenViewModel)?.DataModel?.ImgList;
            // The modulo wraps the index. With 3 images, index 3 becomes 0. A null or empty list
            // gives index 0 and no content.
            imgIndex = list?.Count > 0 ? index % list.Count : 0;
            smallImage.Content = bigImage.Content = list?.Count > 0 ? list[imgIndex] : null;
        }

        /// <summary>
        /// 商品列表滚动到当前行（行号从 0 起）
        /// </summary>
        private void JumpRow(string row)
        {
            // Text that does not parse as a number, or a row outside the grid's current items, is
            // ignored and causes no scrolling.
            if (int.TryParse(row, out int index) && index >= 0 && index < itemGrid.Items.Count)
            {
                itemGrid.ScrollIntoView(itemGrid.Items[index]);
            }
        }
    }
}
