/*
 * Backs a dialog that lists learning records and moves a single mark among them through each
 * record's Check flag. Loaded applies AutoControl to grid, stores the data context as vm and calls
 * LoadData, and every other handler works through that vm field. Return runs OKCmd, Up and Down
 * move the mark one row by the record's string Index, a row click moves the mark to that row, and
 * the close image runs CloseCmd.
 */
using System;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.CashierModule.ViewModels.Dialogs.SettingView;
using K.CashierModule.Models.SettingView;
using K.Core.Tools;
using K.Controls.Controls;
using System.Windows.Media.Animation;
using K.Core.Common;
using System.Windows.Controls.Primitives;

namespace K.CashierModule.Views.Dialogs.SettingView
{
    public partial class Setting_AIStudyView : UserControl
    {
        /// <summary>
        /// Set only in UserControl_Loaded, and only when the data context is a
        /// Setting_AIStudyViewModel; until then the key handler ignores every key.
        /// </summary>
        Setting_AIStudyViewModel vm;

        public Setting_AIStudyView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is Setting_AIStudyViewModel vtm)
            {
                vm = vtm;
                vtm.LoadData();
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (vm != null)
            {
                switch (e.Key)
                {
                    case Key.Return:
                        vm.OKCmd.Execute();
                        break;
                    case Key.Up:
                    case Key.Down:
                        ChoiseAction(e.Key);
                        break;
                }    
            }
        }


        private void ChoiseAction(Key key)
        {
            if (vm.AIStudyModel.Learnings.Count > 0)
            {
                // Index is used as a 1-based row position held as a string: with 5 records and "3"
                // checked, Down checks "4" and Up checks "2", while Down at "5" or Up at "1"
                // changes nothing. No checked record or a non-numeric Index also leaves the mark
                // where it is.
                var nowData = vm.AIStudyModel.Learnings.FirstOrDefault(x => x.Check);
                if (nowData != null && int.TryParse(nowData.Index, out int nowrow))
                {
                    if (key == Key.Down && nowrow < vm.AIStudyModel.Learnings.Count)
                    {
                        int nextrow = ++nowrow;
                        nowData.Check = false;
                        vm.AIStudyModel.Learnings.FirstOrDefault(x => x.Index == nextrow.ToString()).Check = true;
                    }
                    if (key == Key.Up && nowrow > 1)
                    {
                        int nextrow = --nowrow;
                        nowData.Check = false;
                        vm.AIStudyModel.Learnings.FirstOrDefault(x => x.Index == nextrow.ToString()).Check = true;
                    }
                }
                
            }
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            vm.CloseCmd.Execute();
        }

        private void DataGridRow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is FrameworkElement dataGridRow
                && dataGridRow.DataContext is StudyData Info)
            {
                // Clearing every flag first leaves the clicked record as the only checked one,
                // whatever was checked before; ForEach means Learnings is a List.
                vm.AIStudyModel.Learnings.ForEach(x => x.Check = false);
                vm.AIStudyModel.Learnings.FirstOrDefault(x => x.Index == Info.Index).Check = true;
            }
        }
    }
}
