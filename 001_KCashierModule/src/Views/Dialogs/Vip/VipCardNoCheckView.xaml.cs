/*
 * Handles a dialog where a VIP card number is typed. It also rejects the same input when it
 * arrives from a card swipe or scanner. Every key is first sent through OnPreviewKeyDown to a
 * ScanCodesHelper, which is built with ScanSucces as its key callback. ScanSucces either rejects a
 * scanned entry or passes the key to the quick-key manager. Error text flows from the view model's
 * OnQueryTextError event into the TxtErr dependency property, whose change callback switches the
 * textbox to the error style. Typing again clears it. UserControl_Loaded must run first, because
 * it stores the view model and registers the quick-key actions.
 */
using K.CashierModule.Helpers;
using K.CashierModule.ViewModels.Dialogs.Vip;
using K.Controls.Controls;
using K.Core.Definition;
using K.Core.IniConfig;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs.Vip
{
    /// <summary>
    /// VipCardNoCheckView.xaml 的交互逻辑
    /// </summary>
    public partial class VipCardNoCheckView : UserControl
    {
        /// <summary>
        /// Null until UserControl_Loaded finds a VipCardNoCheckViewModel in DataContext; the
        /// null-conditional calls below cover events arriving before that.
        /// </summary>
        private VipCardNoCheckViewModel vm;

        #region 扫码处理
        /// <summary>
        /// 扫码监听类
        /// </summary>
        public ScanCodesHelper CodesHelper;

        public VipCardNoCheckView()
        {
            InitializeComponent();

            CodesHelper = new ScanCodesHelper(ScanSucces);
        }

        /// <summary>
        /// 扫码结果监听方法
        /// </summary>
        /// <param name="key"></param>
        private void ScanSucces(Key key)
        {
            // A Return that ends input the helper judges to be a scan rejects the entry: the text
            // is cleared, the error is pushed to TxtErr, and the helper is reset so the next entry
            // is measured from scratch. Return then skips the quick-key step.
            if (CodesHelper.IsScan() && (key == Key.Return))
            {
                if (vm != null)
                {
                    vm.DataModel.QueryTxt = "";
                    vm.DataModel.QueryTxtErr = "刷卡无效,请手输卡号！";
                    QueryTextErrorUI();
                }
                CodesHelper.Reset();
                return;
            }

            //处理快键键
            QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(key), null);
           
            // Backspace on an empty box resets the helper, so keys from an abandoned entry do not
            // count toward the next one.
            if (key == Key.Back && string.IsNullOrEmpty(txt.Text))
            {
                CodesHelper.Reset();
                return;
            }
            if (key == Key.Return)
            {
                CodesHelper.Reset();
            }
        }

        #endregion

        #region QueryTxt

        /// <summary>
        /// Bridges the view model's error text to the textbox: setting it drives focus, selection
        /// and style through TxtErrChange.
        /// </summary>
        public static DependencyProperty TxtErrProperty =
            DependencyProperty.Register("TxtErr", typeof(string), typeof(VipCardNoCheckView), new
                PropertyMetadata(TxtErrChange));

        public string TxtErr
        {
            get { return (string)GetValue(TxtErrProperty); }
            set { SetValue(TxtErrProperty, value); }
        }
        public static void TxtErrChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a non-empty error acts here; selecting all lets the next keystrokes replace the
            // rejected text. An empty value changes nothing, and txt_TextChanged restores the
            // normal style instead.
            if (!string.IsNullOrEmpty(e.NewValue.ToString()))
            {
                if (d is VipCardNoCheckView view)
                {
                    view.txt.Focus();
                    view.txt.SelectAll();
                    view.txt.Style = (Style)Application.Current.Resources["TextBoxBaseStyle_Error"];
                }
            }
        }

        private void QueryText(bool isCutStr = false)
        {
            // Logs the collected keys, their timings and the scan verdict before QueryOperator is
            // chosen.
            vm.logger.Info("输入数据:" +string.Join(",", CodesHelper.GetResult())+",输入框数据：" + txt.Text);
            vm.logger.Info("输入间隔:" + string.Join(",", CodesHelper.GetDurations()));
            vm.logger.Info($"是否为扫码:{CodesHelper.IsScan()}");
            // Empty query text sets "0" and stops. A scan with two or more characters sets "3",
            // which becomes "1" when isCutStr is true and the card-string setting is on.
            // Otherwise, the no-Enter settings can still set "1".
            if (string.IsNullOrEmpty(vm.DataModel.QueryTxt))
            {
                vm.DataModel.QueryOperator = "0";
                return;
            }

            if (CodesHelper.IsScan() && !string.IsNullOrEmpty(txt.Text) && txt.Text.Length > 1)
            {
                vm.DataModel.QueryOperator = "3";
            }

            if (isCutStr && vm.DataModel.QueryOperator == "3" && IniCardConfig.NeedHandleCardString())
            {
                vm.DataModel.QueryOperator = "1";
                return;
            }

            //扩展：扫码枪不需要发送Enter键
            if (IniCardConfig.NeedHandleCardString_NoEnter() && IniCardConfig.NeedStartEnd_NoEnter(vm.DataModel.QueryTxt))
            {
                vm.DataModel.QueryOperator = "1";
            }
        }


        #endregion

        #region 重写方法

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // While Alt is held, WPF reports Key.System and puts the real key in SystemKey, so
            // this unwraps it before analysis.
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            // Runs in the preview phase, so the helper sees each key before the textbox handles
            // it.
            CodesHelper.AnalysisKey(key);
            base.OnPreviewKeyDown(e);
        }

        #endregion

        #region 页面事件

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is VipCardNoCheckViewModel vm)
            {
                this.vm = vm;

                AutoControl.Apply(grid);
                txt.Focusable = true;
                vm.OnQueryTextError += QueryTextErrorUI;
                txt.Focus();

                vm.LoadData();
            }
            // Runs even without the expected view model; the close and enter actions then do
            // nothing because of vm?, and the read action is always empty.
            loadAction();
        }
        private void loadAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipCardNoCheckView_Close, () => { vm?.CloseCommand.Execute(); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipCardNoCheckView_Read, () => { });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipCardNoCheckView_Enter, () => { vm?.EnterCommand.Execute(); });
        }

        private void Image_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            vm.CloseCommand.Execute();
        }

        private void btnread_Click(object sender, RoutedEventArgs e)
        {
            vm?.ReadCommand.Execute();
        }

        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(this.TxtErr))
            {
                // The chained assignment clears both error sources at once; setting TxtErr to ""
                // fires TxtErrChange, which ignores empty values.
                vm.DataModel.QueryTxtErr = this.TxtErr = "";
                txt.Style = (Style)Application.Current.Resources["TextBoxBaseStyle"];
            }
            // Keeps the caret at the end after each change, including after the error selection.
            txt.SelectionStart = txt.Text.Length;  //光标位置
        }

        private void QueryTextErrorUI()
        {
            this.TxtErr = vm.DataModel.QueryTxtErr;
        }

        #endregion
    }
}
