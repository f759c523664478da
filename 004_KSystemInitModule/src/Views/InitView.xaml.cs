/*
 * Code-behind for the init screen. It feeds keystrokes to a scan-code helper, which calls back
 * with either a finished barcode or a single key, and routes these to the view model's QR handling
 * or to quick-key actions. The view model reference is taken from the DataContext in the Loaded
 * handler, and the quick keys for switching mode, closing and confirming are registered there too.
 * Clicking a tile border highlights it, then runs the init command with the tile's Tag after a
 * short delay.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Diagnostics;
using K.Controls.Controls.Helper;
using K.Controls.Tools;
using K.Core.Tools;
using K.SystemInitModule.ViewModels;
using K.Core.Definition;
using System.Windows.Media.Effects;
using K.Core.Models;
using J.Wpf.Ioc;

namespace K.SystemInitModule.Views
{
	/// <summary>
	/// InitView.xaml 的交互逻辑
	/// </summary>
	public partial class InitView : UserControl
    {
        #region 第二方法扫码器
        public CommonScanCodeHelper CodeHelper;
        private CommonScanCodeHelper.ScanSuccesEventHandler handler;
        #endregion

        private InitViewModel vm;
        public InitView()
        {
            InitializeComponent();
            handler = new CommonScanCodeHelper.ScanSuccesEventHandler(ScanSuccess);
            CodeHelper = new CommonScanCodeHelper(handler, 0.09);
        }
        #region 扫码器
        /// <summary>
        /// 扫码器回调函数
        /// </summary>
        private void ScanSuccess(string barcode, string input, Key key)
        {
            // While the view model shows its loading state, input is dropped, so a scan made
            // during a running operation is lost.
            if (vm.DataModel.ShowLoading)
            {
                return;
            }
            vm.logger.Info("输入码为：" + input);
            // Input counts as a scan only when the collected text contains the name of Key.Return
            // and the helper also judges it a scan; otherwise the last key is treated as a
            // shortcut for this view type.
            if (barcode.Contains(Key.Return.ToString())&&
                CodeHelper.IsScan())
            {

                vm.QrcodeScan(input);
            }
            else
            {
                // The key's enum value is the shortcut code that QuickKeyManager looks up for
                // InitView.
                QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(key));
            }
        }

        /// <summary>
        /// 拦截按键
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            FrameworkElement focusObj = (FrameworkElement)Keyboard.FocusedElement;
            // Shift presses are marked handled and never reach the helper; every other key, Tab
            // included, is passed to it before the Tab check.
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                e.Handled = true;
            }
            else
            {
                CodeHelper.AnalysisKey(e.Key);

            }
            //usability, disable tab key, because it can destroy the layout 
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
            }
            // The base call still runs for keys marked handled above.
            base.OnPreviewKeyDown(e);
        }
        #endregion

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Until Loaded assigns vm, the close button does nothing.
            if (vm != null)
            {
                //强制要求重制
                ConfigHelper.WriteValue("IsReinitialize", "0");
                // The data service is stopped before Kill, because Kill ends the process at once
                // without a normal shutdown.
                vm.dataService.UserStop();
                Process.GetCurrentProcess().Kill();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is InitViewModel vm)
            {
                // 把视图交给视图模型，按当前语言设字号（先于 this.vm，选中当前语言时不切换语言）
                vm.LoadCmd.Execute(this);
                this.vm = vm;
                this.Focusable = true;
                this.Focus();
  
                vm.logger.Info("InitLoaded");
                // These registrations run on every Loaded event; the close action passes nulls,
                // which btnClose_Click never reads.
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.InitView_OpenQuick, () => {
                    ChangeOperateMode();
                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.InitView_Close, () => {
                    btnClose_Click(null,null);
                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.InitView_Ok, () => {
                    // The confirm key runs InitCommand with "0", the same command the tiles run
                    // with their Tag.
                    vm?.InitCommand.Execute("0");
                });
            }
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (vm != null)
            {
                if (e.Source is Border bd)
                {
                    bd.BorderThickness = new Thickness(1);
                    bd.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xff, 0xed, 0x7c, 0x32));
                    bd.Background = (Brush)Application.Current.Resources["LoginViewBackBrush"];
                    // The 200 ms wait runs on a worker task, leaving the UI thread free to draw
                    // the highlight; the command is then sent back through Dispatcher.Invoke.
                    Task.Factory.StartNew(() =>
                    {
                        TaskEx.Delay(200).Wait();
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            vm.InitCommand.Execute(bd.Tag?.ToString());
                        }));
                    });

                }
            }
        }

        //切换模式
        private void ChangeOperateMode()
        {
            if (vm != null)
            {
                // The cycle goes None to Keyboard, Keyboard to Touch, and Touch back to Keyboard,
                // so the mode never returns to None; any other value is left unchanged.
                if (vm.OperateMode == OperateModeEnum.None)
                {
                    vm.OperateMode = OperateModeEnum.KeyboardMode;
                }
                else if (vm.OperateMode == OperateModeEnum.KeyboardMode)
                {
                    vm.OperateMode = OperateModeEnum.TouchMode;
                }
                else if (vm.OperateMode == OperateModeEnum.TouchMode)
                {
                    vm.OperateMode = OperateModeEnum.KeyboardMode;
                }
            }
        }

        private void keyboardMode_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the quick-key toggle, these buttons set a mode directly and expect Loaded to
            // have set vm.
            vm.OperateMode = OperateModeEnum.KeyboardMode;
        }

        private void touchMode_Click(object sender, RoutedEventArgs e)
        {
            vm.OperateMode = OperateModeEnum.TouchMode;
        }

        //切换语言
        private void langChange_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes raised before vm is set, such as while LoadCmd sets up the view,
            // are skipped here.
            vm?.SelectLangCmd.Execute();
        }
    }
}
