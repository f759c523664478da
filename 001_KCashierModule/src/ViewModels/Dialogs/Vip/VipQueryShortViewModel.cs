/*
 * Drives a dialog that looks up a VIP member by a typed or card-read code. The card reader's
 * callback fills in the input on the UI thread. When the reader reports no message, the callback
 * runs the same query as the OK button. A query with exactly one match closes the dialog with Yes
 * and passes back the response data as JSON under "value". Closing calls the card service's
 * CloseAfter and returns No.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs.Vip;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs.Vip
{
    public class VipQueryShortViewModel : BaseViewModel, IDialogAware
    {
        public event Action<IDialogResult> RequestClose;
        public VipQueryShortModel VipQueryShortModel { get; set; }

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OkCommand { get; set; }
        public DelegateCommand ReadCommand { get; set; }

        private ICardDeviceService cardService;
        private IDataService dataService;
        public string Title => "";

        public VipQueryShortViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            cardService = containerExtension.Resolve<ICardDeviceService>();
            dataService = containerExtension.Resolve<IDataService>();
            VipQueryShortModel=new VipQueryShortModel();
            CloseCommand = new DelegateCommand(close);
            OkCommand = new DelegateCommand(ok);
            ReadCommand = new DelegateCommand(read);
        }

        private void loadData()
        {
        }

        void close()
        {
            cardService.CloseAfter();
            RequestClose?.Invoke(new DialogResult(ButtonResult.No));
        }

        void ok()
        {
            // The card callback and the OK command both call this method, so a call made while
            // IsWait is set returns at once. IsWait is cleared again once the lookup returns.
            if (VipQueryShortModel.IsWait) return;
            VipQueryShortModel.IsWait = true;

            
             {
                QueryVipMModel queryModel = new QueryVipMModel();
                queryModel.token = GlobalClass.User.Token;
                queryModel.scene = "2";
                queryModel.code = VipQueryShortModel.TxtInput;

                Response<QueryVipMDataModel> result = null;
                // The lookup runs synchronously on the calling thread, which is the dispatcher
                // thread when it is reached through read.
                result = dataService.QueryVipM( queryModel);
                if (result != null && result.Code == CodeType.Success)
                {
                    if (result.Data.total_count > 1 )
                    {
                    }
                    else if (result.Data.total_count == 1)
                    {
                        // For a single match, the whole response data object is serialized, not
                        // just one member.
                        string json = JsonConvert.SerializeObject(result.Data);
                        RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"value={json}")));
                    }
                    else
                    {
                        // A total_count of zero shows the service's message as the error text.
                        VipQueryShortModel.TxtErr = result.Message;
                    }
                }
                else VipQueryShortModel.TxtErr = result?.Message;
            }
            VipQueryShortModel.IsWait = false;
        }

        void read()
        {
            try
            {
                cardService.Read((t) =>
                {
                    // Model updates and the follow-up query go through the dispatcher, whatever
                    // thread the reader uses for its callback.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (t != null && t.ContainsKey("result"))
                        {
                            VipQueryShortModel.TxtInput = t["result"];
                            VipQueryShortModel.TxtErr = t.ContainsKey("message") ? t["message"] : "";
                            // A read with an empty or missing message counts as successful, so the
                            // query starts without the user pressing OK.
                            if (string.IsNullOrWhiteSpace(VipQueryShortModel.TxtErr))
                            {
                                ok();
                            }
                        }
                    }));
                });
            }
            catch (Exception)
            {
            }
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
            // The caller's "value" parameter becomes the title. The read-card option follows
            // GlobalClass.HasCard.
            VipQueryShortModel.Title = parameters.GetValue<string>("value");
            VipQueryShortModel.IsShowReadCard = GlobalClass.HasCard;
            loadData();
        }
    }
}
