/*
 * Runs the cashier's pay-in dialog. The constructor opens a pay-in session with PayInStart and
 * loads the lines and totals with GetPayInList. The cashier edits one cell at a time: OK posts it
 * with EditPayable, then takes the totals and that line's value back from RefreshPayInList. PayIn
 * saves the pending edit and asks for confirmation. PayConfirm then submits on a background task
 * and reacts to each result code, either flagging lines or printing. Close ends the session
 * through PayInListExit, and a 500 ms timer keeps the displayed time current until confirmation
 * succeeds or the dialog closes.
 */
using J.Core.Commands;
using K.CashierModule.Views.Dialogs;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views;
using K.Core.Common;
using K.Core.ViewModels;
using K.Service;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class PayInViewModel : BaseViewModel, IDialogAware
    {
        #region 属性
        /// <summary>
        /// Every server call in this class goes through this service. All calls except EditPayable
        /// pass the logged-in user's token.
        /// </summary>
        public IDataService dataService;
        IDialogService dialogService;
        /// <summary>
        /// Made visible while PayConfirm waits on PayInListConfirm, and collapsed as soon as the
        /// response arrives, whatever its code.
        /// </summary>
        private System.Windows.Visibility showLoadingVis = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// Default sizes, which AutoSetUI lowers to 28 and 32 on screens of roughly 4:3 ratio.
        /// </summary>
        private string fontSize = "32";
        private string sumfontSize = "36";

        public PayInModel PayInModel { get; set; }

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand<Action> OKCommand { get; set; }
        public DelegateCommand<Action> PayInCommand { get; set; }
        public DelegateCommand PayInNewCommand { get; set; }
        public DelegateCommand<string> PrintCommand { get; set; }

        /// <summary>
        /// SucessShow and PayEditShow switch together: LoadData shows the edit view, and a
        /// successful confirm swaps it for the success view.
        /// </summary>
        private bool sucessShow;

        public bool SucessShow
        {
            get { return sucessShow; }
            set { sucessShow = value; OnPropertyChanged("SucessShow"); }
        }
        private bool payEditShow;

        public bool PayEditShow
        {
            get { return payEditShow; }
            set { payEditShow = value; OnPropertyChanged("PayEditShow"); }
        }      

        public System.Windows.Visibility ShowLoadingVis
        {
            get { return showLoadingVis; }
            set { showLoadingVis = value; OnPropertyChanged("ShowLoadingVis"); }
        }

        /// <summary>
        /// Reset to true whenever a confirm response flags specific lines as wrong.
        /// </summary>
        public bool FocuseFirst = true;

        /// <summary>
        /// Ticks every 500 ms. It is stopped after a successful confirm and both stopped and
        /// disposed in OnDialogClosed.
        /// </summary>
        private System.Timers.Timer timer;

        /// <summary>
        /// Invoked on the UI dispatcher at the end of every Print call, whether or not printing
        /// happened.
        /// </summary>
        public Action GetFocusedAction;

        /// <summary>
        /// Returned by CanCloseDialog; nothing in this class assigns it again, so the host may
        /// always close the dialog.
        /// </summary>
        private bool canCloseDialog = true;

        private string waterMark;

        public string WaterMark
        {
            get { return waterMark; }
            set { waterMark = value; OnPropertyChanged("WaterMark"); }
        }

        /// <summary>
        /// False after LoadData and set to true by the first OK call, whatever EditPayable returns.
        /// </summary>
        private bool isPayInEnabled;

        public bool IsPayInEnabled
        {
            get { return isPayInEnabled; }
            set { isPayInEnabled = value; OnPropertyChanged("IsPayInEnabled"); }
        }

        public string FontSize
        {
            get { return fontSize; }
            set { fontSize = value; OnPropertyChanged("FontSize"); }
        }

        public string SumFontSize
        {
            get { return sumfontSize; }
            set { sumfontSize = value; OnPropertyChanged("SumFontSize"); }
        }

        #endregion


        /// <summary>
        /// The order matters: AutoSetUI picks font sizes first, then LoadData creates PayInModel
        /// and calls the server synchronously. The timer starts last, so Tick never runs before
        /// PayInModel exists.
        /// </summary>
        public PayInViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            this.dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            CloseCommand = new DelegateCommand(Close);
            OKCommand = new DelegateCommand<Action>(OK);
            PayInCommand = new DelegateCommand<Action>(PayIn);
            PayInNewCommand = new DelegateCommand(PayInNew);
            PrintCommand = new DelegateCommand<string>(Print);
            AutoSetUI();
            LoadData();
            logger.Info("加载 PayInViewModel 完成");
            timer = new System.Timers.Timer(500);
            timer.Elapsed += Tick;
            timer.Enabled = true;
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread. Each tick overwrites the
        /// server time that LoadData stored with the local DateHelper time.
        /// </summary>
        private void Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            PayInModel.CurrentdateTime = Core.Tools.DateHelper.Instance().GetDt().ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Resets the view flags and replaces PayInModel. If PayInStart or GetPayInList fails, the
        /// model stays empty and no message is shown.
        /// </summary>
        private void LoadData()
        {
            IsPayInEnabled = false;
            PayEditShow = true;
            SucessShow = false;
            PayInModel = new PayInModel();
            // The success text uses 36 only on a small-resolution screen with English selected;
            // every other case gets 52.
            PayInModel.SuccessFontSize = this.IsSamllRes && GlobalClass.Lang == Langs.en ? 36 : 52;

            // The session must start successfully before the list is requested.
            if (dataService.PayInStart(GlobalClass.User.Token).Code == Model.Responses.CodeType.Success)
            {
                var result = dataService.GetPayInList(GlobalClass.User.Token);

                if (result.Code == Model.Responses.CodeType.Success && result.Data != null)
                {
                    // Clearing first keeps the list free of lines from an earlier load. Each
                    // detail maps line_id to Index, name to PayWay, amt to PayAmount and qty to
                    // CardNum.
                    PayInModel.Items.Clear();
                    PayInModel.CurrentdateTime = result.Data.time;
                    PayInModel.CurrentDate = result.Data.trade_date;
                    PayInModel.Poscode = result.Data.payable_people;
                    PayInModel.BranchIdAndPosId = result.Data.branch;
                    PayInModel.SumAmounts = result.Data.total_amt;
                    PayInModel.SumCards = result.Data.total_qty;
                    PayInModel.CurrencyCode = result.Data.currency_code;
                    foreach (var item in result.Data.details)
                    {
                        PayInModel.Items.Add(new PayItem()
                        {
                            Index = item.line_id,
                            PayWay = item.name,
                            PayAmount = item.amt,
                            CardNum = item.qty
                        });
                    }
                }

            }


        }

        /// <summary>
        /// Posts the single cell described by EditItem. Column 1 is the amount and column 2 is the
        /// quantity, as the refresh mapping below shows. The callback runs only when both the edit
        /// and the refresh succeed.
        /// </summary>
        private void OK(Action callback)
        {
            // A line with no error type always passes. A flagged line passes only when the new
            // value is "0" or empty. For example, a line with ErrorType "1" and value "50" keeps
            // its flags, while value "0" clears them.
            Func<string, bool> VerifyErrorType = delegate (string type)
            {
                if (string.IsNullOrEmpty(type))
                    return true;

                return PayInModel.EditItem.Value == "0" || PayInModel.EditItem.Value == string.Empty;
            };
            IsPayInEnabled = true;
            var result = dataService.EditPayable(PayInModel.EditItem.Index.ToString(), PayInModel.EditItem.Column.ToString(), PayInModel.EditItem.Value);

            if (result.Code == Model.Responses.CodeType.Success)
            {
                var item = PayInModel.Items.FirstOrDefault(x => x.Index == PayInModel.EditItem.Index.ToString());
                if (item != null && VerifyErrorType(item.ErrorType))
                {
                    // The error type is cleared only when it matches the edited column: "1" for
                    // amounts, "2" for quantities. The cell's own error flag is reset either way.
                    if (PayInModel.EditItem.Column == 1)
                    {
                        item.IsAmtError = false;
                        if (item.ErrorType == "1")
                        {
                            item.ErrorType = "";
                        }
                    }

                    if (PayInModel.EditItem.Column == 2)
                    {
                        item.IsNumError = false;
                        if (item.ErrorType == "2")
                        {
                            item.ErrorType = "";
                        }
                    }
                }

                // Totals come back from the server instead of being summed locally. The edited
                // line also takes the server's value, so the screen shows whatever figure the
                // server stored.
                var refreshResult = dataService.RefreshPayInList(GlobalClass.User.Token);
                if (refreshResult.Code == Model.Responses.CodeType.Success && refreshResult.Data != null)
                {

                    PayInModel.SumAmounts = refreshResult.Data.total_amt;
                    PayInModel.SumCards = refreshResult.Data.total_qty;
                    // Lines are matched by comparing the server's line_id string with the edit
                    // index turned into a string.
                    var data = refreshResult.Data.details.FirstOrDefault(x => x.line_id == PayInModel.EditItem.Index.ToString());
                    if (data != null)
                    {
                        if (PayInModel.EditItem.Column == 1)
                            item.PayAmount = data.amt;
                        else
                            item.CardNum = data.qty;
                    }

                    if (callback != null)
                        callback();
                }

            }
            else
            {
                // On failure the server message is shown without blocking, and the edited cell is
                // flagged by column so the row shows the error.
                dialogService.Show("InfoDialog", new DialogParameters($"icontype={ IconTypes.fail}&message={result.Message}"), null);

                var item = PayInModel.Items.FirstOrDefault(x => x.Index == PayInModel.EditItem.Index.ToString());
                if (item != null)
                {
                    if (PayInModel.EditItem.Column == 1)
                        item.IsAmtError = true;
                    if (PayInModel.EditItem.Column == 2)
                        item.IsNumError = true;
                }
            }
        }

        /// <summary>
        /// Saves the pending edit through OK and asks for confirmation only when that save
        /// succeeds. If the save fails, no dialog appears and the callback is not called. Yes
        /// starts PayConfirm with "0"; any other answer calls the callback at once.
        /// </summary>
        private void PayIn(Action callback)
        {
            OK(() =>
            {
                // The total sits in brackets between two localized fragments, so a total of 1200
                // appears as "[1200]" inside the sentence.
                var msg = Controls.Properties.Lang.tip_total_pay_in_1 + "[" + PayInModel.SumAmounts + "]" + Controls.Properties.Lang.tip_total_pay_in_2;
                dialogService.ShowDialog(nameof(PosSaveView),
                                         new DialogParameters(
                                              $"text={Controls.Properties.Lang.label_pay_in_reminder}&" +
                                              $"msg={msg}&" +
                                              $"balignment=stretch&" +
                                              $"alignment=center&" +
                                              $"savetext={Controls.Properties.Lang.bt_ok}&" +
                                              $"canceltext={Controls.Properties.Lang.bt_cancel}&" +
                                              $"fontsize={ 32}")
                                          ,
                                          dr =>
                                          {
                                              if (dr.Result == ButtonResult.Yes)
                                              {
                                                  PayConfirm("0",callback);
                                              }
                                              else
                                                  callback();
                                          });
            });
        }

        /// <summary>
        /// isAppend is "0" for a first submission and "1" when the cashier proceeds after the
        /// empty-amount response. The server call runs on a task, dialogs are marshalled with
        /// Dispatcher.Invoke, and the callback is raised on the UI thread after every branch.
        /// </summary>
        private void PayConfirm(string isAppend,Action callback=null)
        {
            ShowLoadingVis = Visibility.Visible;
            Task.Factory.StartNew(() =>
            {
                logger.Info("1");
                var result = dataService.PayInListConfirm(GlobalClass.User.Token, isAppend);
                ShowLoadingVis = Visibility.Collapsed;
                switch (result.Code)
                {
                    // On success the success view replaces the edit view, every line's error flags
                    // are cleared, the clock stops and the first print ("0") is requested.
                    case Model.Responses.CodeType.Success:
                        SucessShow = true;
                        PayEditShow = false;
                        Core.Tools.CommHelper.ForEach(PayInModel.Items, o => { o.ErrorType = ""; o.IsAmtError = false; o.IsNumError = false; });
                        timer.Stop();
                        //添加打印缴款Z帐
                        Print("0");
                        break;
                    // For this code the dialog's Yes button carries the bt_press_payment text.
                    // Choosing it resubmits with isAppend "1" and no callback.
                    case Model.Responses.CodeType.金额不能为空:
                        Application.Current.Dispatcher.Invoke(delegate
                        {
                            dialogService.ShowDialog(nameof(PosSaveView),
                                 new DialogParameters(
                                      $"text={Controls.Properties.Lang.label_pay_in_reminder}&" +
                                      $"msg={result.Message}&" +
                                      $"balignment=stretch&" +
                                      $"alignment=center&" +
                                      $"savetext={Controls.Properties.Lang.bt_press_payment}&" +
                                      $"canceltext={Controls.Properties.Lang.bt_cancel}&" +
                                      $"fontsize={ 32}")
                                  ,
                                  dr =>
                                  {
                                      if (dr.Result == ButtonResult.Yes)
                                      {
                                          PayConfirm("1");
                                      }
                                  });
                        });

                        break;
                    case Model.Responses.CodeType.缴款金额与账户所有种类金额不匹配:
                    case Model.Responses.CodeType.实缴超出票券交易金额:
                        FocuseFirst = true;
                        var lines = Core.Tools.CommHelper.Split(result.Data.line_id, ",");
                        for (int index = 0; index < lines.Length; index++)
                        {
                            var item = PayInModel.Items.FirstOrDefault(x => x.Index == lines[index]);
                            if (item != null)
                            {
                                if (result.Code == Model.Responses.CodeType.实缴超出票券交易金额)
                                {

                                    item.IsAmtError = true;
                                    item.ErrorType = "1";
                                }
                                if (result.Code == Model.Responses.CodeType.缴款金额与账户所有种类金额不匹配)
                                {
                                    item.IsNumError = true;
                                    item.ErrorType = "2";
                                }
                            }

                        }
                        // saveerror=1 with oktext shows a single-button message that returns
                        // nothing to this class.
                        Application.Current.Dispatcher.Invoke(delegate
                        {
                            dialogService.ShowDialog(nameof(PosSaveView),
                                new DialogParameters(
                                     $"text={Controls.Properties.Lang.label_pay_in_reminder}&" +
                                     $"msg={result.Message}&" +
                                     $"alignment=center&" +
                                     $"saveerror=1&" +
                                     $"oktext={Controls.Properties.Lang.bt_ok}&" +
                                     $"fontsize={ 32}")
                                 ,
                                 null);
                        });
                        break;
                    // Any other code just shows the server message in the same single-button form.
                    default:
                        Application.Current.Dispatcher.Invoke(delegate
                        {
                            dialogService.ShowDialog(nameof(PosSaveView),
                                new DialogParameters(
                                     $"text={Controls.Properties.Lang.label_pay_in_reminder}&" +
                                     $"msg={result.Message}&" +
                                     $"alignment=center&" +
                                     $"saveerror=1&" +
                                     $"oktext={Controls.Properties.Lang.bt_ok}&" +
                                     $"fontsize={ 32}")
                                 ,
                                 null);
                        });
                        break;
                }
                // Runs last, after the result has been handled, so the caller's follow-up sees the
                // updated lines and views.
                Application.Current.Dispatcher.Invoke(delegate
                {

                    if (callback != null)
                        callback();
                });


            });
        }

        /// <summary>
        /// Asks the server to end the session. On success the dialog closes with Cancel. On failure
        /// the server message is shown, and answering Yes still closes the dialog.
        /// </summary>
        private void Close()
        {
            var res = dataService.PayInListExit(GlobalClass.User.Token);
            if (res.Code == Model.Responses.CodeType.Success)
            {
                if (RequestClose != null)
                    RequestClose.Invoke(new DialogResult(ButtonResult.Cancel));
            }
            else
            {
                dialogService.ShowDialog(nameof(PosSaveView),
                                 new DialogParameters(
               $"text={Controls.Properties.Lang.label_pay_in_reminder}&" +
               $"msg={res.Message}&" +
               $"balignment=stretch&" +
               $"alignment=center&" +
               $"savetext={Controls.Properties.Lang.bt_ok}&" +
               $"canceltext={Controls.Properties.Lang.bt_cancel}&" +
               $"fontsize={ 32}")
               ,
               dr =>
               {
                   if (dr.Result == ButtonResult.Yes)
                   {
                       if (RequestClose != null)
                           RequestClose.Invoke(new DialogResult(ButtonResult.Cancel));
                   }
               });
            }

        }
        /// <summary>
        /// Closes this dialog and then opens PayInView again as a fresh dialog. When that one
        /// closes, the main window is brought back to the front.
        /// </summary>
        public void PayInNew()
        {
            if (RequestClose != null)
                RequestClose.Invoke(new DialogResult(ButtonResult.Cancel));

            dialogService.ShowDialog(nameof(PayInView),
                                     new DialogParameters(),
                                     drs =>
                                   {
                                       Application.Current.MainWindow.Activate();
                                   });
        }

        /// <summary>
        /// 打印缴款Z帐
        /// </summary>
        /// <param name="is_reprint">0-首次打印; 1-补打</param>
        private void Print(string is_reprint)
        {
            var print = containerExtension.Resolve<Print>();
            var res = dataService.PayInListPrint(GlobalClass.User.Token, is_reprint);
            if (res.Code == Model.Responses.CodeType.Success)
            {
                print.PrintRetail(res.Data);
            }
            Application.Current.Dispatcher.Invoke(new Action(() =>
            { if (GetFocusedAction != null) GetFocusedAction(); }));
        }

        /// <summary>
        /// Only a width-to-height ratio strictly between 1.33 and 1.35 shrinks the fonts. For
        /// example, 1024×768 gives 1.333 and gets 28/32, while 1920×1080 gives 1.78 and keeps
        /// 32/36.
        /// </summary>
        private void AutoSetUI()
        {
            double width = System.Windows.SystemParameters.PrimaryScreenWidth;
            double height = System.Windows.SystemParameters.PrimaryScreenHeight;

            var r = width / height;
            if (r > 1.33 && r < 1.35)
            {
                FontSize = "28";
                SumFontSize = "32";
            }

        }

        #region Implementation of IDialogAware

        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// The dialog title comes from the localized resources.
        /// </summary>
        public string Title => Controls.Properties.Lang.label_pay_in;



        public bool CanCloseDialog()
        {
            return canCloseDialog;
        }

        /// <summary>
        /// Stops and disposes the clock, then raises RequestClose again with Cancel for any
        /// listeners still attached.
        /// </summary>
        public void OnDialogClosed()
        {
            timer.Stop();
            timer.Dispose();
            if (RequestClose != null)
                RequestClose.Invoke(new DialogResult(ButtonResult.Cancel));
        }

        /// <summary>
        /// No parameters are read here; all loading happens in the constructor.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {

        }
        #endregion
    }
}
