/*
 * Sizes and fills the cashier sale list, and routes keyboard, mouse and animation events from it
 * to a SaleListCtrlViewModel. When the control loads it binds to that view model, hands it the
 * grid and a callback, and then runs the load command on a later dispatcher turn. The callback,
 * GetItemInfoTemplate, chooses an item template, column widths and font sizes from the primary
 * screen resolution and the configured label column count. It also rebuilds the quick-key list. A
 * "Hold" animation event shrinks the list and then publishes a cart refresh. A click on empty list
 * space publishes an event to hide the keyboard.
 */
using J.Core.Events;
using K.CashierModule.Models;
using K.CashierModule.ViewModels;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace K.CashierModule.Views
{
    /// <summary>
    /// SaleListCtrlView.xaml 的交互逻辑
    /// </summary>
    public partial class SaleListCtrlView : UserControl
    {
        /// <summary>
        /// Set only in this_Loaded, and only when the DataContext is a SaleListCtrlViewModel.
        /// Otherwise it stays null, which is why the handlers test it before use.
        /// </summary>
        SaleListCtrlViewModel vm = null;

        /// <summary>
        /// Read once in this_Loaded and copied into SaleListModel.SceneType. Its default is an
        /// empty string.
        /// </summary>
        public string SceneType
        {
            get { return (string)GetValue(SceneTypeProperty); }
            set { SetValue(SceneTypeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SceneType.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SceneTypeProperty =
            DependencyProperty.Register("SceneType", typeof(string), typeof(SaleListCtrlView), new PropertyMetadata(""));


        public SaleListCtrlView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every list item is scanned, and the last one with IsCheck true is kept. If no item is
        /// checked, the Q key passes a new, empty SaleItem to SelectSaleItemCommand. Every key, Q
        /// included, then goes on to the base handler.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e) 
        {
            SaleItem si = new SaleItem();
            foreach (var item in list1?.Items)
            {
                SaleItem listInfo = item as SaleItem;
                if (listInfo != null && listInfo.IsCheck == true)
                {
                    // A later checked item overwrites an earlier one, so with two checked items
                    // the lower one in the list wins.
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
            // Takes 30 off the list's desired width, scales the rest by a fixed fraction and takes
            // off 10 more. For example, a desired width of 680 gives (680 - 30) * 0.43077 ≈ 280,
            // minus 10 = 270.
            return (this.list1.DesiredSize.Width - 30) * 0.4307692348957062 - 10;
        }

        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            // Nothing is wired up unless the DataContext is the expected view model type, so the
            // view then has no key command, no animation and no template callback.
            if (this.DataContext is SaleListCtrlViewModel)
            {
                vm = this.DataContext as SaleListCtrlViewModel;
                vm.SaleListModel.SaleListFontFamilyString = this.FontFamily.ToString();
                vm.SaleListModel.SceneType = SceneType;
                // The view model receives the root grid as its Element, so it can reach this
                // view's visual tree.
                vm.Element = grid;

                // Only the payload "Hold" starts the shrink animation. Other payloads are ignored.
                vm.eventAggregator.GetEvent<ShowAnimationEvent>().Subscribe(o =>
                {
                    if (o.Equals("Hold"))
                    {
                        Animation();
                    }
                });

                // Lets the view model ask this view to redo the template, width and quick-key
                // setup, for instance after settings change.
                vm.OnUpdateTemp = GetItemInfoTemplate;

                // The background task only marshals back to the UI thread. Because the UI thread
                // is busy in this handler, the width read and LoadCommand run after Loaded
                // returns, not inside it.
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
        /// 获取ItemsControl中显示商品信息的模版
        /// </summary>
        private void GetItemInfoTemplate()
        {
            if (vm == null)
            {
                return;
            }

            // The starting key. It is used whenever no branch below replaces it.
            string tempKey = "tempFull";

            double _width = SystemParameters.PrimaryScreenWidth;
            double _height = SystemParameters.PrimaryScreenHeight;
            int showRowNumber = 0;
            // If label_column is missing or not a number, TryParse leaves 0, which every branch
            // below treats as the smallest column count.
            int.TryParse(GlobalClass.Config.label_column, out showRowNumber);
            // These five values are reset on every call, so a previous call's tempThird settings,
            // such as the second quick-key row, do not carry over. The width fields are not reset
            // here and keep their last values unless a branch sets them.
            vm.DataModel.QuickKeySecondRowShow = false;
            vm.DataModel.NameFontSize = 24;
            vm.DataModel.NumIntegerFontSize = 24;
            vm.DataModel.NumDecimalFontSize = 20;
            vm.DataModel.UnitFontSize = 20;
            vm.DataModel.OrgPriceFontSize = 20;


            // An exact match on 1920x1080. For example, HasPreItem true with label_column "4"
            // gives tempSecond with AmtWidth 225, and "6" gives tempThird with a 44 row width and
            // a second quick-key row.
            if (_width == 1920 && _height == 1080)//1920*1080分辨率
            {                
                if (!GlobalClass.HasPreItem || showRowNumber <= 3)
                {
                    tempKey = "tempFull";
                    vm.DataModel.AmtWidth = 240;//总价区域宽度
                }
                else if (showRowNumber > 3 && showRowNumber <= 5)
                {
                    tempKey = "tempSecond";
                    vm.DataModel.AmtWidth = 225;
                }
                else if (showRowNumber > 5)
                {
                    tempKey = "tempThird";
                    vm.DataModel.RowWidth = 44;
                    vm.DataModel.AmtWidth = 215;
                    vm.DataModel.UnitFontSize = 24;
                    vm.DataModel.QuickKeySecondRowShow = true;
                }
            }
            else if (_width == 800 && _height == 600)//800*600
            {
                vm.DataModel.RowWidth = 56;//每一条记录的「序号」宽度设为56
                vm.DataModel.CodeWidth = 360;//每一条记录的「货号/编码」宽度设为360d
                vm.DataModel.PriceWidth = 166;//每一条记录的「单价」宽度设为166d
                vm.DataModel.QtyUnitWidth = 180;//每一条记录的「数量/单位」宽度设为180d
                vm.DataModel.AmtWidth = 200;//每一条记录的「实付总价」宽度设为200d
                vm.DataModel.NameFontSize = 30;
                vm.DataModel.NumIntegerFontSize = 30;
                vm.DataModel.NumDecimalFontSize = 26;
                vm.DataModel.UnitFontSize = 26;


                // With no preceding item, or a count of 0, the full template is used with larger
                // fonts (36/28) and wider price, quantity and amount columns.
                if (!GlobalClass.HasPreItem || showRowNumber == 0)
                {
                    vm.DataModel.NameFontSize = 36;//每一条记录的「商品名称」文本字体大小设为36
                    vm.DataModel.NumIntegerFontSize = 36;//每一条记录的「数量」整数部分文本字体大小设为36
                    vm.DataModel.NumDecimalFontSize = 28;
                    vm.DataModel.UnitFontSize = 28;//每一条记录的单位文本字体大小设为28
                    vm.DataModel.OrgPriceFontSize = 28;//每一条记录的原价文本字体大小设为28
                    //每一条记录的「序号」宽度设为72
                    tempKey = "tempFull";
                    vm.DataModel.RowWidth = 72;
                    vm.DataModel.PriceWidth = 205;//每一条记录的「单价」宽度设为205
                    vm.DataModel.QtyUnitWidth = 205;//每一条记录的「数量/单位」宽度设为205
                    vm.DataModel.AmtWidth = 216;//每一条记录的「实付总价」宽度设为216
                }
                else if (showRowNumber > 0 && showRowNumber <= 3)
                {
                    tempKey = "tempSecond";
                    vm.DataModel.RowWidth = 56;
                    vm.DataModel.PriceWidth = 150;
                    vm.DataModel.QtyUnitWidth = 150;
                    vm.DataModel.AmtWidth = 160;
                }
                else if (showRowNumber > 3)
                {
                    tempKey = "tempThird";
                    vm.DataModel.RowWidth = 44;
                    vm.DataModel.AmtWidth = 165;
                    vm.DataModel.NameFontSize = 26;
                    vm.DataModel.NumIntegerFontSize = 26;
                    vm.DataModel.NumDecimalFontSize = 22;
                    vm.DataModel.OrgPriceFontSize = 18;//每一条记录的原价文本字体大小设为18
                    vm.DataModel.UnitFontSize = 26;//每一条记录的单位文本字体大小设为26
                    vm.DataModel.QuickKeySecondRowShow = true;
                }
            }
            else if (_width == 1024 && _height == 768)//1024*768
            {
                vm.DataModel.RowWidth = 56;//每一条记录的「序号」宽度设为56
                vm.DataModel.CodeWidth = 360;//每一条记录的「货号/编码」宽度设为360d
                vm.DataModel.PriceWidth = 166;//每一条记录的「单价」宽度设为166d
                vm.DataModel.QtyUnitWidth = 180;//每一条记录的「数量/单位」宽度设为180d
                vm.DataModel.AmtWidth = 200;//每一条记录的「实付总价」宽度设为200d
                vm.DataModel.NameFontSize = 30;
                vm.DataModel.NumIntegerFontSize = 30;
                vm.DataModel.NumDecimalFontSize = 26;
                vm.DataModel.UnitFontSize = 26;


                if (!GlobalClass.HasPreItem || (showRowNumber == 0))
                {
                    vm.DataModel.NameFontSize = 28;
                    vm.DataModel.NumIntegerFontSize = 28;
                    vm.DataModel.NumDecimalFontSize = 22;
                    vm.DataModel.UnitFontSize = 22;
                    vm.DataModel.OrgPriceFontSize = 22;

                    tempKey = "tempFull";
                    vm.DataModel.RowWidth = 56;
                    vm.DataModel.CodeWidth = 324;
                    vm.DataModel.PriceWidth = 160;
                    vm.DataModel.QtyUnitWidth = 160;
                    vm.DataModel.AmtWidth = 168;
                }
                else if (showRowNumber > 0 && showRowNumber <= 3)
                {
                    tempKey = "tempSecond";
                    vm.DataModel.RowWidth = 56;
                    vm.DataModel.PriceWidth = 145;
                    vm.DataModel.QtyUnitWidth = 175;
                    vm.DataModel.AmtWidth = 172;
                }
                else if (showRowNumber > 3)
                {
                    tempKey = "tempThird";
                    vm.DataModel.RowWidth = 44;
                    vm.DataModel.AmtWidth = 165;
                    vm.DataModel.NameFontSize = 30;
                    vm.DataModel.NumIntegerFontSize = 30;
                    vm.DataModel.NumDecimalFontSize = 26;
                    vm.DataModel.OrgPriceFontSize = 20;//每一条记录的原价文本字体大小设为20
                    vm.DataModel.UnitFontSize = 30;//每一条记录的单位文本字体大小设为30
                    vm.DataModel.QuickKeySecondRowShow = true;
                }
               
            }
            else if (_width > 1920)
            {
                double multiple = (double)_width / 1920;

                vm.DataModel.NameFontSize = 24 / multiple;
                vm.DataModel.NumIntegerFontSize = 24 / multiple;
                vm.DataModel.NumDecimalFontSize = 20 / multiple;
                vm.DataModel.UnitFontSize = 20 / multiple;
                vm.DataModel.OrgPriceFontSize = 20 / multiple;

                if (!GlobalClass.HasPreItem || showRowNumber <= 3)
                {
                    tempKey = "tempFull";
                }
                else if (showRowNumber > 3 && showRowNumber <= 5)
                {
                    tempKey = "tempSecond";
                    vm.DataModel.AmtWidth = 160;//总价区域宽度
                }
                else if (showRowNumber > 5)
                {
                    tempKey = "tempThird";
                    vm.DataModel.RowWidth = 44;
                    vm.DataModel.AmtWidth = 134;
                    vm.DataModel.UnitFontSize = 24 / multiple;
                    vm.DataModel.QuickKeySecondRowShow = true;
                }
            }
            else
            {
                // This branch catches every width below 1920 other than the two exact sizes above,
                // plus 1920 with a height other than 1080. The cap keeps multiple at or below 1.
                // For example, 1366 wide gives 1366/1920 ≈ 0.711 and a code column of about 285.
                double multiple = _width / 1920;
                if (multiple > 1)
                {
                    multiple = 1;
                }
                vm.DataModel.RowWidth = 56;//每一条记录的「序号」宽度设为56
                vm.DataModel.CodeWidth = 400 * multiple;//每一条记录的「货号/编码」宽度设为400d
                vm.DataModel.PriceWidth = 166;//每一条记录的「单价」宽度设为166d
                vm.DataModel.QtyUnitWidth = 180;//每一条记录的「数量/单位」宽度设为180d
                vm.DataModel.AmtWidth = 200;//每一条记录的「实付总价」宽度设为200d
                vm.DataModel.NameFontSize = 32;//每一条记录的「商品名称」文本字体大小设为32
                vm.DataModel.NumIntegerFontSize = 32;//每一条记录的「数量」整数部分文本字体大小设为32
                vm.DataModel.NumDecimalFontSize = 28;
                vm.DataModel.UnitFontSize = 28;//每一条记录的单位文本字体大小设为28

                // Only the count matters inside this test. With no preceding item and a count of
                // 6, the outer test passes and the inner test (6 >= 3) picks tempOtherSecond.
                // Counts of 0 to 2 stay on tempFull.
                if (!GlobalClass.HasPreItem || showRowNumber < 5)
                {
                    if (showRowNumber >= 3)
                    {
                        vm.DataModel.RowWidth = 56;//每一条记录的「序号」宽度设为56
                        vm.DataModel.PriceWidth = 145;//每一条记录的「单价」宽度设为145
                        vm.DataModel.QtyUnitWidth = 175;//每一条记录的「数量/单位」宽度设为175
                        vm.DataModel.AmtWidth = 172;//每一条记录的「实付总价」宽度设为172

                        tempKey = "tempOtherSecond";
                    }
                }
                else if (showRowNumber >= 5 && showRowNumber < 7)
                {
                    tempKey = "tempSecond";
                    vm.DataModel.RowWidth = 56;
                    vm.DataModel.PriceWidth = 145;
                    vm.DataModel.QtyUnitWidth = 175;
                    vm.DataModel.AmtWidth = 172;
                }
                else
                {
                    tempKey = "tempThird";
                    vm.DataModel.RowWidth = 44;
                    vm.DataModel.AmtWidth = 155;
                    vm.DataModel.NameFontSize = 30;
                    vm.DataModel.NumIntegerFontSize = 30;
                    vm.DataModel.NumDecimalFontSize = 26;
                    vm.DataModel.OrgPriceFontSize = 26;//每一条记录的原价文本字体大小设为26
                    vm.DataModel.UnitFontSize = 30;//每一条记录的单位文本字体大小设为30
                    vm.DataModel.QuickKeySecondRowShow = true;
                }
               
            }

            // FindResource throws if the key is not found, so tempFull, tempSecond, tempThird and
            // tempOtherSecond must all exist in this control's resources.
            DataTemplate template = this.FindResource(tempKey) as DataTemplate;

            list1.ItemTemplate = template;

            // The quick-key list is rebuilt from scratch on every call, in a fixed order, using
            // the key bindings held in QuickDic.
            vm.SaleListModel.ShortKeyList?.Clear();

            vm.SaleListModel.ShortKeyList.Add(new Models.ShortKeyInfo()
            {
                Name = "改数量",
                Key = vm.QuickDic["CashierView_UpdateNumber"]
            });
            vm.SaleListModel.ShortKeyList.Add(new Models.ShortKeyInfo()
            {
                Name = "改价",
                Key = vm.QuickDic["CashierView_UpdatePrice"]
            });
            vm.SaleListModel.ShortKeyList.Add(new Models.ShortKeyInfo()
            {
                Name = "删除",
                Key = vm.QuickDic["CashierView_DeleteItem"]
            });
            vm.SaleListModel.ShortKeyList.Add(new Models.ShortKeyInfo()
            {
                Name = "折扣",
                Key = vm.QuickDic["CashierView_Discount"]
            });
            vm.SaleListModel.ShortKeyList.Add(new Models.ShortKeyInfo()
            {
                Name = "赠送",
                Key = vm.QuickDic["CashierView_GiveItem"]
            });
            vm.SaleListModel.ShortKeyList.Add(new Models.ShortKeyInfo()
            {
                Name = "营业员",
                Key = vm.QuickDic["CashierView_SalesMan"]
            });
            vm.SaleListModel.ShortKeyList.Add(new Models.ShortKeyInfo()
            {
                Name = "积分兑换",
                Key = vm.QuickDic["CashierView_Exchange"]
            });

            // Actions whose bound key is null or empty are dropped. The matches are copied into a
            // list first, so removing them does not change the collection while it is being
            // enumerated.
            var delOptionKeyList = vm.SaleListModel.ShortKeyList.Where(x => string.IsNullOrEmpty(x.Key)).ToList();
            if (delOptionKeyList != null)
            {
                for (int i = 0; i < delOptionKeyList.Count; i++)
                {
                    vm.SaleListModel.ShortKeyList.Remove(delOptionKeyList[i]);
                }
            }

            // On the inventory page, the hosting window's view model can narrow the quick keys
            // further. If the window is not a BatchInventoryDetailViewModel, the list stays as
            // built.
            if (GlobalClass.CurPageBusiness == Core.Common.BusinessType.Inventory)
            {
                var model = Window.GetWindow(this)?.DataContext as ViewModels.Dialogs.BatchInventoryDetailViewModel;
                if (model != null)
                {
                    // When the window's CashierModel.State is "2", no quick keys are shown at all.
                    if (model.CashierModel.State == "2")
                    {
                        vm.SaleListModel.ShortKeyList.Clear();
                    }
                    else
                    {
                        // Otherwise every entry but "改数量" and "删除" is removed, so at most those
                        // two remain.
                        var delRecyclingBusiness = vm.SaleListModel.ShortKeyList.Where(x => x.Name == "改价" | x.Name == "折扣" | x.Name == "赠送" | x.Name == "营业员" | x.Name == "积分兑换")?.ToList();
                        if (delRecyclingBusiness != null)
                        {
                            for (int i = 0; i < delRecyclingBusiness.Count; i++)
                            {
                                vm.SaleListModel.ShortKeyList.Remove(delRecyclingBusiness[i]);
                            }
                        }
                    }
                }
            }

            // Only the tempThird branches set QuickKeySecondRowShow, so only they get the
            // alternative panel for the quick-key items control.
            if (vm.DataModel.QuickKeySecondRowShow)
            {
                itemoper.ItemsPanel = this.FindResource("filerItemsPanelTemplate") as ItemsPanelTemplate;
            }
            else
            {
                itemoper.ItemsPanel = this.FindResource("defalutItemsPanelTemplate") as ItemsPanelTemplate;
            }
        }

        /// <summary>
        /// 跑动画
        /// </summary>
        private void Animation()
        {
            // Width and height both run from the list's current actual size to 0 in 0.3 s within
            // one storyboard. FillBehavior.Stop drops the animated values when it ends, so the
            // list returns to its normal size.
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

            // The cart refresh is published only after the shrink finishes.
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
            // Publishes RefreshCartEvent with a null payload through the view model's event
            // aggregator. If the DataContext is not a BaseViewModel, nothing is sent.
            var model = this.DataContext as BaseViewModel;
            if (model != null)
            {
                model.eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
            }
        }

        /// <summary>
        /// The clicked border's Tag, as a string, names the modify type. A border with no Tag sends
        /// an empty string. Marking the event handled stops it from bubbling to parent elements.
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

        /// <summary>
        /// Hit-tests the point and walks up the visual tree until an element is an item container,
        /// and then returns that container's data item. It returns null if the walk reaches the
        /// ItemsControl itself or runs out of parents.
        /// </summary>
        private object GetElementFromPoint(ItemsControl itemsControl, Point point)
        {
            UIElement element = itemsControl.InputHitTest(point) as UIElement;

            while (element != null)
            {
                if (element == itemsControl)
                    return null;

                object item = itemsControl.ItemContainerGenerator.ItemFromContainer(element);
                // ItemFromContainer returns DependencyProperty.UnsetValue for an element that is
                // not an item container, so the walk goes on to its parent.
                if (!item.Equals(DependencyProperty.UnsetValue))
                    return item;

                element = (UIElement)VisualTreeHelper.GetParent(element);
            }

            return null;
        }

        /// <summary>
        /// A left-button release that lands outside every list item publishes HideKeybordEvent. A
        /// release on an item does nothing here.
        /// </summary>
        private void list1_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (vm != null)
            {
                var objElement = this.GetElementFromPoint(sender as ItemsControl, e.GetPosition(sender as ItemsControl));

                if (objElement == null)
                {
                    vm.eventAggregator.GetEvent<HideKeybordEvent>().Publish();
                }
            }
        }
    }
}
