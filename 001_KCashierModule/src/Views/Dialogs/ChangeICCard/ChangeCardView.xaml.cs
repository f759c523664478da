/*
 * Code-behind for a WPF dialog that swaps a member's old card for a new one: the user enters the
 * old card, then the new card, then confirms. Every key is first passed to ScanCodesHelper, which
 * tells scanner input from typing. A scanned Enter normalises the query and runs QueryVipCommand;
 * any other key goes to QuickKeyManager, which runs the shortcut actions registered in loadAction.
 * The view and the view model's DataModel share the error strings, button text and enabled flag.
 * The field vm is set only in UserControl_Loaded, and most handlers assume Loaded has already run
 * with a ChangeCardViewModel as DataContext.
 */
using K.CashierModule.Helpers;
using K.CashierModule.ViewModels.Dialogs.ChangeICCard;
using K.Controls.Controls;
using K.CashierModule.Models.Dialogs.ChangeICCard;
using K.Controls.Properties;
using K.Core;
using K.Core.Definition;
using K.Core.IniConfig;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace K.CashierModule.Views.Dialogs.ChangeICCard
{
    /// <summary>
    /// ChangeCardView.xaml 的交互逻辑
    /// </summary>
    public partial class ChangeCardView : UserControl
    {
        /// <summary>
        /// Set only in UserControl_Loaded; several handlers and shortcuts dereference it without a
        /// null check.
        /// </summary>
        private ChangeCardViewModel vm = null;
        /// <summary>
        /// Old-card text recorded by ShowBtnText; oldCard_LostFocus compares against it to skip a
        /// repeat query, and it is cleared on completion or when the old-card box is emptied.
        /// </summary>
        private string oldvipcard = string.Empty;

        /// <summary>
        /// Built with ScanSucces as its callback and fed every key by OnPreviewKeyDown.
        /// </summary>
        public ScanCodesHelper CodesHelper;
        public ChangeCardView()
        {
            InitializeComponent();
            CodesHelper = new ScanCodesHelper(ScanSucces);
        }

        private void ScanSucces(Key key)
        {
            // For a scan ending in Enter, QueryText(true) first normalises QueryTxt and sets
            // QueryOperator, then the query runs with "1". The reset lets the next scan start from
            // an empty sequence.
            if (CodesHelper.IsScan() && key == Key.Return)
            {
                QueryText(true);
                vm?.QueryVipCommand.Execute("1");
                CodesHelper.Reset();
            }
            else
            {
                // Non-scan keys are forwarded by key code for this view type, so the operations
                // from loadAction run. The helper is reset on Backspace in an empty new-card box
                // or on Enter, so a partial sequence does not carry into the next input.
                QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(key));
                if (key == Key.Back && string.IsNullOrEmpty(this.newCard.Text))
                {
                    CodesHelper.Reset();
                }
                else if (key == Key.Return)
                {
                    CodesHelper.Reset();
                }
            }

        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Alt combinations arrive as Key.System with the real key in SystemKey; unwrapping
            // lets the helper see the actual key, and the preview event sees it before the text
            // boxes handle it.
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            CodesHelper.AnalysisKey(key);
            base.OnPreviewKeyDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is ChangeCardViewModel vm)
            {
                // The pattern variable shadows the field, so it is copied across here.
                this.vm = vm;
                AutoControl.Apply(grid);
                this.Focusable = true;
                oldCard.Focus();
                vm.QueryOldCardAfter += QueryOldCardAfter;
            }

            // Runs even when DataContext is not the view model, in which case the shortcuts that
            // use this.vm without a check would throw.
            loadAction();
        }

        private void loadAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ChangeCardView_Close, () =>
            {
                if (vm != null) vm.CloseCommand.Execute();
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ChangeCardView_Read, () =>
            {
                // IsComplete is read through this.vm without a null check, so the ?. on the next
                // line adds no protection.
                if (!this.vm.DataModel.IsComplete)
                {
                    vm?.ReadCommand.Execute();
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ChangeCardView_ShowOldCard, () =>
            {
                oldCard.Focus();
                oldCard.SelectAll();
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ChangeCardView_ShowNewCard, () =>
            {
                if (string.IsNullOrEmpty(vm?.DataModel?.QueryOldCardTxtErr))
                {
                    newCard.Focus();
                    newCard.SelectAll();
                }
            });
            // Enter has three cases. With the old-card box focused, QueryOldCardAfter moves focus
            // on or back. If the change button is hidden, oldvipcard is cleared so the same old
            // card can be queried again, Complete runs and focus returns to the old card.
            // Otherwise, with a non-empty new-card box focused, the query runs with "2" and the
            // button is refreshed.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ChangeCardView_Enter, () =>
            {
                if (oldCard.IsFocused)
                {
                    QueryOldCardAfter();
                    return;
                }
                if (!vm.DataModel.IsShowChangeBtn)
                {
                    oldvipcard = string.Empty;
                    vm?.CompleteCommand.Execute();
                    oldCard.Focus();
                    oldCard.SelectAll();
                }
                else if (newCard.IsFocused)
                {
                    if (!string.IsNullOrEmpty(this.newCard.Text))
                    {
                        vm?.QueryVipCommand.Execute("2");
                    }

                    ShowBtnText();
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ChangeCardView_OKChangeCard, () =>
            {
                if (!this.vm.DataModel.IsComplete)
                {
                    vm?.ChangeCommand.Execute();
                }
            });
        }

        private void keyboardbg_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Toggles the on-screen keyboard and swaps its icon; any state other than Visible or
            // Collapsed is left unchanged.
            switch (keyboard.Visibility)
            {
                case Visibility.Visible:
                    vm.DataModel.KeyIcon = (ImageSource)Application.Current.Resources["KeyBoardUpIcon"];
                    keyboard.Visibility = Visibility.Collapsed;
                    break;
                case Visibility.Collapsed:
                    vm.DataModel.KeyIcon = (ImageSource)Application.Current.Resources["KeyBoardDownIcon"];
                    keyboard.Visibility = Visibility.Visible;
                    break;
            }
        }

        private void btnread_Click(object sender, RoutedEventArgs e)
        {
            if (btnread.IsEnabled)
            {
                vm?.ReadCommand.Execute();
                newCard.Focus();
                newCard.SelectAll();
            }
        }

        private void oldCard_TextChanged(object sender, TextChangedEventArgs e)
        {
            // An edit made while an old-card error is showing only clears that error; otherwise
            // the dialog returns to its first step with the old-card prompt, an empty CardVipInfo
            // and the button disabled.
            if (!string.IsNullOrEmpty(vm.DataModel.QueryOldCardTxtErr))
            {
                vm.DataModel.QueryOldCardTxtErr = "";
            }
            else
            {
                vm.DataModel.BtnText = Lang.tip_enter_old_member_card;
                vm.DataModel.IsFrist = true;
                vm.DataModel.Vip = new CardVipInfo();
                vm.DataModel.IsBtnUse = false;
            }
            // Keeps the caret at the end, so scanned or typed characters keep appending.
            oldCard.SelectionStart = oldCard.Text.Length;
            // 删除显示信息
            if (string.IsNullOrEmpty(this.oldCard.Text) && !string.IsNullOrEmpty(this.oldvipcard))
            {
                // Forgetting the old card here means re-entering the same number will trigger a
                // query again on lost focus.
                this.oldvipcard = string.Empty;
            }
        }


        private void newCard_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(vm.DataModel.QueryTxtErr))
            {
                vm.DataModel.QueryTxtErr = "";
            }

            newCard.SelectionStart = newCard.Text.Length;
            var newCardTxt = this.newCard.Text;
            // The confirm button is enabled as soon as both boxes hold text and no new-card error
            // remains.
            if(!string.IsNullOrEmpty(this.oldCard.Text) && !string.IsNullOrEmpty(newCardTxt))
            {
                if (string.IsNullOrEmpty(vm?.DataModel?.QueryTxtErr))
                {
                    vm.DataModel.BtnText = Lang.bt_confirmed_card_change;
                    vm.DataModel.IsBtnUse = true;
                    return;
                }
            }

            // Otherwise the new-card prompt is shown if the old card has no error, or if a
            // new-card error is present.
            if (string.IsNullOrEmpty(vm?.DataModel?.QueryOldCardTxtErr) || !string.IsNullOrEmpty(vm?.DataModel?.QueryTxtErr))
            {
                vm.DataModel.BtnText = Lang.tip_enter_new_member_card;
                vm.DataModel.IsBtnUse = false;

            }
        }

        /// <summary>
        /// 更换前点击后输入框
        /// </summary>
        private void QueryOldCardAfter(bool isNewCardQuery = false)
        {
            // First case: the old card queried cleanly and this was not a new-card query, so focus
            // moves to the new card. Second case: any old-card error sends focus back to the old
            // card. Third case: a new-card error refreshes the button.
            if (string.IsNullOrEmpty(vm?.DataModel?.QueryOldCardTxtErr) && !isNewCardQuery)
            {
                newCard.Focus();
                newCard.SelectAll();
                ShowBtnText();
            }
            else if (!string.IsNullOrEmpty(vm?.DataModel?.QueryOldCardTxtErr))
            {
                oldCard.Focus();
                oldCard.SelectAll();
            }
            else if (!string.IsNullOrEmpty(vm?.DataModel?.QueryTxtErr))
            {
                ShowBtnText();
            }
        }

        private void ShowBtnText()
        {
            // The button is enabled only when all four hold: no new-card error, new-card text
            // present, old-card text present and no old-card error.
            if (string.IsNullOrEmpty(vm?.DataModel?.QueryTxtErr))
            {
                if (!string.IsNullOrEmpty(vm?.DataModel?.QueryTxt))
                {
                    if (!string.IsNullOrEmpty(vm?.DataModel?.QueryOldCardTxt))
                    {
                        if (string.IsNullOrEmpty(vm?.DataModel?.QueryOldCardTxtErr))
                        {
                            vm.DataModel.BtnText = Lang.bt_confirmed_card_change;
                            vm.DataModel.IsBtnUse = true;
                            return;
                        }
                    }
                }
            }
            vm.DataModel.BtnText = Lang.tip_enter_new_member_card;
            vm.DataModel.IsBtnUse = false;
            //判断有没有跟换信息
            oldvipcard = this.oldCard.Text;
        }

        private void btncomplete_Click(object sender, RoutedEventArgs e)
        {
            if (!vm.DataModel.IsShowChangeBtn)
            {
                vm?.CompleteCommand.Execute();
                oldCard.Focus();
                oldCard.SelectAll();
            }
        }

        private void QueryText(bool isCutStr = false)
        {
            // Logs the captured keys, their timing gaps and the scan verdict next to the box text.
            vm.logger.Info("输入数据:" + string.Join(",", CodesHelper.GetResult()) + ",输入框数据" + this.newCard.Text);
            vm.logger.Info("输入间隔:" + string.Join(",", CodesHelper.GetDurations()));
            vm.logger.Info(string.Format("是否为扫码:{0}", CodesHelper.IsScan()));
            // 如果没有查询条件 则取值设置为0
            if (string.IsNullOrEmpty(vm.DataModel.QueryTxt))
            {
                vm.DataModel.QueryOperator = "0";
                return;
            }
            // Operator "3" is set only for a scan with more than one character in the new-card
            // box; a single character leaves the operator unchanged.
            if (CodesHelper.IsScan())
            {
                // 如果是扫码 则取值设置为3
                if (!string.IsNullOrEmpty(this.newCard.Text) && this.newCard.Text.Length > 1)
                {
                    vm.DataModel.QueryOperator = "3";
                }
            }
            if (isCutStr)
            {
                //判断是否需要处理卡号
                if(vm.DataModel.QueryOperator == "3" && IniCardConfig.NeedHandleCardString())
                {
                    vm.DataModel.QueryTxt = IniCardConfig.HandleCardString(vm.DataModel.QueryTxt);
                    vm.DataModel.QueryOperator = "1";
                    return;
                }
            }
            if (IniCardConfig.NeedHandleCardString_NoEnter())
            {
                //判断是否为读卡查询
                if (IniCardConfig.NeedStartEnd_NoEnter(vm.DataModel.QueryTxt))
                {
                    vm.DataModel.QueryOperator = "1";
                }

                vm.DataModel.QueryTxt = IniCardConfig.HandleCardString_NoEnter(vm.DataModel.QueryTxt);
            }
        }

        private void newCard_GotFocus(object sender, RoutedEventArgs e)
        {
            // The new-card box cannot keep focus until the old card has text and no error.
            if (!string.IsNullOrEmpty(vm.DataModel.QueryOldCardTxtErr) || string.IsNullOrEmpty(vm.DataModel.QueryOldCardTxt))
            {
                this.oldCard.Focus();
                this.oldCard.SelectAll();
            }
        }

        private void oldCard_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the old-card box runs the query with "0" only when it has text, shows no
            // error and differs from the last recorded old card.
            if(!string.IsNullOrEmpty(this.oldCard.Text) && string.IsNullOrEmpty(vm.DataModel.QueryOldCardTxtErr) && this.oldvipcard != this.oldCard.Text)
            {
                vm?.QueryVipCommand.Execute("0");

            }
        }
    }
}
