/*
 * Drives a paged dialog of member gift coupons in which the highlighted row (Check) is separate
 * from a coupon's selection for payment (IsChecked). OnDialogOpened deserializes the coupon list
 * and passes it to LoadData, which fills VipGiftList and shows page one through PageUpdatedMethod.
 * UpDownAction moves the highlight in the direction held in hotOperate, and when the move crosses
 * a page edge it turns the view's pagination control instead. Select toggles the highlighted
 * coupon on a background task, sends the change to IDataService, and rebuilds the list and total
 * from the reply on the UI thread. pay returns the resulting total as JSON in the dialog result.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs.Vip;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs.Vip;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Tools;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Mapster;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs.Vip
{
    public class VipGiftVerificationViewModel : GiftPayViewModel
    {

        private IDataService _dataService;
        /// <summary>
        /// Set by LoadView. UpDownAction uses it to reach the pagination control, so it must be
        /// assigned before the highlight crosses a page edge.
        /// </summary>
        private VipGiftVerificationView VipGiftVerificationView;
        /// <summary>
        /// Taken from the dialog's operate parameter and passed unchanged into PayModel.operate by
        /// pay.
        /// </summary>
        private string operate; //支付操作标识1、2


        private IDialogService _dialogService;
        public VipGiftVerificationModel VipGiftVerificationModel { get; set; }
        public DelegateCommand SelectCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand<FunctionEventArgs<int>> PageUpdatedCmd
        {
            // The Lazy is created inside the getter, so each read builds a fresh command around
            // PageUpdatedMethod.
            get { return new Lazy<DelegateCommand<FunctionEventArgs<int>>>(() => new DelegateCommand<FunctionEventArgs<int>>(PageUpdatedMethod)).Value; }
        }
        /// <summary>
        /// Direction of the next highlight move, "up" or "down". UpDownAction resets it to an empty
        /// string after each call. PageUpdatedMethod reads it to decide whether a new page starts
        /// with its last row or its first row highlighted.
        /// </summary>
        public string hotOperate;
        /// <summary>
        /// Resolves the data and dialog services and points the inherited PayCommand at this
        /// class's pay override.
        /// </summary>
        public VipGiftVerificationViewModel( IContainerExtension containerExtension) : base(containerExtension)
        {
            _dataService = containerExtension.Resolve<IDataService>();
            _dialogService = containerExtension.Resolve<IDialogService>();
            SelectCommand= new DelegateCommand(Select);
            CloseCommand = new DelegateCommand(Close);
            PayCommand = new DelegateCommand<bool?>(pay);
            VipGiftVerificationModel = new VipGiftVerificationModel();
        }

        public void LoadView(object obj)
        {
            // An object that is not a VipGiftVerificationView is ignored, so any view already
            // stored is kept.
            var win = obj as VipGiftVerificationView;
            if (win!=null)
                VipGiftVerificationView = win;
        }
        
        public void UpDownAction()
        {
            if (VipGiftVerificationModel.VipGiftList.Count>0)
            {
                // Index is a 1-based position held as a string. If the highlighted coupon's Index
                // does not parse, the highlight stays where it is.
                var ck = VipGiftVerificationModel.VipGiftList.FirstOrDefault(x => x.Check);
                int index;
                if (ck!=null && int.TryParse(ck.Index, out index))
                {
                    // The downward move stops at the last row because index must stay below Count.
                    if (hotOperate == "down" && index < VipGiftVerificationModel.VipGiftList.Count)
                    {
                        // This is the page of the current row. For example, with PageSize 5 and
                        // index 5 the page is 4/5+1 = 1. Moving down gives result 6, whose page is
                        // 5/5+1 = 2. That is greater than 1, so the next-page handler runs instead
                        // of a direct move.
                        int cur = ((index - 1) / VipGiftVerificationModel.PageSize) + 1;

                        var result = index + 1;

                        if ((result - 1) / VipGiftVerificationModel.PageSize + 1 > cur)
                        {
                            VipGiftVerificationView.comPagination.ButtonNext_OnClick(null, null);
                        }
                        else
                        {
                            VipGiftVerificationModel.VipGiftList.ForEach(x=>x.Check=false);
                            // Indexing by result - 1 relies on each row's Index matching its
                            // 1-based position in the list.
                            VipGiftVerificationModel.VipGiftList[result - 1].Check = true;
                        }
                    }
                    if (hotOperate == "up" && index > 1)
                    {
                        int cur = ((index - 1) / VipGiftVerificationModel.PageSize) + 1;

                        var result = index - 1;

                        // With PageSize 5, index 6 is on page 2 and result 5 is on page 1, so the
                        // previous-page handler runs rather than a direct move.
                        if ((result - 1) / VipGiftVerificationModel.PageSize + 1 < cur)
                        {
                            VipGiftVerificationView.comPagination.ButtonPrev_OnClick(null,null);
                        }
                        else
                        {
                            VipGiftVerificationModel.VipGiftList.ForEach(x => x.Check = false);
                            VipGiftVerificationModel.VipGiftList[result - 1].Check = true;
                        }
                    }
                }
            }

            // The reset comes only after the pagination handlers return, so a page change they
            // trigger can still read the direction.
            hotOperate = "";
        }

        private void Select()
        {
            // The continuation hides the loading indicator again, and it runs even if the task
            // faults.
            VipGiftVerificationModel.ShowLoadingVis = Visibility.Visible;
            Task.Factory.StartNew(() =>
            {

                var check = VipGiftVerificationModel.VipGiftList.FirstOrDefault(x => x.Check);

                // Only the highlighted row is acted on. If no row is highlighted, the task does
                // nothing except hide the loader.
                if (check != null)
                    check.IsChecked = !check.IsChecked; // 选择当前优惠券

                if (check != null)
                {
                    // The toggle happens before the request, so cc carries the new state: "1"
                    // selects the coupon and "0" releases it.
                    string cc = check.IsChecked ? "1" : "0";

                    // This blocking call runs on the worker thread. Its reply carries the full
                    // coupon list and the new total.
                    Response<GiftCouponListModel> result = _dataService.GiftCouponSelect(GlobalClass.User.Token, check.CouponNo,cc);
                    VipGiftVerificationModel.ShowLoadingVis = Visibility.Collapsed;
                    if (result.Code == CodeType.Success)
                    {
                        if (result.Data.coupon_list!=null)
                        {
                            // The list must be rebuilt on the UI thread. The page slice is then
                            // recomputed from PageIndex, so the same page stays in view.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                VipGiftVerificationModel.VipGiftList.Clear();
                                foreach (var coup in result.Data.coupon_list)
                                {
                                    VipGiftVerificationModel.VipGiftList.Add(new VipGift()
                                    {
                                        Index = coup.line_id,
                                        GiftType = coup.type_name,
                                        Amt = coup.amt,
                                        Discount = coup.amount,
                                        CouponNo = coup.code,
                                        IsChecked = coup.is_select == "1",
                                        Validity = coup.usable_end_time
                                    });
                                }

                                VipGiftVerificationModel.CurVipGiftList =
                                    new System.Collections.ObjectModel.ObservableCollection<VipGift>(VipGiftVerificationModel.VipGiftList
                                            ?.Skip((VipGiftVerificationModel.PageIndex - 1) * VipGiftVerificationModel.PageSize).Take
                                            (VipGiftVerificationModel.PageSize));
                            }));
                        }

                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            VipGiftVerificationModel.CouponAmt = result.Data.coupon_amt;
                            // check still points to the object from before the rebuild, so its row
                            // is looked up again by Index to restore the highlight.
                            var ckr = VipGiftVerificationModel.VipGiftList.FirstOrDefault(x => x.Index==check.Index) ;
                             ckr.Check = true;
                            // After a coupon is selected, the highlight moves on to the next row.
                            // Deselecting a coupon leaves the highlight in place.
                            if (ckr.IsChecked)
                            {
                                   hotOperate = "down";
                                    UpDownAction();
                            }
                            // The pay button is shown only while at least one coupon is selected.
                            VipGiftVerificationModel.IsShowBtn = VipGiftVerificationModel.VipGiftList.Any(x => x.IsChecked);
                        }));
                    }
                    else
                    {
                        // On failure the local toggle is undone. The list is not rebuilt, so it
                        // keeps its previous rows and total.
                        check.IsChecked = false;

                        string msg = result.Message;

                        // The next coupon is looked up by Index+1; only if it exists does the
                        // message offer the jump, and closing that dialog moves the cursor down
                        // via ErrorTips_ConfirmCall.
                        if (VipGiftVerificationModel.VipGiftList.FirstOrDefault(x=>x.Index==(int.Parse(check.Index)+1).ToString())!=null)
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                msg = result.Message + "\r\n系统将为您跳转到下张券进行选择！";
                                _dialogService.ShowDialog(nameof(PosSaveView), new DialogParameters("text=提示" + "&closeIcon=0" + "&msg=" + msg + "&alignment=center&saveerror=1&isshowcancelbtn=1&msgAlignment=center"),
                                    new System.Action<IDialogResult>(ErrorTips_ConfirmCall));
                            }));
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                // When there is no next coupon, closing the message does nothing
                                // further.
                                _dialogService.ShowDialog(nameof(PosSaveView), new DialogParameters("text=提示" + "&closeIcon=0" + "&msg=" + msg + "&alignment=center&saveerror=1&isshowcancelbtn=1&msgAlignment=center"),
                                    (drm) => { });
                            }));
                        }
                    }
                }
            }).ContinueWith((t) =>
            {
                // Runs after the task whether it succeeded or faulted.
                VipGiftVerificationModel.ShowLoadingVis = Visibility.Collapsed;
            });
        }

        public void LoadData(GiftCouponListModel listdata)
        {
            VipGiftVerificationModel.VipGiftList.Clear();

            foreach (GiftCoupon coup in listdata.coupon_list)
            {
                // line_id becomes the 1-based Index that the paging and highlight arithmetic
                // relies on. An is_select value of "1" marks a coupon that is already selected.
                VipGiftVerificationModel.VipGiftList.Add(new VipGift()
                {
                    Index = coup.line_id,
                    GiftType = coup.type_name,
                    Amt = coup.amt,
                    Discount = coup.amount,
                    CouponNo = coup.code,
                    IsChecked = coup.is_select == "1", 
                    Validity =coup.usable_end_time
                });
            }
            VipGiftVerificationModel.CouponAmt = listdata.coupon_amt;


            if (VipGiftVerificationModel.VipGiftList.Count > 0)
            {
                //选中首个优惠券
                VipGiftVerificationModel.VipGiftList.FirstOrDefault().Check = true;

                VipGiftVerificationModel.ShowTip = true;
                VipGiftVerificationModel.PageIndex = 1;
                // This is ceiling division. For example, 12 rows with PageSize 5 give 11/5+1 = 3
                // pages, and 10 rows give 9/5+1 = 2 pages.
                VipGiftVerificationModel.PageCount = (VipGiftVerificationModel.VipGiftList.Count - 1) / VipGiftVerificationModel.PageSize + 1;
                // Renders page 1. PageUpdatedMethod then highlights that page's first row, unless
                // hotOperate is "up".
                PageUpdatedMethod(new FunctionEventArgs<int>(1));
            }
            // The empty-list message shows exactly when the paging setup above was skipped.
            VipGiftVerificationModel.IsShowMsg = VipGiftVerificationModel.VipGiftList.Count <= 0;

        }

        public override void pay(bool? isScan)
        {
            // amount is the CouponAmt reported by the service, not a sum of the rows. The JSON is
            // returned as the result parameter of a Yes result.
            string resjson = Newtonsoft.Json.JsonConvert.SerializeObject(new PayModel()
            {
                token = GlobalClass.User.Token,
                operate = operate,
                amount = VipGiftVerificationModel.CouponAmt,
                scene = Scene, //交易场景 1000：零售 2000：储值 3000：礼券 4000：外卖 支付时判断
                is_batch_coupon_pay ="1"
            });
            Close(new DialogResult(ButtonResult.Yes, new DialogParameters($"result={resjson}")));
        }

        private void Close()
        {
            // Passes a null result to the inherited Close.
            Close(null);
        }


        private void PageUpdatedMethod(FunctionEventArgs<int> obj)
        {
            // Page numbers start at 1. For example, page 3 with PageSize 5 skips 10 rows and takes
            // up to 5.
            VipGiftVerificationModel.CurVipGiftList =
                new System.Collections.ObjectModel.ObservableCollection<VipGift>(VipGiftVerificationModel.VipGiftList
                    ?.Skip((obj.Info - 1) * VipGiftVerificationModel.PageSize).Take
                    (VipGiftVerificationModel.PageSize));
            // The highlight is cleared on every row, including rows off the page, so only the row
            // chosen below stays highlighted.
            VipGiftVerificationModel.VipGiftList.ForEach(x=>x.Check=false);

            if (hotOperate == "up")
            {
                VipGiftVerificationModel.CurVipGiftList.LastOrDefault().Check = true;
            }
            else
            {
                VipGiftVerificationModel.CurVipGiftList.FirstOrDefault().Check = true;
            }

        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            // The coupon list is loaded first. operate and Scene are read only later by pay, so
            // setting them after LoadData still reaches the payment.
            string json = parameters.GetValue<string>("jsondata");
            var temp = Newtonsoft.Json.JsonConvert.DeserializeObject<GiftCouponListModel>(json);
            LoadData(temp);
            operate = parameters.GetValue<string>("operate");//操作标识
            Scene = parameters.GetValue<string>("scene");
        }

        private void ErrorTips_ConfirmCall(IDialogResult dr)
        {
            // Called when the failure message closes, whatever its result, and moves the highlight
            // down to the next coupon.
            hotOperate = "down";
            UpDownAction();
        }
    }
}
