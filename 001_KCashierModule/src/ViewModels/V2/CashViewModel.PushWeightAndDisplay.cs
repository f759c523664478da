/*
 * Holds the cashier screen's view-model logic for exit checks, pushed server data, theme and
 * font-size changes, scale reading, the second screen, the video overlay and print settings.
 * Pushed objects arrive at UpdateWebsocketPushData, which routes them by runtime type to the
 * heartbeat, takeout, video-overlay or message handlers. The scale path starts in InitWeight. It
 * opens the scale and a System.Timers.Timer whose WeightTick reads weights off the UI thread,
 * applies display updates through the dispatcher and publishes the results into GlobalClass. A
 * two-second loading timer from CreatLoadingTimer competes with WeightTick: a stable reading or
 * the timeout, whichever comes first, closes the loading overlay, and only the stable path runs
 * the pending PageMethod_Weight action. Much of the state passes through GlobalClass fields rather
 * than through return values.
 */
using K.CashierModule.Helpers;
using K.CashierModule.Views;
using K.CashierModule.Models;
using K.CashierModule.Views.V2;
using J.Core.Events;
using J.Core.Modularity;
using J.Core.Mvvm;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.Controls;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model;
using K.Model.Data;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using K.Service.Dtos.Weight;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using MessageInfo = K.Model.Responses.MessageInfo;

namespace K.CashierModule.ViewModels.V2
{
    public partial class CashViewModel : BaseViewModel, INavigationAware
    {
        #region 提示点击退出前是否有正在进行的操作
        /// <summary>
        /// 退出前校验当前是否有操作正在进行中
        /// </summary>
        /// <param name="isExitModule"></param>
        /// <param name="isExitApp"></param>
        /// <param name="_oper"></param>
        /// <returns></returns>
        private bool ExitVerify(bool isExitModule, bool isExitApp, string _oper)
        {
            // Leaving the module is refused while the cart has items. A warning naming the
            // attempted operation (_oper) is shown, input focus returns once the dialog closes,
            // and false is returned so the caller stays on the current screen.
            if (isExitModule)
            {
                if (DataModel?.SaleItemList?.Count != 0)
                {
                    string _msg = "";
                    // Prepack mode has its own message; otherwise the wording depends on whether
                    // the current sale is a refund.
                    if (GlobalClass.IsPrePackType)
                    {
                        _msg = string.Format(Lang.tip_prepack_no, _oper);
                    }
                    else
                    {
                        _msg = DataModel.IsReturnType ? string.Format(Lang.tip_refund_no, _oper) : string.Format(Lang.tip_cashgoods_no, _oper);
                    }

                    this.dialogService.ShowDialog("TipsDialog",
                    new DialogParameters($"icontype=warn&title=&message={_msg}&text={Lang.bt_understand}"),
                    dr =>
                    {
                        SetTextFocus();
                    });
                    return false;
                }
            }

            // For an application exit, the held-order settings decide whether it may go ahead.
            if (isExitApp)
            {
                // A value of "1" lets the exit proceed at once and skips the held-order message
                // below.
                if (GlobalClass.Config.hang_can_exit_pos == "1") //不允许挂单退出
                {
                    return true;
                }

                // An empty hang_pos_msg does not block the exit. Otherwise the message is the
                // configured text followed by the operation name, the operate label and a
                // full-width exclamation mark, and the exit is refused.
                if (!string.IsNullOrEmpty(GlobalClass.Config.hang_pos_msg))
                {
                    var msg = GlobalClass.Config.hang_pos_msg + _oper + Lang.label_operate + "！";
                    this.dialogService.ShowDialog("TipsDialog",
                    new DialogParameters($"icontype=warn&title=&message={msg}&text={Lang.bt_understand}"),
                    dr =>
                    {
                        SetTextFocus();
                    });
                    return false;
                }
            }

            // Reached when neither flag is set or no condition blocks the exit.
            return true;
        }
        #endregion

        #region 修改收银员/客显/挂单/随时挂单等标题栏
        /// <summary>
        /// 收到推送信息
        /// </summary>
        private void UpdateWebsocketPushData(object obj)
        {
            // Push payloads are routed by runtime type, and objects of any other type are ignored.
            // A heartbeat is stored globally before RefreshHeartInfo reads it, so these two steps
            // must stay in this order.
            if (obj is HeartbeatDataModel data)
            {
                GlobalClass.HeartbeatData = data;

                //刷新心跳信息
                RefreshHeartInfo();

                // On every heartbeat, the server time it carries is passed through DateHelper and
                // handed to SetSystemTime.
                var NowT = DateHelper.Instance().Restart(data?.Now);
                SetSystemTime(NowT);
            }
            else if (obj is TakeModel takedata)
            {
                RefreshTakeoutPushInfo(takedata);
            }
            else if (obj is VideoSupModel VSData)
            {
                RefreshVideoSuperposerInfo(VSData);
            }
            else if (obj is MessageInfo message)
            {
                //刷新消息通知
                UpdateMessage(message);
            }
        }
        #endregion

        #region 外卖相关
        /// <summary>
        /// 刷新外卖推送数据
        /// </summary>
        /// <param name="data"></param>
        private void RefreshTakeoutPushInfo(TakeModel data)
        {
            if (data != null)
            {
                #region 刷新未处理订单数、待自提订单数
                // Both counters must be non-empty for either one to be updated. A push that
                // carries only one count leaves the stored counts and the takeout badges
                // unchanged.
                if (!string.IsNullOrEmpty(data.untreated_count) && !string.IsNullOrEmpty(data.wait_self_shipping_count))
                {
                    GlobalClass.TakeProcessedCount = data.untreated_count;
                    GlobalClass.TakePickupCount = data.wait_self_shipping_count;
                    RefreshTakeoutInfo();
                }
                #endregion

                #region 自动打印订单、打印联数
                // Auto print runs only when the local print toggle is on and the push lists
                // comma-separated order ids in prints. Each id fetches its own print template from
                // the server.
                if (GlobalClass.IsAutoPrint && !string.IsNullOrEmpty(data.prints))
                {
                    var _idlist = CommHelper.Split(data.prints, ",");
                    foreach (var id in _idlist)
                    {
                        var _takePrintTemplateModel = dataService.TakePrintTemplate(GlobalClass.User.Token, id, "");
                        // An id whose template request fails or returns no data is skipped
                        // silently, and the loop moves on to the next id.
                        if (_takePrintTemplateModel != null && _takePrintTemplateModel.Code == CodeType.Success && _takePrintTemplateModel.Data != null)
                        {
                            logger.Info("当前打印联数:" + _takePrintTemplateModel.Data.printNum);
                            // A copy count of "0" or empty is raised to "1", so every fetched
                            // order prints at least once.
                            if (_takePrintTemplateModel.Data.printNum == "0" || string.IsNullOrEmpty(_takePrintTemplateModel.Data.printNum))
                            {
                                _takePrintTemplateModel.Data.printNum = "1";
                            }
                            int Num = Convert.ToInt32(_takePrintTemplateModel?.Data.printNum);
                            logger.Info("转换后打印联数:" + Num);
                            // Each copy gets its 1-based index as text. For printNum "3",
                            // PrintTakeOrder is called with "1", "2" and "3".
                            for (int i = 0; i < Num; i++)
                            {
                                print?.PrintTakeOrder(_takePrintTemplateModel.Data, (i + 1).ToString(), "");
                            }
                        }
                    }
                }
                #endregion

                #region 自动语音提醒
                // Each comma-separated entry in voices is spoken in the order received; an empty
                // voices field plays nothing.
                if (!string.IsNullOrEmpty(data.voices))
                {
                    string[] _voiceList = data.voices.Split(',');
                    foreach (var voice in _voiceList)
                    {
                        speech?.SpeechType(voice);
                    }
                }
                #endregion

                #region 刷新订单/菜单/标签
                // Only a refresh value of exactly "1" raises NewTakeEvent, so listeners can reload
                // takeout data.
                if (data.refresh == "1")
                {
                    eventAggregator.GetEvent<NewTakeEvent>().Publish();
                }
                #endregion
            }
        }

        #endregion

        #region 刷新心跳信息
        private void RefreshHeartInfo()
        {
            DataModel.MessageCount = GlobalClass.HeartbeatData?.Notify_new;
            // An Online_status of "1" shows the connected icon and any other value shows the
            // disconnected one. Both geometries are looked up in application resources on each
            // call, so a theme switch that replaces them is picked up.
            DataModel.WifiGeometry = GlobalClass.HeartbeatData.Online_status == "1" ? (System.Windows.Media.Geometry)System.Windows.Application.Current.Resources["WifiGeometry"] : (System.Windows.Media.Geometry)System.Windows.Application.Current.Resources["NoWifiGeometry"];

            // A non-empty upgrade path starts a background copy. The lock and the isUpgradeComlete
            // flag let only the first heartbeat carrying a path perform the copy; later heartbeats
            // only set HasUpdate.
            if (!string.IsNullOrEmpty(GlobalClass.HeartbeatData?.Upgrade_file_path))
            {
                TaskExHelper.Run(() =>
                {
                    lock (UpgradeLock)
                    {
                        if (!isUpgradeComlete)
                        {
                            logger?.Info("当前升级文件路径:" + GlobalClass.HeartbeatData?.Upgrade_file_path);
                            CopyUpdateExeToLocal(GlobalClass.HeartbeatData?.Upgrade_file_path);
                            // The flag is set even when the copy failed, because
                            // CopyUpdateExeToLocal logs its errors instead of throwing. No further
                            // copy is attempted once it is set.
                            isUpgradeComlete = true;
                        }
                    }
                    DataModel.HasUpdate = true;
                });
            }
            else
            {
                // An empty upgrade path clears the update indicator.
                DataModel.HasUpdate = false;
            }
        }
        #endregion

        #region WebSocket重连次数不能大于5
        private void WebSocketClosedMethod()
        {
            // When CommHelper.GetServer returns false and no restart is in progress, the user is
            // told to log in again. ExitEvent is then published with the title and message joined
            // by '#', and no reconnect is tried.
            if (!CommHelper.GetServer() && !GlobalClass.IsReStart)
            {
                //抽离出一个公共方法
                ThreadHelper.UIShowDialog(GlobalClass.winShow, 0, Lang.label_service_exception, Lang.tip_system_service_abnormal_log_in_again, Lang.bt_ok);

                eventAggregator.GetEvent<ExitEvent>().Publish($"{Lang.label_service_exception}#{Lang.tip_system_service_abnormal_log_in_again}");
                return;
            }

            // Otherwise, up to five reconnects are attempted in total, each after a 100 ms pause
            // on the calling thread. The counter is not reset here, so after the fifth attempt
            // further closures do nothing.
            if (reconnections < 5)
            {
                reconnections++;
                System.Threading.Thread.Sleep(100);
                // The service restarts with GlobalClass.AvaliableProtEx and the socket helper's
                // callback, so pushes keep reaching the same handler.
                dataService.StartService(GlobalClass.AvaliableProtEx, _webSocketHelper.CallBack);
            }
        }
        #endregion

        #region 从服务器更新客户端程序
        private void CopyUpdateExeToLocal(string updatefile)
        {
            try
            {
                // UpgradeTool receives the server-side path and an empty second argument. Its
                // progress messages are forwarded to the log, and empty messages are skipped.
                K.Controls.Tools.UpgradeTool _updateNewVersionHelper = new K.Controls.Tools.UpgradeTool(updatefile, "");
                //获取下载进度
                _updateNewVersionHelper.OnSendMessage = (string msg) =>
                {
                    if (!string.IsNullOrEmpty(msg))
                    {
                        logger?.Info(msg);
                    }
                };
                // The boolean result is only logged. Any exception is caught and logged as well,
                // so the caller never sees a failure.
                var res = _updateNewVersionHelper.CopyUpgradeFile();
                logger?.Info(res ? "拷贝升级程序成功" : "拷贝升级程序失败");
            }
            catch (Exception ex)
            {
                logger?.Info($@"CopyUpdateExeToLocal,拷贝异常:" + ex.Message);
            }
        }
        #endregion

        #region 个性化设置同步
        private void ShowShareSettingMsg()
        {
            // Nothing is shown when shareSettingMsg is empty. The dialog is opened through the
            // application dispatcher, so this method works from a non-UI thread.
            if (!string.IsNullOrEmpty(shareSettingMsg))
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.dialogService.ShowDialog(nameof(PosSaveView), new DialogParameters($"text={Lang.label_tips}&msg={shareSettingMsg}&saveerror=1&isshowcancelbtn=1&oktext={Lang.bt_ok}"));
                }));
            }
        }

        /// <summary>
        /// 切换主题
        /// </summary>
        /// <param name="theme"></param>
        private void ChageTheme(string theme)
        {
            try
            {
                IEnumerable<AppTheme> themes = ThemeManager.AppThemes;
                // The active theme dictionary is taken to be the first merged dictionary whose
                // Source contains "Theme". Dictionaries without a Source are filtered out first,
                // so ToString is never called on null.
                var currentresources = Application.Current.Resources.MergedDictionaries.Where(x => x.Source != null).FirstOrDefault(x => x.Source.ToString().Contains("Theme"));
                var changeTheme = themes.Where(x => x.Name == theme).FirstOrDefault();
                // An unknown theme name returns before anything is removed, so the current theme
                // stays in place.
                if (changeTheme == null)
                {
                    return;
                }

                // The old dictionary is removed before the new one is added, so only one theme's
                // resources stay merged. AfterChangedTheme then re-reads the values that depend on
                // resources.
                Application.Current.Resources.MergedDictionaries.Remove(currentresources);
                Application.Current.Resources.MergedDictionaries.Add(changeTheme.Resources);
                AfterChangedTheme(theme);
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown.
                logger.Info($@"切换主题失败" + ex.Message);
            }
        }

        /// <summary>
        /// The effect and fresh-goods flags use the theme name stored in config under "Theme",
        /// while the border flag uses the theme argument. All these names are compared literally.
        /// </summary>
        private void AfterChangedTheme(string theme)
        {
            //读取最新主题
            GlobalClass.CurrentTheme = K.Controls.Controls.Helper.ConfigHelper.ReadValue("Theme");
            // Any theme name containing "White" gets the white shadow effect; every other name,
            // including an empty one, gets EffectShadow4.
            if (!string.IsNullOrWhiteSpace(GlobalClass.CurrentTheme) && GlobalClass.CurrentTheme.Contains("White"))
            {
                DataModel.TextBoxEffect = (System.Windows.Media.Effects.Effect)System.Windows.Application.Current.Resources["EffectShadow_White"];
            }
            else
            {
                DataModel.TextBoxEffect = (System.Windows.Media.Effects.Effect)System.Windows.Application.Current.Resources["EffectShadow4"];
            }
            DataModel.IsTextBoxChangeBorder = theme.Equals("NewWhiteTheme");
            // Only the two Fresh theme names turn on the fresh-goods layout.
            DataModel.IsFreshGoods = GlobalClass.CurrentTheme == "FreshBlackTheme" || GlobalClass.CurrentTheme == "FreshWhiteTheme";
            DataModel.ImageTitleIcon1 = K.Controls.Controls.Helper.ResourceHelper.GetImageIconByType("title");

            //刷新心跳信息图标
            RefreshHeartInfo();

            //切换主题后刷新分页选项卡颜色
            if (DataModel.PaginationTabList?.Count > 0)
            {
                // Tab colours are reassigned at ContextIdle priority, so this runs after the
                // dispatcher's pending higher-priority work. The step is skipped when there are no
                // tabs.
                CurrentView.Dispatcher.BeginInvoke(new Action(() =>
                {
                    AssignBackgroundColors(DataModel.PaginationTabList);
                }), System.Windows.Threading.DispatcherPriority.ContextIdle);
            }

            //实时切换商品明细背景色
            RefreshCart();

        }
        #endregion

        #region 方法: 改变商品字体大小
        /// <summary>
        /// 改变商品字体大小
        /// </summary>
        private void ChangeCashFontSize()
        {
            // A setting of "0" gives the compact row heights 124 and 120; any other value,
            // including an unknown one, gives 145 and 140. Font sizes grow only for "1" and "2",
            // so a value such as "3" gets the default fonts with tall rows.
            DataModel.GoodsList_ItemHeight = GlobalClass.Config.cart_font_size == "0" ? 124 : 145;
            DataModel.DownGoodsInfoHeight = GlobalClass.Config.cart_font_size == "0" ? 120 : 140;
            switch (GlobalClass.Config.cart_font_size)
            {
                case "1":
                    BottomMargin = -16;
                    DataModel.GoodsList_FontSize20 = 24;
                    DataModel.GoodsList_FontSize24 = 28;
                    DataModel.GoodsList_FontSize28 = 32;
                    DataModel.GoodsList_FontSize30 = 32;
                    DataModel.GoodsList_FontSize32 = 36;
                    DataModel.GoodsList_BigTotal_FontSize32 = 40;
                    DataModel.GoodsList_BigTotal_FontSize48 = 56;
                    DataModel.GoodsList_SmallTotal_FontSize28 = 32;
                    DataModel.GoodsList_SmallTotal_FontSize32 = 36;
                    // Each branch makes the pay total smaller for English, for example 70 instead
                    // of 80 here.
                    DataModel.PayTotalSize = GlobalClass.Lang == Langs.en ? 70 : 80;
                    DataModel.HotMenuBtn_FontSize21 = 23;
                    DataModel.HotMenuBtn_FontSize24 = 27;
                    break;
                case "2":
                    BottomMargin = -22;
                    DataModel.GoodsList_FontSize20 = 28;
                    DataModel.GoodsList_FontSize24 = 32;
                    DataModel.GoodsList_FontSize28 = 36;
                    DataModel.GoodsList_FontSize30 = 36;
                    DataModel.GoodsList_FontSize32 = 40;
                    DataModel.GoodsList_BigTotal_FontSize32 = 48;
                    DataModel.GoodsList_BigTotal_FontSize48 = 64;
                    DataModel.GoodsList_SmallTotal_FontSize28 = 36;
                    DataModel.GoodsList_SmallTotal_FontSize32 = 40;
                    DataModel.PayTotalSize = GlobalClass.Lang == Langs.en ? 78 : 88;
                    DataModel.HotMenuBtn_FontSize21 = 26;
                    DataModel.HotMenuBtn_FontSize24 = 30;
                    break;
                // The default branch covers "0", empty and any unrecognised value. It keeps each
                // size equal to the number in its property name.
                default:
                    BottomMargin = -12;
                    DataModel.GoodsList_FontSize20 = 20;
                    DataModel.GoodsList_FontSize24 = 24;
                    DataModel.GoodsList_FontSize28 = 28;
                    DataModel.GoodsList_FontSize30 = 30;
                    DataModel.GoodsList_FontSize32 = 32;
                    DataModel.GoodsList_BigTotal_FontSize32 = 32;
                    DataModel.GoodsList_BigTotal_FontSize48 = 48;
                    DataModel.GoodsList_SmallTotal_FontSize28 = 28;
                    DataModel.GoodsList_SmallTotal_FontSize32 = 32;
                    DataModel.PayTotalSize = GlobalClass.Lang == Langs.en ? 62 : 72;
                    DataModel.HotMenuBtn_FontSize21 = 20;
                    DataModel.HotMenuBtn_FontSize24 = 24;
                    break;
            }
            // The negative bottom margin (-12, -16 or -22) is applied to the total area after the
            // switch and grows with the font size.
            DataModel.TotalMargin = new Thickness(0, 0, 0, BottomMargin);

        }

        #endregion

        #region 秤初始化
        private void InitWeight()
        {
            // The scale type key is read exactly as spelled in config. An empty value hides the
            // weight display and no scale is opened.
            var _scaleType = K.Controls.Controls.Helper.ConfigHelper.ReadValue("SacleType");
            if (string.IsNullOrEmpty(_scaleType))
            {
                DataModel.IsShowWeight = false;
            }
            else
            {
                var _scale = new ScaleInitParam
                {
                    Com = K.Controls.Controls.Helper.ConfigHelper.ReadValue("SacleCom"),
                    BaudRate = K.Controls.Controls.Helper.ConfigHelper.ReadValue("SacleBaundRate"),
                    DataBits = K.Controls.Controls.Helper.ConfigHelper.ReadValue("SacleDataBits"),
                    Parity = K.Controls.Controls.Helper.ConfigHelper.ReadValue("SacleParity"),
                    StopBits = K.Controls.Controls.Helper.ConfigHelper.ReadValue("SacleStopBits"),
                };

                DataModel.IsShowWeight = true;
                logger.Info("-------打开秤");
                // Open returns an error message, where empty means success. A failure still leaves
                // the weight display visible.
                var errMsg = weighService.Open(_scaleType, _scale);
                logger.Info("-------打开秤错误提示:" + errMsg);
                if (!string.IsNullOrEmpty(errMsg))
                {
                    // On failure, a message record is saved to the server and the error is shown
                    // as a top tip. The save is skipped while _eventsType is SetSaleType. Both
                    // steps run on a background task rather than on the caller's thread.
                    TaskExHelper.Run(() =>
                    {
                        //打开秤出问题，进行记录
                        if (_eventsType != EventsType.SetSaleType.ToString())
                        {
                            dataService.MessageSave(new MessageSaveModel
                            {
                                token = GlobalClass.User.Token,
                                msg_type = "1",
                                msg_sub_type = "6",
                                content = errMsg
                            });
                        }

                        SetTopTips(IconTypes.fail, errMsg);
                    }, null);
                }
            }
            // After each initialisation the visibility result is copied to GlobalClass and
            // RefScaleSetting is passed to UpdateData, whether or not the scale opened.
            GlobalClass.IsCashierShowWeight = DataModel.IsShowWeight;
            UpdateData((EventsType.RefScaleSetting).ToString());

            // The type is read again into _sacletype, which WeightTick and CalcCurrentWeight check
            // on every reading.
            _sacletype = K.Controls.Controls.Helper.ConfigHelper.ReadValue("SacleType");
            if (!string.IsNullOrEmpty(_sacletype))
            {
                var time = string.Empty;
                //优先使用新设置里面的频率，没有再走读缓存的方式
                if (!string.IsNullOrEmpty(GlobalClass.Setting?.Weigh?.weigh_frequency))
                {
                    time = GlobalClass.Setting?.Weigh?.weigh_frequency;
                }
                else
                {
                    time = K.Controls.Controls.Helper.ConfigHelper.ReadValue("interval");
                }

                // A missing or non-numeric interval falls back to 200 ms.
                if (!Double.TryParse(time, out double tempTime))
                {
                    tempTime = 200;
                }
                // The timer is created only once. A later call reuses the existing timer, keeps
                // the interval it was created with, and only restarts it.
                if (_weightTimer == null)
                {
                    _weightTimer = new Timer(tempTime);
                    _weightTimer.Elapsed += WeightTick;
                }
                _weightTimer.Start();
            }
            else
            {
                // With no scale type, the handler is detached, the timer is stopped and released,
                // and the global weight is cleared. A later call with a scale then builds a new
                // timer.
                if (_weightTimer != null)
                {
                    _weightTimer.Elapsed -= WeightTick;
                    _weightTimer.Stop();
                    _weightTimer = null;
                }
                GlobalClass.Weight = string.Empty;
            }
        }



        private void InitWeightBusiness()
        {
            // These flags come from the server weighing and order settings; only the exact value
            // "1" turns each one on.
            DataModel.RoundVis = GlobalClass.Setting.Weigh.is_round_up == "1";//是否要隐藏零头凑整复选框
            DataModel.IsShowContinueWeight = GlobalClass.Setting?.Weigh?.is_continuous_weighing == "1";//是否连续称重
            DataModel.RoundChecked = GlobalClass.Setting?.order?.is_open_round_up == "1";//是否凑整
        }

        /// <summary>
        /// 秤的计时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WeightTick(object sender, EventArgs e)
        {
            // Runs on a thread-pool thread at every timer interval. An empty scale type clears the
            // global weight and stable flag, but the read below still runs and can overwrite them.
            if (string.IsNullOrWhiteSpace(_sacletype))
            {
                GlobalClass.Weight = string.Empty;
                GlobalClass.WeightStableFlag = false;
            }

            // The scale is read on the timer thread. Only the UI and global updates are marshalled
            // to the dispatcher, and Invoke blocks this thread until they finish.
            var result = weighService.ReadWeight();

            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (result != null)
                {
                    // The background is green for a stable reading and red otherwise; the colour
                    // text is parsed on every tick.
                    DataModel.StableBg = result.IsStable ? new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#3CC254 ")) : new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF5454"));
                    var _weight = result.Weight;
                    var _tareweight = result.TareWeight;
                    // With is_kg_switch set to "1", both readings are doubled to show jin (1.250
                    // kg becomes 2.500) and the unit labels switch. All later steps use the
                    // converted values.
                    if (GlobalClass.Setting.Weigh.is_kg_switch == "1")
                    {
                        DataModel.WeightUnit = Lang.label_net_weight_jin;
                        DataModel.WeightUnit_Tare = Lang.label_tare_weight_jin;
                        _weight = _weight * 2;
                        _tareweight = _tareweight * 2;
                    }
                    else
                    {
                        DataModel.WeightUnit = Lang.label_net_weight_kg;
                        DataModel.WeightUnit_Tare = Lang.label_tare_weight_kg;
                    }
                    //记录重量列表
                    _weightHelper.AddWeight(_weight, result.IsStable);

                    // The display value always has three decimals in the current culture, even
                    // while the reading is unstable.
                    DataModel.Weight = _weight.ToString("F3");
                    GlobalClass.WeightRealTimeVal = DataModel.Weight;
                    // An unstable reading publishes "0.000" as the usable weight, while the
                    // real-time value keeps the live reading.
                    if (!result.IsStable)
                    {
                        GlobalClass.Weight = $"0.000";
                        GlobalClass.WeightStableFlag = false;
                    }
                    else
                    {
                        GlobalClass.WeightStableFlag = true;
                        // A stable reading is passed as invariant-culture text, so
                        // CalcCurrentWeight can parse it with InvariantCulture whatever the
                        // machine's decimal separator.
                        CalcCurrentWeight(_weight.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        var _curweight = GlobalClass.Weight;
                        // A caller waiting on the loading overlay is served here only while the
                        // 2-second loading timer is still enabled. If DispatcherTimer_Click fired
                        // first, that timer is stopped and this block is skipped.
                        if (K.Controls.Controls.ShowLoadingView.IsLoading && _loadingTimer != null && _loadingTimer?.IsEnabled == true)
                        {
                            //称重完毕之后，传给服务器无价码参数
                            if (_noPriceParamsModel != null)
                            {
                                // The pending no-price request receives the weight produced by
                                // CalcCurrentWeight, not the raw reading.
                                _noPriceParamsModel.Weight = _curweight;
                            }
                            // The overlay and timer are closed before dispatching, so the action
                            // named by PageMethod_Weight runs once per wait. Unknown method names
                            // do nothing.
                            CloseLoadingTimer();
                            logger.Info("称重tick方法" + GlobalClass.PageMethod_Weight);
                            //调用方法
                            switch (GlobalClass.PageMethod_Weight)
                            {
                                case "ScaneQuery":
                                    eventAggregator.GetEvent<ScanCloseLoadingEvent>().Publish();
                                    break;
                                case "SelectItem":
                                case "SelectItemBox":
                                    WeightStabilization_SelectItem(_noPriceParamsModel);
                                    break;
                                case "Enter":
                                    InputMethod(GlobalClass.PageObject_Weight?.ToString());
                                    break;
                                case "ItemBuy":
                                    eventAggregator.GetEvent<ItemBuyCloseLoadingEvent>().Publish(GlobalClass.PageObject_Weight);
                                    break;
                                case "ModifyItem":
                                    eventAggregator.GetEvent<ModifyItemCloseLoadingEvent>().Publish(_noPriceParamsModel);
                                    break;
                                default:
                                    break;
                            }

                            // Whatever the method name, inventory business on the old UI also
                            // receives the pending object.
                            if (GlobalClass.CurPageBusiness == BusinessType.Inventory && !GlobalClass.IsNewUI)
                            {
                                eventAggregator.GetEvent<SheetScanItemCodeEvent>().Publish(GlobalClass.PageObject_Weight);

                            }
                            // Clearing the pending method and object stops a later stable tick
                            // from repeating the action.
                            GlobalClass.PageMethod_Weight = null;
                            GlobalClass.PageObject_Weight = null;

                        }
                    }


                    // Tare is shown with three decimals for every non-null reading, stable or not.
                    DataModel.TareWeight = _tareweight.ToString("F3");

                }
                else
                {
                    // A null reading yields "0.00" when a scale is configured and an empty string
                    // when none is, and it never counts as stable.
                    if (!string.IsNullOrWhiteSpace(_sacletype))
                    {
                        GlobalClass.Weight = $"0.00";
                    }
                    else
                    {
                        GlobalClass.Weight = string.Empty;
                    }

                    GlobalClass.WeightStableFlag = false;
                }


                // Display values are copied into GlobalClass after either branch. After a null
                // reading, the previous weight text and background are therefore kept.
                GlobalClass.StableBgVal = DataModel.StableBg.ToString();
                GlobalClass.WeightVal = DataModel.Weight;
                GlobalClass.TareWeightVal = DataModel.TareWeight;


                // Parsing the formatted display text gives the numeric weight; a failed parse
                // leaves 0.
                double.TryParse(DataModel.Weight, out double _stableWeight);

                // A stable tick records the text, the number and a timestamp. An unstable tick
                // clears only the text and keeps the last stable number and time.
                if (GlobalClass.WeightStableFlag)
                {
                    GlobalClass.StableWeightVal = DataModel.Weight;
                    GlobalClass.StableWeight = _stableWeight;
                    GlobalClass.StableWeightTime = DateTime.Now;
                }
                else
                {
                    GlobalClass.StableWeightVal = string.Empty;
                }


                // HandleAiWeight runs on a new task for each tick, after this tick's weight has
                // been added to the helper.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    _weightHelper.HandleAiWeight();
                });
            }));
        }

        /// <summary>
        /// 计算当前重量
        /// </summary>
        /// <param name="weight"></param>
        private void CalcCurrentWeight(string weight)
        {
            // A zero reading becomes "0.00"; any other value keeps its text. In continuous
            // weighing, the accumulated Total_Weight is subtracted and replaces the real-time
            // value: a reading of 1.5 with Total_Weight "0.8" gives "0.7". A Total_Weight that
            // cannot be parsed counts as 0.
            if (!string.IsNullOrWhiteSpace(_sacletype))
            {
                GlobalClass.Weight = decimal.Parse(weight, System.Globalization.CultureInfo.InvariantCulture) == decimal.Zero ? "0.00" : weight;
                if (DataModel.IsShowContinueWeight)
                {
                    decimal.TryParse(GlobalClass.Total_Weight, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal _weight);
                    GlobalClass.Weight = (decimal.Parse(GlobalClass.Weight, System.Globalization.CultureInfo.InvariantCulture) - _weight).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    GlobalClass.WeightRealTimeVal = GlobalClass.Weight;
                }
            }
            else
            {
                // Without a scale type, the usable weight is empty.
                GlobalClass.Weight = string.Empty;
            }

        }

        /// <summary>
        /// 不稳定提示…
        /// </summary>
        /// <param name="p"></param>
        /// <param name="parent"></param>
        private void WeightInstabilityLoading(string p, Window parent = null)
        {
            // Only "1" opens the weighing overlay and starts its timeout, and only "0" closes it.
            // Null, empty and any other value are ignored.
            if (!string.IsNullOrEmpty(p))
            {
                if (p == "0")
                {
                    CloseLoadingTimer();
                }
                else if (p == "1")
                {
                    CreatLoadingTimer(parent);
                }
            }
        }

        private void CreatLoadingTimer(Window parent = null)
        {
            // Runs synchronously on the view's dispatcher. The DispatcherTimer is built once with
            // a 2-second interval and is started on each call, and DispatcherTimer_Click ends the
            // wait when that interval elapses.
            CurrentView.Dispatcher.Invoke(new Action(() =>
            {
                if (_loadingTimer == null)
                {
                    _loadingTimer = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromSeconds(2) };
                    _loadingTimer.Tick += DispatcherTimer_Click;
                }
                // Without an explicit owner, the overlay is placed over the main window.
                if (parent == null)
                {
                    parent = System.Windows.Application.Current.MainWindow;

                }
                K.Controls.Controls.ShowLoadingView.ShowLoading(parent, Lang.tip_weighing_steady___);
                _loadingTimer.Start();
            }));
        }




        /// <summary>
        /// 关闭计时器
        /// </summary>
        private void CloseLoadingTimer()
        {
            // Closes the overlay through the application dispatcher and stops the timeout. After a
            // stable reading or a timeout, the other path therefore finds the timer disabled.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(K.Controls.Controls.ShowLoadingView.CloseCloading));
            _loadingTimer?.Stop();
        }

        /// <summary>
        /// service进度计数器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DispatcherTimer_Click(object sender, EventArgs e)
        {
            // Fires when no stable reading arrived within 2 seconds. The timer is stopped first,
            // so the failure dialog appears only once per wait; closing the dialog restores focus
            // and clears HasLevelgood.
            CloseLoadingTimer();



            //获取失败提示（称重异常，请加入秤台再次称重）
            this.dialogService.ShowDialog("TipsDialog",
                new DialogParameters($"icontype=fail&title={Lang.label_weighing_anomaly}&message={Lang.tip_add_items_to_the_scale}&text={Lang.bt_understand}"),
            dr =>
            {
                SetTextFocus();
                DataModel.HasLevelgood = false;
            });
        }
        #endregion

        #region 副屏开启
        private void InitSecondScreen()
        {
            try
            {
                // The double-screen module is loaded only when more than one display is attached.
                // Its show event then gets "1" if is_dual_screen is "1" and "0" otherwise; with a
                // single display nothing is published.
                System.Windows.Forms.Screen[] _screens = System.Windows.Forms.Screen.AllScreens;
                if (_screens != null && _screens.Length > 1)
                {
                    moduleManager.LoadModule("DoubleScreenModule");

                    if (!string.IsNullOrEmpty(GlobalClass.Config?.is_dual_screen) && GlobalClass.Config?.is_dual_screen == "1")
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
                    logger?.Info("未识别到副屏");
                }

            }
            catch (Exception ex)
            {
                // Any failure is logged and not rethrown.
                logger?.Info("开启副屏失败：" + ex.Message);
            }
        }

        #endregion

        #region 内容叠加器
        /// <summary>
        /// 内容叠加器
        /// </summary>
        private void InitVideoSuperposer()
        {
            // A device number enables the overlay. The four settings are passed under fixed keys,
            // and after a 200 ms pause on the calling thread the text is cleared and a start label
            // is shown. Without a device number, a close label is shown before Leave.
            if (GlobalClass.Setting.video_device != null && !string.IsNullOrWhiteSpace(GlobalClass.Setting.video_device.video_device_no))
            {

                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("VideoSuperposer_Type", GlobalClass.Setting.video_device.video_device_no);
                dic.Add("VideoSuperposer_IP", GlobalClass.Setting.video_device.video_device_ip);
                dic.Add("VideoSuperposer_Port", GlobalClass.Setting.video_device.video_device_port);
                dic.Add("VideoSuperposer_Code", GlobalClass.Setting.video_device.video_device_code);
                videoSuperposerService.ReadConfig(dic);
                System.Threading.Thread.Sleep(200);
                videoSuperposerService.ClearTxt();
                videoSuperposerService.Show(Lang.label_video_overlay_start);
            }
            else
            {
                videoSuperposerService.Show(Lang.label_video_overlay_close);
                videoSuperposerService.Leave();

            }
        }

        /// <summary>
        /// 刷新视频叠加推送数据
        /// </summary>
        /// <param name="data"></param>
        private void RefreshVideoSuperposerInfo(VideoSupModel data)
        {
            logger.Debug("视频叠加信息：" + data.ToString());
            if (data != null)
            {
                #region 刷新和显示信息
                // Status "1" clears the overlay first, and a non-empty message is then shown, so
                // one push can clear the text, show new text, or both.
                if (!string.IsNullOrWhiteSpace(data.status) && data.status == "1")
                {
                    videoSuperposerService.ClearTxt();
                }

                if (!string.IsNullOrWhiteSpace(data.message))
                {
                    videoSuperposerService.Show(data.message);
                }
                #endregion
            }
        }
        #endregion

        #region 打印参数

        /// <summary>
        /// 小票打印参数
        /// </summary>
        private void GetPrintData()
        {
            // Requests receipt printer settings with operate "100". Only a successful typed
            // response replaces GlobalClass.PrinterDataModel; otherwise the previous value stays.
            var _requestModel = new PrinterModel();
            _requestModel.token = GlobalClass.User.Token;
            _requestModel.operate = "100";

            var _printRes = dataService.Printer(_requestModel);
            if (_printRes is Response<PrinterDataModel> res && res.Code == CodeType.Success)
            {
                GlobalClass.PrinterDataModel = res.Data;
            }
        }


        /// <summary>
        /// 设置始终打印小票状态
        /// </summary>
        private void SetIsAutoPrint()
        {
            var _print = K.Controls.Controls.Helper.ConfigHelper.ReadValue("IsPrintTogleBtn");
            // A missing toggle defaults to "1", so auto print is on unless the saved value is
            // exactly "0".
            if (string.IsNullOrEmpty(_print))
            {
                _print = "1";
            }
            GlobalClass.IsAutoPrint = _print != "0";
            DataModel.IsPrint = GlobalClass.IsAutoPrint;
        }
        #endregion
        #region 外卖相关
        /// <summary>
        /// 刷新外卖服务信息
        /// </summary>
        private void RefreshTakeoutInfo()
        {
            // Badge visibility follows the global flags, and TakeoutBallWillShow_new is always the
            // opposite of TakeoutBallWillShow. The counts pass through NumConvert before they are
            // displayed.
            DataModel.TakeoutBallShow = GlobalClass.TakeoutBallShow ? Visibility.Visible : Visibility.Collapsed;
            DataModel.TakeoutBallWillShow = GlobalClass.TakeoutBallWillShow ? Visibility.Visible : Visibility.Collapsed;
            DataModel.TakeoutBallWillShow_new = GlobalClass.TakeoutBallWillShow ? Visibility.Collapsed : Visibility.Visible;
            DataModel.IsPrint = GlobalClass.IsAutoPrint;
            DataModel.ProcessedCount = NumConvert(GlobalClass.TakeProcessedCount);
            DataModel.PickupCount = NumConvert(GlobalClass.TakePickupCount);

        }



        #endregion
    }
}
