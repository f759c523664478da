/*
 * Drives the customer-facing secondary screen dialog. The constructor subscribes to
 * RefreshDoubleScreenEvent, and each event, when dual screen is enabled in config, passes a cart
 * or pay payload through RefreshData into the Update methods that fill DataModel. If the view
 * captured by LoadCmd is hidden and a second monitor exists, its window is also moved over the
 * first non-primary screen and shown. Most Update methods post their work to the UI dispatcher at
 * Background priority, while UpdatePayResult and UpdateMini write DataModel directly on the
 * calling thread. LoadCmd must run before any refresh can show the window.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Controls.Controls.Helper;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.DoubleScreenModule.Models;
using K.DoubleScreenModule.Views;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using K.Controls.Controls;

namespace K.DoubleScreenModule.ViewModels
{
    public class SecondaryScreenViewModel : BaseViewModel, IDialogAware
    {
        public IDataService dataService;

        /// <summary>
        /// Each read of this property builds a new command that wraps LoadMethod; its parameter is
        /// the view to remember.
        /// </summary>
        public DelegateCommand<SecondaryScreenView> LoadCmd => new Lazy<DelegateCommand<SecondaryScreenView>>(
            () => new DelegateCommand<SecondaryScreenView>(LoadMethod)).Value;

        private SecondaryScreenModel _DataModel;
        /// <summary>
        /// This is set only by LoadMethod. Until then, refresh events still update DataModel but
        /// never show the window.
        /// </summary>
        SecondaryScreenView CurrentView;

        public SecondaryScreenModel DataModel
        {
            get { return _DataModel; }
            set
            {
                if (Equals(_DataModel, value)) return;
                _DataModel = value;
                OnPropertyChanged();
            }
        }

        private string _VersionMsg;

        public string VersionMsg
        {
            get { return _VersionMsg; }
            set
            {
                if (string.Equals(_VersionMsg, value, StringComparison.Ordinal)) return;
                _VersionMsg = value;
                OnPropertyChanged();
            }
        }

        public SecondaryScreenViewModel(IContainerExtension containerExtension,
            IDialogService dialogService,
            IDataService dataService)
            : base(containerExtension)
        {
            // The field is written directly, so no change notification is raised during
            // construction. The localized template receives the current year.
            _VersionMsg = string.Format(K.Controls.Properties.Lang.tip_version_info3, DateTime.Now.Date.Year);
            logger.Info("加载SecondaryScreenViewModel");
            this.dataService = dataService;
            DataModel = new SecondaryScreenModel();
            eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Subscribe(x =>
            {
                // Refreshes are handled only when the config flag is exactly "1". Otherwise the
                // payload is dropped and DataModel keeps its previous content.
                if (GlobalClass.Config?.is_dual_screen == "1")
                {
                    RefreshData(x);

                    // The window is shown only if it is hidden and more than one monitor is
                    // attached, so a single-monitor machine never shows it from here.
                    if (CurrentView != null && !CurrentView.IsVisible)
                    {
                        var screens = System.Windows.Forms.Screen.AllScreens;
                        if (screens.Length > 1)
                        {
                            // This runs synchronously on the UI thread, which owns the window's
                            // properties.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                Window window = Window.GetWindow(CurrentView);
                                // The bounds of the first non-primary screen become the window's
                                // position and size. For example, a second monitor placed right of
                                // a 1920-wide primary gives Left 1920.
                                var setcondScr = System.Windows.Forms.Screen.AllScreens?.FirstOrDefault(p => !p.Primary);
                                System.Drawing.Rectangle r = setcondScr.Bounds;

                                // Manual startup location is needed so the Left and Top values set
                                // below are honored.
                                window.WindowStartupLocation = WindowStartupLocation.Manual;
                                window.Left = r.Left;
                                window.Top = r.Top;
                                window.Width = r.Width;
                                window.Height = r.Height;
                                window?.Show();
                            }));
                        }
                    }
                }
            });
            logger.Info("加载SecondaryScreenViewModel完成");
            DataModel.SecondaryIcon = ResourceHelper.GetImageIconByType("secondary");

            // The same colour pair is reapplied in UpdateImageList on every refresh.
            if (GlobalClass.Config?.dual_screen_setting?.is_loop_play == "1")
            {
                DataModel.SpcrBackground = "#20000000";
                DataModel.TbcrForeground = "#FFFFFF";
            }
            else
            {
                DataModel.SpcrBackground = "#FFFFFF";
                DataModel.TbcrForeground = "#666666";
            }
            logger.Info("is_loop_play:" + GlobalClass.Config?.dual_screen_setting?.is_loop_play);
        }

        private void LoadMethod(SecondaryScreenView view)
        {
            CurrentView = view;
        }

        /// <summary>
        /// 更新项目列表
        /// </summary>
        /// <param name="obj"></param>
        private void RefreshData(object obj)
        {
            #region 销售单
            // Cart and pay payloads get identical handling through their dual_screen part. Any
            // other object type changes nothing.
            if (obj is CartDataModel x)
            {
                #region 文本提示
                // Without a title, the greeting uses the date as yyyy/MM/dd followed by the
                // Chinese weekday from ConvertWeek in parentheses.
                if (!string.IsNullOrEmpty(x?.dual_screen?.title))
                    DataModel.WelcomeStr = x?.dual_screen?.title;
                else
                    DataModel.WelcomeStr = "欢迎光临，今天是" + DateTime.Now.ToString("yyyy-MM-dd").Replace("-", "/") + "(" + ConvertWeek() + ")";

                #endregion

                //左侧上传的图片 滚动
                UpdateImageList(x?.dual_screen);
                // UpdatePayResult and UpdateMini take effect immediately. The posted updates run
                // later on the dispatcher, in the order they were queued.
                UpdateItemList(x?.dual_screen);
                UpdatePayResult(x?.dual_screen);
                UpdateVip(x?.dual_screen);
                UpdatePayList(x?.dual_screen);
                UpdateMini(x?.dual_screen);
            }
            #endregion
            #region 结算单
            else if (obj is PayDataModel p)
            {
                #region 文本提示
                if (!string.IsNullOrEmpty(p?.dual_screen?.title))
                    DataModel.WelcomeStr = p?.dual_screen?.title;
                else
                    DataModel.WelcomeStr = "欢迎光临，今天是" + DateTime.Now.ToString("yyyy-MM-dd").Replace("-", "/") + "(" + ConvertWeek() + ")";

                #endregion

                //左侧上传的图片 滚动
                UpdateImageList(p?.dual_screen);
                UpdateItemList(p?.dual_screen);
                UpdatePayResult(p?.dual_screen);
                UpdateVip(p?.dual_screen);
                UpdatePayList(p?.dual_screen);
                UpdateMini(p?.dual_screen);
            }
            #endregion
        }

        /// <summary>
        /// Rebuilds ItemList from scratch on each refresh, so no selection survives from the
        /// previous payload.
        /// </summary>
        void UpdateItemList(DaulScreenModel model)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                DataModel.ItemList?.Clear();
                if (model?.goods != null)
                {
                    DataModel.ShowGoodsList = true;
                    // goods can be non-null while list is null; that case shows an empty grid.
                    var itemList = model.goods.list;
                    foreach (GoodsDetail item in itemList ?? Enumerable.Empty<GoodsDetail>())
                    {
                        var info = new ItemInfo();
                        info.Name = item.name;
                        info.Price = item.price;
                        info.Qty = item.qty;
                        info.Amt = item.amt;
                        info.Unit = item.unit;
                        DataModel.ItemList.Add(info);
                    }

                    DataModel.TotalQty = model.goods.total_qty;
                    // For example, row_index "2" with three items checks the third item and makes
                    // it current. A non-numeric or out-of-range index leaves every item unchecked.
                    if (int.TryParse(model.goods.row_index, out int rIndex))
                    {
                        if (rIndex >= 0 && rIndex < DataModel.ItemList.Count)
                        {
                            DataModel.ItemList[rIndex].IsCheck = true;
                            DataModel.CurrentSelectItem = DataModel.ItemList[rIndex];
                        }
                    }
                }
                else
                {
                    DataModel.TotalQty = "0";
                    DataModel.ShowGoodsList = false;
                }
                // 发送一个事件将列表滑动到指定的行
                eventAggregator.GetEvent<DataGridJumpRowEvent>().Publish(model?.goods?.row_index);
            }));
        }

        /// <summary>
        /// Shows the member panel only when the payload has a vip object, and otherwise hides it
        /// without clearing the old values.
        /// </summary>
        void UpdateVip(DaulScreenModel model)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                var vip = model?.vip;
                if (vip == null)
                {
                    DataModel.ShowVip = false;
                }
                else
                {
                    DataModel.ShowVip = true;

                    DataModel.Mobile = vip.code;

                    var list = new List<string>();
                    // Tags are split on commas without trimming, so "a, b" yields "a" and " b".
                    // Empty or null tags give an empty list.
                    if (!string.IsNullOrEmpty(vip.tags))
                    {
                        //字符串数组转换成List<string>
                        list = vip.tags.Split(',').ToList();
                    }
                    DataModel.PreferentialList = new ObservableCollection<string>(list);
                    DataModel.Intergral = vip.integral;
                    DataModel.BalanceAmt = vip.balance;
                }
            }));
        }

        /// <summary>
        /// Totals are copied as given. A missing amount block nulls all three totals and restores
        /// the default 应付 label.
        /// </summary>
        void UpdatePayResult(DaulScreenModel model)
        {
            if (model?.amount != null)
            {
                DataModel.TotalPromoteAmt = model.amount.prom_amt;
                DataModel.TotalAmt = model.amount.amt;
                DataModel.NeedPay = model.amount.wait_amt;
                DataModel.WaitAmtDes = !string.IsNullOrEmpty(model.amount.wait_amount_des) ? model.amount.wait_amount_des : "应付";
            }
            else
            {
                DataModel.TotalPromoteAmt = null;
                DataModel.TotalAmt = null;
                DataModel.NeedPay = null;
                DataModel.WaitAmtDes = "应付";
            }
        }

        /// <summary>
        /// Rebuilds the payment rows. 找零 entries are pulled out into ChangeZero instead of being
        /// listed.
        /// </summary>
        void UpdatePayList(DaulScreenModel model)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                DataModel.PayList?.Clear();
                if (model?.pay != null && model?.pay.Count > 0)
                {
                    DataModel.ShowPayList = true;
                    // When pay is present, ChangeZero is reset first and only set if a 找零 row
                    // exists.
                    DataModel.ChangeZero = "0";
                    foreach (var item in model?.pay)
                    {
                        // If several 找零 rows are present, the last one wins. For example, rows 现金
                        // 100 and 找零 12 produce one listed row plus ChangeZero "12".
                        if (item.pay_type == "找零")
                        {
                            DataModel.ChangeZero = item.amt;
                        }
                        else
                        {
                            DataModel.PayList.Add(new ScreenPayInfo()
                            {
                                pay_type = item.pay_type,
                                amt = item.amt
                            });
                        }
                    }
                }
                else
                {
                    DataModel.ShowPayList = false;
                    DataModel.ChangeZero = "0";
                }
            }));
        }
        private void UpdateMini(DaulScreenModel model)
        {
            if (model?.mini_pro != null)
            {
                DataModel.ShowMini = true;
                DataModel.MiniTitle = model.mini_pro?.title;
                DataModel.MiniSubTitle = model.mini_pro?.sub_title;
                DataModel.MiniImage = model.mini_pro?.image_local;
            }
            else
            {
                DataModel.ShowMini = false;
                DataModel.MiniTitle = null;
                DataModel.MiniSubTitle = null;
                DataModel.MiniImage = null;
            }
        }

        /// <summary>
        /// Refreshes the image carousel. Autoplay is switched off while the list and layout change,
        /// and switched back on only when images are present.
        /// </summary>
        private void UpdateImageList(DaulScreenModel model)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                DataModel.IsAutoPlay = false;
                #region 判断优化播放
                // The current list and the incoming list are both serialized to JSON, with an
                // empty list mapped to "". Only a different serialized value replaces ImgList, so
                // an identical incoming list leaves it untouched.
                string strNew = DataModel.ImgList?.Count > 0 ? JsonConvert.SerializeObject(DataModel.ImgList) : "";
                string strOld = model?.images_local?.Count > 0 ? JsonConvert.SerializeObject(model?.images_local) : "";
                #endregion
                if (model?.images_local != null && model?.images_local?.Count > 0)
                {
                    #region 判断显示大小图
                    //有商品 或则 会员 显示左边 无其他则显示右边
                    if (model.goods?.list == null && (model?.vip == null))
                    {
                        DataModel.ShowSmallImage = Visibility.Collapsed;
                        DataModel.ShowBigImage = Visibility.Visible;
                    }
                    else
                    {
                        DataModel.ShowSmallImage = Visibility.Visible;
                        DataModel.ShowBigImage = Visibility.Collapsed;
                    }
                    #endregion
                    #region 判断轮播时间
                    string time = GlobalClass.Config?.dual_screen_setting?.loop_duration;
                    if (!string.IsNullOrEmpty(time))
                    {
                        // The value is in seconds, so "5" gives a 5-second interval. A missing or
                        // non-numeric value keeps the previous interval.
                        if (int.TryParse(time, out int res))
                        {
                            DataModel.ImgInterval = TimeSpan.FromSeconds(res);
                        }
                    }
                    #endregion

                    #region 是否要更新图片
                    //新老图片不一样才进行修改
                    if (strNew != strOld)
                    {
                        DataModel.ImgList?.Clear();
                        foreach (string item in model?.images_local)
                        {
                            DataModel.ImgList.Add(item);
                        }
                    }
                    #endregion
                    DataModel.IsAutoPlay = true;
                }
                else
                {
                    // With no images, both image areas are hidden and autoplay stays off.
                    DataModel.ImgList?.Clear();
                    DataModel.ShowSmallImage = Visibility.Collapsed;
                    DataModel.ShowBigImage = Visibility.Collapsed;
                }
                #region 标语功能

                // Reapplying the colours here lets a changed loop-play setting take effect on the
                // next refresh.
                if (GlobalClass.Config?.dual_screen_setting?.is_loop_play == "1")
                {
                    DataModel.SpcrBackground = "#20000000";
                    DataModel.TbcrForeground = "#FFFFFF";
                }
                else
                {
                    DataModel.SpcrBackground = "#FFFFFF";
                    DataModel.TbcrForeground = "#666666";
                }
                #endregion
            }));
        }

        /// <summary>
        /// The weekday name is fixed in Chinese regardless of the current culture. Every DayOfWeek
        /// value is covered, so the empty default is never returned.
        /// </summary>
        private string ConvertWeek()
        {
            var str = "";
            switch (DateTime.Now.DayOfWeek)
            {
                case DayOfWeek.Monday: str = "星期一"; break;
                case DayOfWeek.Tuesday: str = "星期二"; break;
                case DayOfWeek.Wednesday: str = "星期三"; break;
                case DayOfWeek.Thursday: str = "星期四"; break;
                case DayOfWeek.Friday: str = "星期五"; break;
                case DayOfWeek.Saturday: str = "星期六"; break;
                case DayOfWeek.Sunday: str = "星期日"; break;
            }
            return str;
        }

        public string Title => "双屏显示";

        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// The dialog can always be closed.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        /// <summary>
        /// Nothing happens on close. All setup is done in the constructor and the refresh
        /// subscription.
        /// </summary>
        public void OnDialogClosed()
        {

        }

        /// <summary>
        /// Opening parameters are ignored. Content arrives only through RefreshDoubleScreenEvent.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {

        }
    }
}
