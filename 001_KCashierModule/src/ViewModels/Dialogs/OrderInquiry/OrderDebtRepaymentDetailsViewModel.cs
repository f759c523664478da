/*
 * Shows a credit order's details in a dialog. OnDialogOpened stores the order id, and LoadMethod,
 * run by the view's load command, fetches the credit detail through IDataService, copies its
 * totals into DataModel and keeps the full item and payment lists in private fields. The item list
 * is cut into pages that are bound through DataModel.OrderInfo. The payment list is turned into
 * WPF Grid rows built in code and put into the view's spPayList panel, with the page size worked
 * out from that panel's height. The reprint command checks the user's permission, asking for
 * authorization when it is required, before it requests reprint data and prints it, and the
 * constructor adjusts this page's reprint shortcut key.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models.Dialogs.OrderInquiry;
using K.CashierModule.Views.Dialogs.OrderInquiry;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Mapster;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Packaging;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace K.CashierModule.ViewModels.Dialogs.OrderInquiry
{
    public class OrderDebtRepaymentDetailsViewModel : BaseViewModel, IDialogAware
    {
        IDataService dataService;
        IDialogService dialogService;
        Print printService;

        public string Title => Lang.label_debit_receipt;

        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// Full item list from the last successful load; DataListPage cuts pages from it into
        /// DataModel.OrderInfo.
        /// </summary>
        private List<QueryStoredetailsInfo> AllOrderInfoList;
        /// <summary>
        /// Each inner list is one display row of payment cells, and UpdatePayListData builds one
        /// Grid per inner list. It is null when the response has no pay_info.
        /// </summary>
        private List<List<QueryStorePayInfo>> AllPayList;

        public DebtRepaymentDetailsModel DataModel { get; set; }

        public DelegateCommand<OrderDebtRepaymentDetailsView> LoadCmd { get; set; }
        public DelegateCommand CloseCmd { get; set; }
        public DelegateCommand RePrintCmd { get; set; }
        public DelegateCommand<string> PageCmd { get; set; }
        public DelegateCommand<FunctionEventArgs<int>> PagePayCmd { get; set; }


        //单个支付信息的高度，需和xaml保持一致
        private int SinglePayRowHeight = 50;


        /// <summary>
        /// Set by LoadMethod. UpdatePayListData writes into its spPayList, so pay paging works only
        /// after the load command has run.
        /// </summary>
        private OrderDebtRepaymentDetailsView CurrentView;

        /// <summary>
        /// OrderInfo is given an empty collection so the view has something to bind before loading,
        /// and the reprint shortcut is adjusted as soon as the view model is built.
        /// </summary>
        public OrderDebtRepaymentDetailsViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            printService = containerExtension.Resolve<Print>();
            DataModel = new DebtRepaymentDetailsModel();
            AllOrderInfoList = new List<QueryStoredetailsInfo>();
            AllPayList = new List<List<QueryStorePayInfo>>();
            DataModel.OrderInfo = new ObservableCollection<QueryStoredetailsInfo>();
            LoadCmd = new DelegateCommand<OrderDebtRepaymentDetailsView>(LoadMethod);
            CloseCmd = new DelegateCommand(CloseMethod);
            RePrintCmd = new DelegateCommand(RePrintMethod);
            PageCmd = new DelegateCommand<string>(PageMethod);
            PagePayCmd = new DelegateCommand<FunctionEventArgs<int>>(PagePayMethod);
            UpdateDefinedQuickKey();
        }
        /// <summary>
        /// Must run after OnDialogOpened, because the request uses DataModel.OrderId. On a null or
        /// failed response only IsError and Message are set, and the stored lists keep their
        /// earlier contents.
        /// </summary>
        public void LoadMethod(OrderDebtRepaymentDetailsView _view)
        {
            CurrentView = _view;
            var res = dataService.GetCreditDetail(GlobalClass.User.Token, DataModel.OrderId);

            if (res != null && res.Code == CodeType.Success)
            {
                DataModel.Shop_no = res?.Data?.brh_no;
                DataModel.Cashier_name = res?.Data?.cashier_name;
                DataModel.Pos_no = res?.Data?.pos_no;
                DataModel.Order_time = res?.Data?.order_time;
                DataModel.Vip_no = res?.Data?.vip_no;
                DataModel.Vip_name = res?.Data?.vip_name;
                DataModel.Vip_phone = res?.Data?.vip_telephone;
                DataModel.TotalReceivables = res?.Data?.sub_amount_total;
                DataModel.TotalHistoryCollected = res?.Data?.received_amount_total;
                DataModel.TotalAmountStillOwed = res?.Data?.dibs_amount_total;
                DataModel.TotalAmountOfRepayment = res?.Data?.current_amount_total;
                DataModel.RemainingMoneyToBeRepaid = res?.Data?.dibs_amount;

                // A missing details list is taken as an empty list, so the Count on the next lines
                // can be read.
                AllOrderInfoList = res?.Data?.details?.Adapt<List<QueryStoredetailsInfo>>() ?? new List<QueryStoredetailsInfo>();
                AllPayList = res?.Data?.pay_info?.Adapt<List<List<QueryStorePayInfo>>>();

                DataModel.CurrentListPage = 1;
                // Ceiling division: 23 items with a PageListSize of 10 give (23 + 9) / 10 = 3
                // pages. With no items the result is 0, so DataListPage(1) sets CurrentListPage to
                // 0 and leaves OrderInfo as the empty collection from the constructor.
                DataModel.TotalListPage = (AllOrderInfoList.Count + DataModel.PageListSize - 1) / DataModel.PageListSize;
                DataModel.IsShowListPage = DataModel.TotalListPage > 1;
                DataListPage(DataModel.CurrentListPage);

                // Payment rows are built only when the list is non-null and has entries; otherwise
                // spPayList is left untouched.
                if (AllPayList?.Count > 0)
                {
                    DataModel.CurrentPayPage = 1;
                    //计算可支持显示的单支付行数 
                    var showRowCount = (int)((CurrentView.spPayList.ActualHeight) / SinglePayRowHeight);
                    if (AllPayList.Count > showRowCount)
                    {
                        DataModel.IsShowPayPage = true;
                        // When the pager is shown, 100 is taken off the height before dividing.
                        // With a height of 400 and 12 rows, 8 fit, so PagePaySize = (400 - 100) /
                        // 50 = 6 and TotalPayPage = (12 + 5) / 6 = 2.
                        DataModel.PagePaySize = (int)((CurrentView.spPayList.ActualHeight - 100) / SinglePayRowHeight);
                        DataModel.TotalPayPage = (AllPayList.Count + DataModel.PagePaySize - 1) / DataModel.PagePaySize;
                    }
                    else
                    {
                        DataModel.IsShowPayPage = false;
                        // Every row fits here, so the single page holds showRowCount rows, which
                        // is at least AllPayList.Count.
                        DataModel.PagePaySize = showRowCount;
                        DataModel.TotalPayPage = 1;
                    }

                    //展示支付信息
                    UpdatePayListData(AllPayList.Skip((DataModel.CurrentPayPage - 1) * DataModel.PagePaySize).Take(DataModel.PagePaySize).ToList());
                }
            }
            else
            {
                DataModel.IsError = true;
                DataModel.Message = res?.Message;
            }
        }

        /// <summary>
        /// is_auth decides whether the reprint is requested. When operate is "0" it is set only by
        /// the AuthorizeDialog callback, and it is read once ShowDialog has returned. Any other
        /// non-null permission allows the reprint directly.
        /// </summary>
        private void RePrintMethod()
        {
            bool is_auth = false;
            var perModel = GetUserPowerAuthority("order_print_previous");

            // An operate value of "0" means the user needs someone else's authorization. A null
            // permission, when the lookup failed, does not allow the reprint.
            if (perModel?.operate == "0")
            {
                // The parameter string passes the permission type, an empty value and the
                // permission's auth_name to the authorization dialog.
                dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type=order_print_previous&value=&name={perModel?.auth_name}"), drs =>
                {
                    if (drs.Result == ButtonResult.Yes)
                    {
                        is_auth = true;
                    }
                });
            }
            else if (perModel != null)
            {
                is_auth = true;
            }
            if (is_auth)
            {
                ReprintRefundCardOrderModel reprintRefundCardOrderModel = new ReprintRefundCardOrderModel();
                reprintRefundCardOrderModel.token = GlobalClass.User.Token;
                reprintRefundCardOrderModel.order_id = DataModel.OrderId;
                reprintRefundCardOrderModel.reprint_type = "0";
                var res = dataService.ReprintCreditOrder(reprintRefundCardOrderModel);
                // Checks res for null before reading res.Code, like the other service calls in
                // this class.
                if (res != null && res.Code == CodeType.Success)
                {
                    //打印
                    printService.ReprintRefundCardOrder(res?.Data);

                }

            }

        }

        /// <summary>
        /// 获取权限授权
        /// </summary>
        /// <param name="operate_type"></param>
        private UserPowerModel GetUserPowerAuthority(String operate_type)
        {
            // Stays null when the call fails or does not return success. The failure is also shown
            // through DataModel.Message and IsError, and RePrintMethod treats a null result as not
            // allowed.
            UserPowerModel userPowerModel = null;
            var resPower = dataService.GetUserPower(GlobalClass.User.Token, operate_type);
            if (resPower != null && resPower.Code == CodeType.Success)
            {
                userPowerModel = resPower?.Data;
            }
            else
            {
                DataModel.Message = resPower?.Message;
                DataModel.IsError = true;
            }
            return userPowerModel;
        }
        /// <summary>
        /// Only "up" and "down" are handled, and any other string does nothing. The bounds are
        /// checked here, so page moves stop at 1 and at TotalListPage without reaching
        /// DataListPage's clamping.
        /// </summary>
        public void PageMethod(string type)
        {
            if (type == "up")
            {
                if (DataModel.CurrentListPage > 1)
                {
                    DataModel.CurrentListPage--;
                    DataListPage(DataModel.CurrentListPage);
                }
            }
            else if (type == "down")
            {
                if (DataModel.CurrentListPage < DataModel.TotalListPage)
                {
                    DataModel.CurrentListPage++;
                    DataListPage(DataModel.CurrentListPage);
                }
            }
        }
        /// <summary>
        /// A page out of range only resets CurrentListPage and returns, leaving OrderInfo as it
        /// was. For a valid page a new ObservableCollection is assigned each time instead of the
        /// old one being changed.
        /// </summary>
        private void DataListPage(int page)
        {
            if (page < 1)
            {
                DataModel.CurrentListPage = 1;
                return;
            }
            else if (page > DataModel.TotalListPage)
            {
                DataModel.CurrentListPage = DataModel.TotalListPage;
                return;
            }
            // Page 3 with a PageListSize of 10 skips 20 items and takes up to 10, so the last page
            // can hold fewer.
            var list = AllOrderInfoList.Skip((page - 1) * DataModel.PageListSize).Take(DataModel.PageListSize);
            DataModel.OrderInfo = new ObservableCollection<QueryStoredetailsInfo>(list);
        }

        private void PagePayMethod(FunctionEventArgs<int> obj)
        {
            // obj.Info is the 1-based page number from the pager, so page 2 with a PagePaySize of
            // 6 skips 6 rows and takes up to 6. A null AllPayList gives null here, which
            // UpdatePayListData treats as nothing to show.
            var caLL = AllPayList?.Skip((obj.Info - 1) * DataModel.PagePaySize)?.Take(DataModel.PagePaySize)?.ToList();
            UpdatePayListData(caLL);
        }

        /// <summary>
        /// The panel is cleared first, so each call replaces the page shown. A null list leaves the
        /// panel empty.
        /// </summary>
        private void UpdatePayListData(List<List<QueryStorePayInfo>> payList)
        {
            //清空页面信息
            CurrentView.spPayList.Children.Clear();
            if (payList == null)
                return;
            foreach (var infoList in payList)
            {
                //申请一行
                Grid grid = new Grid();
                // Every row gets the same fixed height that LoadMethod divides by when it works
                // out how many rows fit.
                grid.Height = SinglePayRowHeight;

                //判定是否多列
                if (infoList.Count > 1)
                {
                    //大于一列，需要分布
                    for (int i = 0; i < infoList.Count; i++)
                    {
                        //设置列宽备份
                        var columnDefinition = new ColumnDefinition();
                        // weight must parse with double.Parse, which uses the current culture.
                        // Cells weighted 1 and 2 get one third and two thirds of the row width.
                        columnDefinition.Width = new GridLength(double.Parse(infoList[i].weight), GridUnitType.Star);

                        //添加到网格
                        grid.ColumnDefinitions.Add(columnDefinition);

                        //创建资源
                        var ele = CreateEle(infoList[i]);

                        // Cell types other than "line" and "text" give null, so that column is
                        // still defined but stays empty.
                        if (ele != null)
                        {
                            //讲控件设置列
                            Grid.SetColumn(ele, i);

                            //添加到布局
                            grid.Children.Add(ele);
                        }
                    }
                }
                else
                {
                    //创建资源
                    var ele = CreateEle(infoList[0]);

                    //如果该支付信息不为空
                    if (ele != null)
                    {
                        //讲资源加载到布局
                        grid.Children.Add(ele);
                    }
                }
                //将布局加载到页面
                CurrentView.spPayList.Children.Add(grid);
            }
        }

        /// <summary>
        /// The type string must match "line" or "text" exactly, since the comparison is
        /// case-sensitive.
        /// </summary>
        private FrameworkElement CreateEle(QueryStorePayInfo info)
        {
            if (info.type == "line") return CreateLine(info);
            else if (info.type == "text") return CreateTextBlock(info);
            return null;
        }

        /// <summary>
        /// With both key and value, the text reads key, two spaces, value, all in one brush. A key
        /// alone or a value alone uses a second brush, and with neither the TextBlock is returned
        /// empty. Any text_align other than "left" or "right" centres the text.
        /// </summary>
        private TextBlock CreateTextBlock(QueryStorePayInfo info)
        {
            TextBlock textBlock = new TextBlock();
            textBlock.FontSize = 24;
            textBlock.VerticalAlignment = VerticalAlignment.Center;

            //水平方向位置
            if (info.text_align == "left") textBlock.HorizontalAlignment = HorizontalAlignment.Left;
            else if (info.text_align == "right") textBlock.HorizontalAlignment = HorizontalAlignment.Right;
            else textBlock.HorizontalAlignment = HorizontalAlignment.Center;


            if (!string.IsNullOrEmpty(info.text_key) && !string.IsNullOrEmpty(info.text_value))
            {
                //创建
                var run1 = new Run(info.text_key);
                run1.Foreground = (Brush)Application.Current.Resources["FFFFFF80_31353C_FFFFF80_31353C_Brush"];
                //加载到文本块
                textBlock.Inlines.Add(run1);
                textBlock.Inlines.Add(new Run("  "));

                var run2 = new Run(info.text_value);
                run2.Foreground = (Brush)Application.Current.Resources["FFFFFF80_31353C_FFFFF80_31353C_Brush"];
                //加载到文本块
                textBlock.Inlines.Add(run2);
            }
            else if (!string.IsNullOrEmpty(info.text_key))
            {
                //创建
                var run1 = new Run(info.text_key);
                run1.Foreground = (Brush)Application.Current.Resources["FFFFFF60_64676D_FFFFF60_64676D_Brush"];
                //加载到文本块
                textBlock.Inlines.Add(run1);
            }
            else if (!string.IsNullOrEmpty(info.text_value))
            {
                //创建
                var run1 = new Run(info.text_value);
                run1.Foreground = (Brush)Application.Current.Resources["FFFFFF60_64676D_FFFFF60_64676D_Brush"];
                //加载到文本块
                textBlock.Inlines.Add(run1);
            }

            return textBlock;
        }

        private Line CreateLine(QueryStorePayInfo info)
        {
            // The brush resource is turned into text and parsed back into a Color. For a
            // SolidColorBrush, ToString gives its colour as a hex string that ColorConverter can
            // read.
            string color = Application.Current.Resources["FFFFFF15_D4D5DA_FFFFF15_D4D5DA_Brush"]?.ToString();
            //创建布局
            return new Line
            {
                Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color)),
                StrokeThickness = 1.5,
                X1 = 0,
                X2 = 700,
                VerticalAlignment = VerticalAlignment.Center
            };

        }

        public void CloseMethod()
        {
            RequestClose?.Invoke(null);
        }

        /// <summary>
        /// Runs from the constructor. A non-empty MoreDialog_Reprint key first replaces this page's
        /// reprint key. If the result is still "200", the shared QuickKeyManager entry is changed
        /// as well as QuickDic, so every other user of that singleton sees F5.
        /// </summary>
        private void UpdateDefinedQuickKey()
        {
            var dic = this.QuickDic;
            //功能读取时的id和页面配置文件的id一致
            if (!string.IsNullOrEmpty(dic[Core.Definition.QuickKeyDefined.MoreDialog_Reprint]))
            {
                //用全局的重打快捷键更新本页的
                dic[Core.Definition.QuickKeyDefined.OrderDebtRepaymentDetailsView_Reprint] = dic[Core.Definition.QuickKeyDefined.MoreDialog_Reprint];
            }

            if (dic[Core.Definition.QuickKeyDefined.OrderDebtRepaymentDetailsView_Reprint] == "200")
            {
                //原始数据为200，表示无效，强行设置为f5
                dic[Core.Definition.QuickKeyDefined.OrderDebtRepaymentDetailsView_Reprint] = "F5";

                Core.Definition.QuickKeyManager.Instance.KeyDic[Core.Definition.QuickKeyDefined.OrderDebtRepaymentDetailsView_Reprint].KeyName = "F5";
                Core.Definition.QuickKeyManager.Instance.KeyDic[Core.Definition.QuickKeyDefined.OrderDebtRepaymentDetailsView_Reprint].KeyValue = 94;
                Core.Definition.QuickKeyManager.Instance.KeyDic[Core.Definition.QuickKeyDefined.OrderDebtRepaymentDetailsView_Reprint].KeyCode = "";
            }

            // The dictionary is written back through the QuickDic setter rather than only changed
            // in place.
            this.QuickDic = dic;
        }

        public bool CanCloseDialog()
        {
            return true;
        }
        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // LoadMethod requests the details for the id stored here.
            DataModel.OrderId = parameters.GetValue<string>("orderid");
            DataModel.Title = Lang.label_debit_receipt;
        }
    }
}
