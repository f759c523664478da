/*
 * Runs the cashier screen's startup and its periodic housekeeping. LoadData, BeginLoad and
 * AfterLoad fill CashierModel display fields, quick keys, print and VIP fast-pay settings from
 * GlobalClass and config. InitWeight, InitAI, InitVideoSuperposer and InitPriceTag start the
 * scale, AI recognition, the video overlay and price-tag printing. Two timer handlers then keep
 * running: Tick refreshes the clock, refocuses the main window and uploads logs, and WeightTick
 * polls the scale and mirrors each reading into GlobalClass. When a stable weight arrives while
 * the loading view is waiting for one, WeightTick publishes the event named by
 * GlobalClass.PageMethod_Weight and clears that pending request.
 */
using J.Core.Events;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;

using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.ViewModels;
using K.CashierModule.Views;
using K.Controls.Controls;
using K.Controls.Tools;
using K.Controls;
using K.Model;
using K.Model.Data;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using K.Service.Dtos.Weight;
using K.Core.ViewModels;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Tools;
using J.Core.Modularity;
using K;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using Application = System.Windows.Application;
using Binding = System.Windows.Data.Binding;
using CheckBox = System.Windows.Controls.CheckBox;
using Cursors = System.Windows.Input.Cursors;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MessageBoxImage = System.Windows.MessageBoxImage;
using System.Globalization;
using System.Windows.Interop;
using J.Core.Mvvm;
using K.Core.ViewModels;
using K.Controls.Controls.Helper;
using System.Windows.Input;
using System.Windows.Controls;
using System.Reflection;

namespace K.CashierModule.ViewModels
{
    // 收银
    public partial class CashierViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// 3秒
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tick(object sender, EventArgs e)
        {
            // Both counters grow by one on every call. The focus work runs once count reaches 30.
            // The log upload sits in the else branch, so it only fires on calls where count is
            // below 30. If both are due on the same call, the upload waits one call, because
            // uplogtick is then 5401 and still passes the check.
            if (count >= 30)
            {

                count = 0;
                try
                {
                    // This only runs when the flag is already false. Setting it true and then
                    // false leaves it false, while any logic in the setter sees both values.
                    if (!CashierModel.IsShowSetting)
                    {
                        CashierModel.IsShowSetting = true;
                        CashierModel.IsShowSetting = false;
                    }
                    // Refocusing happens only while the app is active and the cashier model is
                    // enabled. The work is marshalled to the UI thread because it touches the main
                    // window.
                    if (GlobalClass.IsActive && CashierModel.IsEnable)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            try
                            {
                                // Failures from the native focus call are swallowed here, so the
                                // Activate check below still runs.
                                XddHelper.SetWndFocus_f(new WindowInteropHelper(Application.Current.MainWindow).Handle);
                            }
                            catch (Exception es)
                            {

                            }
                            // The window is reactivated only when it is maximized but not active,
                            // and only when it owns no windows. With an owned window open,
                            // activating the main window would be intercepted by that child.
                            if (Application.Current?.MainWindow != null && !Application.Current.MainWindow.IsActive && Application.Current.MainWindow.WindowState == WindowState.Maximized)
                            {
                                ////检测当前收银可见主窗口是否是不可见，还有子窗口是否被关闭，存在子窗口或者子窗口可见，activate就会被子窗口拦截。
                                var justTopWindow=Application.Current.MainWindow.OwnedWindows;
                                if (justTopWindow?.Count == 0)
                                {
                                    Application.Current.MainWindow.Activate();
                                }
                            }
                        });
                    }
                }
                catch (Exception es)
                {
                    // Any exception in the refocus block is logged at Info level and never stops
                    // the timer.
                    logger.Info("CashierViewModel异常:" + es.Message + "---" + es.StackTrace);
                }
            }
            else if(uplogtick>= 5400)
            {
                uplogtick= 0;
                // The upload runs on a pool task so the timer thread is not held up by it.
                Task.Factory.StartNew(() => { UploadLog(); });
            }
            count++;
            uplogtick++;
            // The clock text is refreshed on every call, whether or not either branch ran.
            CashierModel.CurrentdateTime = DateHelper.Instance().GetDt().ToString("yyyy-MM-dd HH:mm:ss");
        }

        #region 称重改动


        /// <summary>
        /// 1s
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WeightTick(object sender, EventArgs e)
        {

            // With no scale type configured, the global weight is cleared up front. The scale is
            // still read below, and the null-result branch keeps the global value empty.
            if (string.IsNullOrWhiteSpace(sacletype))
            {
                GlobalClass.Weight = string.Empty;
                GlobalClass.WeightStableFlag = false;
            }
            // ReadWeight runs on the timer's thread. Everything that follows is marshalled to the
            // UI thread with a synchronous Invoke.
            WeightResult result = weighService.ReadWeight();
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (result != null)
                {
                    // The background colour tracks stability on every reading: one colour when
                    // stable and another when not.
                    CashierModel.StableBg = result.IsStable ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#02C587")) : new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF3B31"));

                    decimal weight = result.Weight;
                    decimal tareWeight = result.TareWeight;

                    // The switch shows weights in jin, where one jin is half a kilogram, so both
                    // values are doubled. For example, 1.250 kg is shown as 2.500.
                    if (GlobalClass.Setting.Weigh.is_kg_switch == "1")
                    {
                        CashierModel.WeightUnit = "斤";
                        weight *= 2;
                        tareWeight *= 2;
                    }
                    else
                        CashierModel.WeightUnit = "kg";

                    // The helper receives the already converted value together with its stability,
                    // on every reading.
                    _weightHelper.AddWeight(weight, result.IsStable);

                    CashierModel.Weight = weight.ToString("F3");
                    GlobalClass.WeightRealTimeVal = CashierModel.Weight;
                    // While the reading is unstable, the global weight is held at "0.000". Pages
                    // reading GlobalClass.Weight therefore never see a moving value.
                    if (!result.IsStable)
                    {
                        GlobalClass.Weight = "0.000";
                        GlobalClass.WeightStableFlag = false;
                    }
                    else
                    {
                        GlobalClass.WeightStableFlag = true;
                        // The value is formatted with the invariant culture so CalcCurrentWeight
                        // can parse it back with the same culture.
                        CalcCurrentWeight(weight.ToString(CultureInfo.InvariantCulture));
                        var weightGlobal = GlobalClass.Weight;
                        // This block runs only when a loading view is open and its timer is still
                        // enabled, meaning a page is waiting for a stable weight.
                        // CloseLoadingTimer is called before publishing.
                        if (ShowLoadingView.IsLoading && _loadingTimer != null && _loadingTimer?.IsEnabled == true)
                        {
                            if (_noPriceParamsModel != null)
                                _noPriceParamsModel.Weight = weightGlobal;
                            CloseLoadingTimer();

                            logger.Info("称重tick方法" + GlobalClass.PageMethod_Weight);
                            // GlobalClass.PageMethod_Weight names the page action that requested
                            // the weight, and it picks which close-loading event is published.
                            // Names not listed publish nothing, although the inventory check below
                            // still runs.
                            switch (GlobalClass.PageMethod_Weight)
                            {
                                case "ScaneQuery":
                                    eventAggregator.GetEvent<ScanCloseLoadingEvent>().Publish();
                                    break;
                                case "SelectItem":
                                case "SelectItemBox":
                                    eventAggregator.GetEvent<SelectitemCloseLoadingEvent>().Publish(_noPriceParamsModel);
                                    break;
                                case "Enter":
                                    eventAggregator.GetEvent<ScanCodeEvent>().Publish(GlobalClass.PageObject_Weight);
                                    break;
                                case "ItemBuy":
                                    eventAggregator.GetEvent<ItemBuyCloseLoadingEvent>().Publish(GlobalClass.PageObject_Weight);
                                    break;
                                case "ModifyItem":
                                    eventAggregator.GetEvent<ModifyItemCloseLoadingEvent>().Publish(_noPriceParamsModel);
                                    // This is the only case that also drops the pending price
                                    // parameters, so a later stable reading cannot reuse them.
                                    _noPriceParamsModel = null;
                                    break;
                            }
                            //处理重量扫描的单据明细
                            if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
                            {
                                eventAggregator.GetEvent<SheetScanItemCodeEvent>().Publish(GlobalClass.PageObject_Weight);

                            }
                            // The pending method and object are cleared so each request is
                            // answered once. Without this, the next stable tick would publish
                            // again.
                            GlobalClass.PageMethod_Weight = null;
                            GlobalClass.PageObject_Weight = null;

                        }
                    }
                    // Tare is updated only on a non-null reading. On a null reading the previous
                    // tare text stays on screen.
                    CashierModel.TareWeight = tareWeight.ToString("F3");
                }
                else
                {
                    // A null reading gives "0.00" when a scale type is configured, or an empty
                    // string when none is.
                    if (!string.IsNullOrWhiteSpace(sacletype))
                        GlobalClass.Weight = "0.00";
                    else
                        GlobalClass.Weight = string.Empty;
                    GlobalClass.WeightStableFlag = false;
                }

                // The displayed values are copied into GlobalClass on every tick, including null
                // readings, where they keep their previous text.
                GlobalClass.StableBgVal = CashierModel.StableBg.ToString();
                GlobalClass.WeightVal = CashierModel.Weight;
                GlobalClass.TareWeightVal = CashierModel.TareWeight;
                //声明double用于记录重量值
                double.TryParse(CashierModel.Weight, out double tempVal);
                // The stable snapshot and its timestamp are refreshed only on stable ticks.
                // tempVal is 0 if the text does not parse.
                if (GlobalClass.WeightStableFlag)
                {
                    GlobalClass.StableWeightVal = CashierModel.Weight;
                    GlobalClass.StableWeight = tempVal;
                    GlobalClass.StableWeightTime = DateTime.Now;
                }
                else
                {
                    GlobalClass.StableWeightVal = string.Empty;
                }
                Task.Factory.StartNew(() =>
                {
                    // The AI weight handling is started on a pool task each tick, so it does not
                    // block the UI thread that runs this lambda.
                    _weightHelper.HandleAiWeight();
                });
            });

        }

        /// <summary>
        /// 处理连续称重情况下的重量
        /// </summary>
        /// <param name="weight"></param>
        private void CalcCurrentWeight(string weight)
        {
            // The value must be an invariant-culture decimal string, because decimal.Parse here
            // throws on anything else. An exact zero is stored as "0.00".
            if (!string.IsNullOrWhiteSpace(sacletype))
            {
                GlobalClass.Weight = decimal.Parse(weight, CultureInfo.InvariantCulture) == 0 ? "0.00" : weight;

                // In continuous weighing, the already counted total is subtracted so only the
                // newly added item remains. For example, a scale reading of 1.500 with
                // Total_Weight 1.200 gives 0.300. A missing or unparsable total counts as 0.
                if (IsContinueWeight)
                {
                    decimal totalWeight = 0;
                    decimal.TryParse(GlobalClass.Total_Weight, NumberStyles.Number, CultureInfo.InvariantCulture, out totalWeight);
                    decimal itemWeight = decimal.Parse(GlobalClass.Weight, CultureInfo.InvariantCulture);

                    GlobalClass.Weight = (itemWeight - totalWeight).ToString(CultureInfo.InvariantCulture);
                    // The real-time value is overwritten with the net weight, replacing the gross
                    // value WeightTick just set.
                    GlobalClass.WeightRealTimeVal = GlobalClass.Weight;
                }
            }
            else
            {
                GlobalClass.Weight = string.Empty;
            }
        }
        #endregion
        /// <summary>
        /// 拷贝升级文件
        /// </summary>
        /// <param name="updatefile"></param>
        private void CopyUpdateExeToLocal(string updatefile)
        {
            try
            {
                // Progress messages from the upgrade tool are logged only when they are non-empty.
                var tool = new UpgradeTool(updatefile, "")
                {
                    OnSendMessage = (msg) =>
                    {
                        if (!string.IsNullOrEmpty(msg))
                        {
                            logger?.Info(msg);
                        }
                    }
                };
                var flag = tool.CopyUpgradeFile();
                // Success or failure is only logged. The method returns nothing, and exceptions
                // are caught and logged instead of being thrown.
                logger?.Info(flag ? "拷贝升级程序成功" : "拷贝升级程序失败");


            }
            catch (Exception es)
            {
                logger?.Info("CopyUpdateExeToLocal,拷贝异常:" + es.Message);
            }
        }


        /// <summary>
        /// 前置机初始化提示
        /// </summary>
        private void ShowShareSettingMsg()
        {
            // shareSettingMsg is filled by LoadData from SettingHelper.InitSetting. An empty
            // message shows no dialog.
            if (!string.IsNullOrEmpty(shareSettingMsg))
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The parameters are built as a query-style string that carries the message
                    // text, an error flag and the button options.
                    dialogService.ShowDialog("PosSaveView", new DialogParameters("text=提示&msg=" + shareSettingMsg + "&saveerror=1&isshowcancelbtn=1&oktext=确定"), null);
                });


            }
        }



        private void ChageTheme(string theme)
        {
            try
            {
                var themes = ThemeManager.AppThemes;

                // The current theme is taken to be the first merged dictionary whose source path
                // contains "Theme".
                var oldThemeFile = Application.Current.Resources.MergedDictionaries.Where(x => x.Source != null).FirstOrDefault(x => x.Source.ToString().Contains("Theme"));
                var customerTheme = themes.Where(x => x.Name == theme).FirstOrDefault();
                // An unknown theme name returns before anything is removed, so the current theme
                // stays in place.
                if (customerTheme == null)
                {
                    return;
                }
                // The old dictionary is removed before the new one is added so the new theme's
                // resources are the ones that take effect. AfterChangedTheme runs only when the
                // swap succeeded.
                Application.Current.Resources.MergedDictionaries.Remove(oldThemeFile);
                Application.Current.Resources.MergedDictionaries.Add(customerTheme.Resources);
                AfterChangedTheme(theme);
            }
            catch (Exception es)
            {
                logger.Info("切换主题失败" + es.Message);
            }
        }


        private void LoadData()
        {
            this.CashierModel.ImageTitleIcon1 = ResourceHelper.GetImageIconByType("title", null);

            this.CashierModel.CurrentdateTime = DateHelper.Instance().GetDt().ToString("yyyy-MM-dd HH:mm:ss");

            // Each menu entry pairs its caption with the shortcut text stored in QuickDic under
            // the matching key.
            this.CashierModel.TopSetting.Add(new KeyValue()
            {
                Key = "修改密码",
                Value = QuickDic[QuickKeyDefined.CashierView_UpdatePwd]
            });
            this.CashierModel.TopSetting.Add(new KeyValue()
            {
                Key = "班中离机",
                Value = QuickDic[QuickKeyDefined.CashierView_ShiftLeave]
            });
            this.CashierModel.TopSetting.Add(new KeyValue()
            {
                Key = "身份注销",
                Value = QuickDic[QuickKeyDefined.CashierView_ReLogin]
            });
            this.CashierModel.TopSetting.Add(new KeyValue()
            {
                Key = "最小化",
                Value = QuickDic[QuickKeyDefined.CashierView_TopMinimize]
            });


            this.CashierModel.BottomSetting.Add(new KeyValue()
            {
                Key = "设置",
                Value = QuickDic[QuickKeyDefined.CashierView_Setting]
            });
            this.CashierModel.BottomSetting.Add(new KeyValue()
            {
                Key = "关于",
                Value = QuickDic[QuickKeyDefined.CashierView_About]
            });
            this.CashierModel.BottomSetting.Add(new KeyValue()
            {
                Key = "退出",
                Value = QuickDic[QuickKeyDefined.CashierView_Close]
            });

            // The two visibilities are always opposite: one is shown when the other is collapsed.
            this.CashierModel.TakeoutBallWillShow = GlobalClass.TakeoutBallWillShow ? Visibility.Visible : Visibility.Collapsed;
            this.CashierModel.TakeoutBallWillShow_new = GlobalClass.TakeoutBallWillShow ? Visibility.Collapsed : Visibility.Visible;
            if (!string.IsNullOrEmpty(GlobalClass.HeartbeatData?.Online_status))
            {
                this.CashierModel.IsOnline = GlobalClass.HeartbeatData.Online_status == "1";
            }
            // The message is stored here and shown later by ShowShareSettingMsg during AfterLoad.
            if (SettingHelper.HasShareSetting())
            {
                shareSettingMsg = SettingHelper.InitSetting();
            }

            RefreshHeartInfo();
            InitWeightBusiness();

            this.CashierModel.TakeoutBallShow = GlobalClass.TakeoutBallShow ? Visibility.Visible : Visibility.Collapsed;

            // The flags are applied again after RefreshHeartInfo and InitWeightBusiness, so these
            // values reflect any change those calls make to them.
            this.CashierModel.TakeoutBallWillShow = GlobalClass.TakeoutBallWillShow ? Visibility.Visible : Visibility.Collapsed;
            this.CashierModel.TakeoutBallWillShow_new = GlobalClass.TakeoutBallWillShow ? Visibility.Collapsed : Visibility.Visible;
            // The pending order counts are shown only when the request succeeds. Otherwise the
            // model and GlobalClass keep their earlier counts.
            var webInstance = dataService.GetWebSocketInfo(GlobalClass.User.Token);
            if (webInstance != null && webInstance.Code == CodeType.Success)
            {
                this.CashierModel.ProcessedCount = this.NumExceed(webInstance.Data.untreated_count);
                GlobalClass.TakeProcessedCount = webInstance.Data.untreated_count;
                this.CashierModel.PickupCount = this.NumExceed(webInstance.Data.wait_self_shipping_count);
                GlobalClass.TakePickupCount = webInstance.Data.wait_self_shipping_count;
            }

            //是否是APP展示工作台
            if (GlobalClass.Funcs?.work_place_sheet_mode == "2" || GlobalClass.Funcs?.work_place_sheet_mode == "3")
                CashierModel.IsShowWeb = true;
            else
                CashierModel.IsShowWeb = false;

            // The discount is shown only when is_show_discount is exactly "1". A missing config or
            // any other value hides it.
            CashierModel.ShowDiscount = !string.IsNullOrEmpty(GlobalClass.Config?.is_show_discount) && GlobalClass.Config?.is_show_discount == "1";

            StartSecondScreen();

            CashierModel.VipImageMargin = new Thickness(10, 0, 0, 0);
        }

        /// <summary>
        /// The module is loaded only with more than one screen. It is then told to show only when
        /// is_dual_screen is "1"; a missing or other value sends "0".
        /// </summary>
        private void StartSecondScreen()
        {
            try
            {
                var screens = System.Windows.Forms.Screen.AllScreens;
                if (screens != null && screens.Length > 1)
                {
                    moduleManager.LoadModule("DoubleScreenModule");
                    if (!string.IsNullOrEmpty(GlobalClass.Config?.is_dual_screen))
                    {
                        if (GlobalClass.Config?.is_dual_screen == "1")
                        {
                            eventAggregator.GetEvent<DoubleScreenShowEvent>().Publish("1");
                        }
                        else
                        {
                            eventAggregator.GetEvent<DoubleScreenShowEvent>().Publish("0");
                        }
                    }
                    else
                    {
                        eventAggregator.GetEvent<DoubleScreenShowEvent>().Publish("0");
                    }



                }
                else
                {
                    // With a single screen no module is loaded and no event is published.
                    logger?.Info("未识别到副屏");
                }
            }
            catch (Exception es)
            {
                logger?.Info("开启副屏失败：" + es.Message);
            }
        }

        /// <summary>
        /// With fast pay on and a key configured, that key is registered under the VIP fast-pay
        /// slot. Otherwise the slot gets an empty key with code -1 and the disabled flag.
        /// </summary>
        public void BeginLoad()
        {
            if (GlobalClass.IsVipFastPay && !string.IsNullOrEmpty(GlobalClass.VipFastPayKey))
            {
                IsShowVipPayQuickKey = Visibility.Visible;
                VipFastPayKey = GlobalClass.VipFastPayKey;
                var quicKeyCode = QuickKeyManager.Instance.GetQuickKeyCode(GlobalClass.VipFastPayKey);
                QuickDic[QuickKeyDefined.CashierView_VipFastPay] = GlobalClass.VipFastPayKey;
                QuickKeyManager.Instance.UpdateKeyValue(QuickKeyDefined.CashierView_VipFastPay, new QuickKey(GlobalClass.VipFastPayKey, quicKeyCode, "", true));
            }
            else
            {
                QuickDic[QuickKeyDefined.CashierView_VipFastPay] = "";
                QuickKeyManager.Instance.UpdateKeyValue(QuickKeyDefined.CashierView_VipFastPay, new QuickKey("", -1, "", false));
            }
            // The entry's visibility and position are applied after the key setup, whichever
            // branch ran.
            showVipFastPay();
        }

        /// <summary>
        /// Screens wider than 1440 units get 400, others 300. For example, a width of 1920 gives
        /// 400 and 1366 gives 300. SystemParameters reports this width in device-independent units.
        /// </summary>
        private double ComputeBtnWidthMehtod()
        {
            double btnWidth = 300d;
            var screenScales = SystemParameters.PrimaryScreenWidth;
            if (screenScales > 1440)
                btnWidth = 400d;
            else if (screenScales <= 1440)
                btnWidth = 300d;
            return btnWidth;
        }
        private void showVipFastPay()
        {

            // Pre-pack mode hides the fast-pay entry even when fast pay is enabled.
            if (GlobalClass.IsPrePackType)
            {
                CashierModel.IsShowVipFastPay = Visibility.Collapsed;
                return;
            }

            if (GlobalClass.IsVipFastPay)
            {
                CashierModel.IsShowVipFastPay = Visibility.Visible;
                var x = ConfigHelper.ReadValue("VipFastpayX");
                var y = ConfigHelper.ReadValue("VipFastpayY");
                // The saved position is applied only when both coordinates parse. Otherwise the
                // current VipFastpayX and VipFastpayY stay as they are.
                if (double.TryParse(x, out double fastpayx) && double.TryParse(y, out double fastpayy))
                {
                    VipFastpayX = fastpayx;
                    VipFastpayY = fastpayy;
                }
            }
            else
            {
                CashierModel.IsShowVipFastPay = Visibility.Collapsed;
            }
        }
        public void AfterLoad()
        {
            IsOpenShortKey = GlobalClass.IsOpenShortKey;
            // The cart is refreshed only when a reset was flagged, and the flag is cleared
            // afterward so the next load does not refresh again.
            isUpgradeComlete = false;
            if (isResetApp)
            {
                RefreshCart(null);
            }
            isResetApp = false;

            // Branch names longer than 10 characters are cut to their first 10. For example, code
            // "001" with a 12-character name shows "001&" plus the first 10 characters.
            if (!string.IsNullOrEmpty(GlobalClass.User?.Branch_Name) && GlobalClass.User?.Branch_Name.Length > 10)
            {
                CashierModel.BranchIdAndPosId = GlobalClass.User?.Branch_Code + "&" + GlobalClass.User?.Branch_Name.Substring(0, 10);
            }
            else
                CashierModel.BranchIdAndPosId = GlobalClass.User?.Branch_Code + "&" + GlobalClass.User?.Branch_Name;
            // The user name is cut to its first 4 characters. Here GlobalClass.User is used
            // without a null check.
            string userName = !string.IsNullOrWhiteSpace(GlobalClass.User.User_Name) && GlobalClass.User.User_Name.Length > 4 ? GlobalClass.User.User_Name.Substring(0, 4) : GlobalClass.User.User_Name;
            // Only the last 6 characters of a longer user code are kept. For example, Pos_Id "P1"
            // with code "12345678" and name "Anna" shows "P1/345678&Anna".
            if (!string.IsNullOrEmpty(GlobalClass.User?.User_Code) && GlobalClass.User?.User_Code.Length > 6)
            {
                CashierModel.Poscode = GlobalClass.User?.Pos_Id + "/" + GlobalClass.User?.User_Code.Substring(GlobalClass.User.User_Code.Length - 6) + "&" + userName;
            }
            else
                CashierModel.Poscode = GlobalClass.User?.Pos_Id + "/" + GlobalClass.User?.User_Code + "&" + userName;
            if (GlobalClass.TakeoutBallShow)
            {
                this.CashierModel.TakeoutBallWillShow = GlobalClass.TakeoutBallWillShow ? Visibility.Visible : Visibility.Collapsed;
                this.CashierModel.TakeoutBallWillShow_new = GlobalClass.TakeoutBallWillShow ? Visibility.Collapsed : Visibility.Visible;
            }
            // ShowShareSettingMsg runs last, so its dialog opens after the practice-mode dialog
            // has been requested and the print settings are loaded.
            ShowPracticeModel();
            SetIsPrint();
            GetPrintData();
            ShowShareSettingMsg();
        }

        private void GetPrintData()
        {
            PrinterModel requestModel = new PrinterModel
            {
                token = GlobalClass.User.Token,
                operate = "100"
            };
            var response = dataService.Printer(requestModel);
            // The stored printer data is replaced only on a successful response. Otherwise the
            // previous value stays.
            if (response != null && response.Code == CodeType.Success)
            {
                GlobalClass.PrinterDataModel = response.Data;
            }
        }
        private void SetIsPrint()
        {
            // A missing setting defaults to "1", so automatic printing is on unless the config
            // holds exactly "0".
            var inputData = ConfigHelper.ReadValue("IsPrintTogleBtn");
            if (string.IsNullOrEmpty(inputData))
            {
                inputData = "1";
            }
            GlobalClass.IsAutoPrint = inputData != "0";

            CashierModel.IsPrint = GlobalClass.IsAutoPrint;
        }

        private void ShowPracticeModel()
        {
            // Practice mode always publishes the change event. The warning dialog is shown only
            // when Is_Show_Practice_Title is "1".
            if (ResoucesHelper.IsPracticeModel())
            {
                eventAggregator.GetEvent<ChangePracticeEvent>().Publish();
                if (GlobalClass.Is_Show_Practice_Title == "1")
                {
                    List<string> itemList = new List<string>();
                    itemList.Add("您当前不具备收银权限，只能进行练习操作！");
                    itemList.Add("请注意：练习模式下，所有支付、生成的小票，仅供练习使用，均不会产生真实业务数据！");
                    // The warning lines are serialized to JSON and passed inside the parameter
                    // string. The dialog's result is ignored.
                    dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=只能练习不能收银&itemlist=" + JsonConvert.SerializeObject(itemList) + "&text=练习收银&EnterKeyText=Esc"), dr =>
                    {

                    });
                }

            }
        }

        #region 称重改造
        /// <summary>
        /// 初始化称重
        /// </summary>
        private void InitWeight()
        {
            // An empty scale type leaves the scale closed and hides the weight display. LoadWeight
            // still runs in both cases.
            var ScaleType = ConfigHelper.ReadValue("SacleType");
            if (string.IsNullOrEmpty(ScaleType))
            {
                CashierModel.IsShowWeight = false;
            }
            else
            {
                var scaleCom = ConfigHelper.ReadValue("SacleCom");
                var scaleBaunRate = ConfigHelper.ReadValue("SacleBaundRate");
                var scaleDataBits = ConfigHelper.ReadValue("SacleDataBits");
                var scaleParity = ConfigHelper.ReadValue("SacleParity");
                var scaleStopBits = ConfigHelper.ReadValue("SacleStopBits");

                var scaleInitParam = new ScaleInitParam()
                {
                    Com = scaleCom,
                    BaudRate = scaleBaunRate,
                    DataBits = scaleDataBits,
                    Parity = scaleParity,
                    StopBits = scaleStopBits
                };
                CashierModel.IsShowWeight = true;
                logger.Info("-------打开秤");
                // Open returns an error text, and a non-empty text means the scale failed to open.
                // IsShowWeight has already been set to true and stays true in that case.
                var res = weighService.Open(ScaleType, scaleInitParam);
                logger.Info("-------打开秤错误提示:"+res);
                if (!string.IsNullOrEmpty(res))
                {
                    // The failure is reported to the server as a message unless the events type is
                    // XDDJS. A top warning tip is shown either way.
                    if (_eventsType != EventsType.XDDJS.ToString())
                    {
                        dataService.MessageSave(new MessageSaveModel
                        {
                            token = GlobalClass.User.Token,
                            msg_type = "1",
                            msg_sub_type = "6",
                            content = res
                        });
                    }
                    SetTopTips(IconTypes.warn, res);
                }
            }
            // The display flag is mirrored globally so other pages know whether the cashier shows
            // weight.
            GlobalClass.IsCashierShowWeight = CashierModel.IsShowWeight;

            LoadWeight();


        }

        /// <summary>
        /// 初始化视频叠加
        /// </summary>
        private void InitVideoSuperposer()
        {
            // The overlay is configured only when a device number is set. Otherwise the service is
            // told to leave.
            if (GlobalClass.Setting.video_device != null && !string.IsNullOrWhiteSpace(GlobalClass.Setting.video_device.video_device_no))
            {
                var dic = new Dictionary<string, string>();
                dic.Add("VideoSuperposer_Type", GlobalClass.Setting.video_device.video_device_no);
                dic.Add("VideoSuperposer_IP", GlobalClass.Setting.video_device.video_device_ip);
                dic.Add("VideoSuperposer_Port", GlobalClass.Setting.video_device.video_device_port);
                dic.Add("VideoSuperposer_Code", GlobalClass.Setting.video_device.video_device_code);
                this.videoSuperposerService.ReadConfig(dic);
                // The 200 ms sleep blocks the calling thread between reading the config and
                // clearing the overlay text.
                Thread.Sleep(200);
                this.videoSuperposerService.ClearTxt();
                this.videoSuperposerService.Show("系统启动", null);

            }
            else
            {
                this.videoSuperposerService.Leave();

            }
        }
        #endregion

        #region AI改造

        /// <summary>
        /// 初始化AI
        /// </summary>
        private void InitAI()
        {
            try
            {
                logger.Info("初始化AI");
                var request = new SettingWeightModel()
                {
                    token = GlobalClass.User.Token,
                    operate = "100"
                };
                var response = dataService.SettingAIWeigh(request);

                logger.Info("获取AI设置" + JsonConvert.SerializeObject(response));

                // A null response throws at this access. That exception is caught below and logged
                // as an AI init failure.
                if (response.Code == CodeType.Success)
                {
                    // PicPerCount changes only when the config value parses as an integer.
                    if (int.TryParse(ConfigHelper.ReadValue("PicPerCount"), out int picPerCount))
                    {
                        GlobalClass.PicPerCount = picPerCount;
                    }
                    logger.Info(string.Format("AI图片匹配批次数量：{0}", GlobalClass.PicPerCount));
                    logger.Info(string.Format("AI原置信度：{0}", GlobalClass.LowerConfidence));

                    // For example, a returned "85" is stored as 0.85. double.Parse uses the
                    // current culture here.
                    if (!string.IsNullOrEmpty(response.Data.min_confidence))
                    {
                        //接口返回值缩小100倍存储
                        GlobalClass.LowerConfidence = double.Parse(response.Data.min_confidence) / 100;
                    }
                    else if (string.IsNullOrEmpty(response.Data.min_confidence) && GlobalClass.LowerConfidence >= 1)
                    {
                        GlobalClass.LowerConfidence = GlobalClass.LowerConfidence / 100;
                        logger.Info(string.Format("后端返回置信度为空，计算后置信度：{0}", GlobalClass.LowerConfidence));
                    }
                    if (!string.IsNullOrEmpty(response.Data.min_ident_weight))
                    {
                        GlobalClass.LowerRecognitionWeight = double.Parse(response.Data.min_ident_weight);
                    }

                    if (!string.IsNullOrEmpty(response.Data.voice_mode))
                    {
                        GlobalClass.VoiceType = response.Data.voice_mode;
                    }

                    if (!string.IsNullOrEmpty(response.Data.voice_mode))
                    {
                        GlobalClass.IsShowPic = response.Data.is_show_pic;
                    }



                    // Sessions, connection and the background Init run only when AI is open. Init
                    // runs on its own task, so this method returns before it finishes.
                    if (response.Data.is_open == "1")
                    {
                        if (response.Data.ai_list != null)
                        {
                            var ids = response.Data.ai_list.Select(x => x.id).ToList();
                            _aiService.AddSessions(ids);
                        }
                        if (!string.IsNullOrEmpty(response.Data.current))
                        {
                            _aiService.Connect(response.Data.current);
                            Task initAiTask = new Task(() =>
                            {
                                _aiService.Init();
                            });
                            initAiTask.Start();
                        }
                    }

                    // The on/off state and the amount display are pushed on every successful
                    // response, including when AI is closed.
                    _aiService.SwitchAi(response.Data.is_open == "1");
                    _aiService.SwitchAiAmountShow(response.Data.is_show_amount == "1");
                }
            }
            catch (Exception es)
            {
                logger.Error("初始化AI失败" + es.Message);
            }
        }

        #endregion
        /// <summary>
        /// 价签
        /// </summary>
        private void InitPriceTag()
        {
            try
            {
                // The price-tag setup runs on a background task. The catch only covers creating
                // and starting that task, not errors thrown later inside InitPriceTag.
                Task downloadTask = new Task(() =>
                {
                    print.InitPriceTag();
                });
                downloadTask.Start();

            }
            catch (Exception es)
            {

                logger.Error("价签打印工具下载失败：" + es.Message);
            }
        }
        public void StartOrStopPrint()
        {
            // The tip's icon and text follow GlobalClass.EnableSalePrint as it stands when this is
            // called. The log line then records CashierModel.Message.
            SetTopTips(GlobalClass.EnableSalePrint ? IconTypes.success : IconTypes.fail, GlobalClass.EnableSalePrint ? "开启打印设置成功" : "关闭打印设置成功");
            logger?.Info("打印设置-----" + CashierModel.Message);
        }
    }
}
