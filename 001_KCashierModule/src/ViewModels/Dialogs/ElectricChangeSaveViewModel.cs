/*
 * Runs the electronic change-saving dialog. When opened, it reads a JSON payload and a scene value
 * from the dialog parameters. It fills ModelData with the member number, balances, change amounts
 * and the preselected index. The OK command sends an order-pay request with operate "600" and the
 * chosen index; the close command sends one with operate "700". Both run the request on a
 * background task guarded by ModelData.IsWait, then return to the UI thread to update the model
 * and close. A success hands the serialized response back as the "result" parameter, and a failure
 * shows a tips dialog.
 */
using K.CashierModule.Models.Dialogs;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Events;
using K.Core.Extensions;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using J.Core.Commands;
using J.Core.Ioc;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using J.Wpf.Services.Dialogs;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class ElectricChangeSaveViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// Both services come from the container in the constructor: dataService sends the pay
        /// requests and dialogService shows the tips dialogs.
        /// </summary>
        public IDataService dataService;
        public IDialogService dialogService;
        public ElectricChangeSaveModel ModelData { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }
        /// <summary>
        ///收银场景值
        /// </summary>
        private string _scene;
        #region 构造函数 
        /// <summary>
        /// ModelData is created empty here and filled only in OnDialogOpened, so until then its
        /// fields hold their defaults.
        /// </summary>
        public ElectricChangeSaveViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
             dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            ModelData =new ElectricChangeSaveModel();
            CloseCommand = new DelegateCommand(Close);
            OKCommand = new DelegateCommand(Ok);
            LoadData();
        } 
        #endregion
        #region 成员变量 

        #endregion 

        #region 页面属性 
        public string Title => "电子存零";
        /// <summary>
        /// Raised to close the dialog: with Yes and a "result" parameter after a successful
        /// request, or with No after a failed close request.
        /// </summary>
        public event Action<IDialogResult> RequestClose;
        #endregion 
        #region 成员方法 

        private void LoadData()
        {

        }

       
        /// <summary>
        /// 关闭
        /// </summary>
        private void Close()
        {
            // Returns at once while a request is in flight, so repeated clicks don't send a second
            // pay request.
            if (ModelData.IsWait)
            {
                return;
            }
            // Unlike Ok, this request carries no index code; only the token, operate "700" and the
            // scene are sent.
            PayModel model = new PayModel
            {
                token = GlobalClass.User.Token,
                operate = "700",
                //用于区分人脸支付是PayPrompFace还是PayPromptView
                scene = _scene,
            };
            // Set before the background task starts and cleared on the UI thread once the response
            // arrives, whatever its outcome.
            ModelData.IsWait = true;
            TaskExHelper.Run(() =>
            {
                Response<PayDataModel> result = dataService.OrderPay(model);
                // The background task only makes the service call; model changes and dialog calls
                // are marshalled back through the dispatcher.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ModelData.IsWait = false;
                    if (result?.Code == CodeType.Success)
                    {
                        string ss = JsonConvert.SerializeObject(result);
                        // DialogParameters is built from an '&'-separated string, so every '&'
                        // inside the JSON becomes "~#" to keep the whole response in one "result"
                        // value; a reader must turn "~#" back into '&' to get the original JSON.
                        ss = ss.Replace("&", "~#");
                        RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"result={ss}")));
                    }
                    else
                    {
                        // A null result also lands here, with an empty message; whichever button
                        // closes the tips dialog, this dialog then closes with No.
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title=&message={result?.Message}&text={Lang.bt_understand}"), (dr) =>
                        {
                            RequestClose?.Invoke(new DialogResult(ButtonResult.No));
                        });
                    }
                }));
            });
        }

        /// <summary>
        /// 结账
        /// </summary>
        private void Ok()
        {
            if (ModelData.IsWait)
            {
                return;
            }
            PayModel model = new PayModel
            {
                token = GlobalClass.User.Token,
                operate = "600",
                code = ModelData.CurrentIndex?.Trim(),
                //用于区分人脸支付是PayPrompFace还是PayPromptView
                scene = _scene,
            };
            ModelData.IsWait = true;
            Task.Factory.StartNew(() => {
                Response<PayDataModel> result = dataService.OrderPay(model);
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    ModelData.IsWait = false;
                    if (result?.Code == CodeType.Success)
                    {
                        // Only a successful checkout publishes the returned pay data on
                        // RefreshDoubleScreenEvent, before the dialog closes.
                        eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(result.Data);
                        string ss = JsonConvert.SerializeObject(result);
                        ss = ss.Replace("&", "~#");
                        RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"result={ss}")));
                    }
                    else if(result != null && result.Code == CodeType.PayUploadFail)
                    {
                        // An upload failure only shows a failure tip; the dialog stays open with
                        // IsWait cleared, so OK can be pressed again.
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_order_saving_fail}&message={result?.Message}&text={Lang.bt_understand}&EnterKeyText=Esc"));

                    }
                    else
                    {
                        // For other failures, including a null result, the title falls back to the
                        // generic failure text when the response has none.
                        var title = string.IsNullOrEmpty(result?.Data?.title) ? Lang.tip_operate_fail : result?.Data?.title;
                        // Only the text before the first "{***}" marker is shown, so "Balance
                        // low{***}code 12" shows "Balance low"; with no data message the text is
                        // empty.
                        var message = !string.IsNullOrEmpty(result?.Data?.Message) ? result.Data?.Message.Split(new string[] { "{***}" }, System.StringSplitOptions.None)[0] : "";
                        // Yes from the tips dialog calls Close, which sends the operate "700"
                        // request. Any other result calls Ok again with the same index, so retries
                        // can repeat until one succeeds or Yes is chosen.
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={title}&message={message}&text={Lang.bt_resubmit}#{Lang.bt_cash_change}"), (dr)=> {
                            if (dr.Result == ButtonResult.Yes)
                            {
                                Close();
                            }
                            else
                            {
                                Ok();

                            }
                        }) ;

                    }
                }));
            });
        }
        public  bool CanCloseDialog()
        {
            return true;
        }

        public  void OnDialogClosed()
        {
            
        }

        /// <summary>
        /// A missing scene is only logged and is still sent as-is in later requests; a missing or
        /// empty "data" value leaves ModelData unfilled.
        /// </summary>
        public  void OnDialogOpened(IDialogParameters parameters)
        {
            string json = parameters.GetValue<string>("data");
            _scene = parameters.GetValue<string>("scene");
            if (_scene.IsNullOrEmpty())
            {
                logger.Info("场景值为空");
            }
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            PayDataModel jsondata = JsonConvert.DeserializeObject<PayDataModel>(json);
            if (jsondata == null)
            {
                return;
            }
            ModelData.Tel = jsondata?.vip_no;
            ModelData.ChangeBalance = jsondata?.pre_balance;
            ModelData.CurrentIndex = jsondata?.index;
            ModelData.ChangeAmount = jsondata?.change_amount;
            // Balance_list is copied as given, and each amount_list entry becomes a ChangeModel
            // whose Index is its position in the list.
            ModelData.Balance_list=new ObservableCollection<string>(jsondata?.balance_list);
            ModelData.Amount_list = new ObservableCollection<ChangeModel>();
            // If amount_list is null, the lifted comparison with a null Count is false, so no rows
            // are added.
            for (int i = 0; i < jsondata?.amount_list?.Count; i++)
            {
                // Only the entry whose position equals the parsed index is checked. With index "1"
                // and amounts [5, 10, 20], rows "0", "1" and "2" are created and only row "1" has
                // Check set; an empty index leaves every row unchecked.
                if(!string.IsNullOrEmpty(ModelData.CurrentIndex)&&i== Convert.ToInt32(ModelData.CurrentIndex))
                    ModelData.Amount_list.Add(new ChangeModel { Index =i.ToString(),Money=jsondata?.amount_list[i],Check=true});
                else
                    ModelData.Amount_list.Add(new ChangeModel { Index = i.ToString(), Money = jsondata?.amount_list[i], Check =false });

            }
            // After-balance is picked from balance_list by the same index, so index must be a
            // valid integer within balance_list; with an empty index it is left unset.
            if (!string.IsNullOrEmpty(ModelData.CurrentIndex))
                ModelData.AfterBalance= ModelData.Balance_list[Convert.ToInt32(ModelData.CurrentIndex)].ToString();
        }


      
        #endregion

    }
}
