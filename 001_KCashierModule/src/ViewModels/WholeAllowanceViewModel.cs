/*
 * Lets the cashier read and set a whole-order allowance through IDataService.WholeAllowance. Each
 * navigation to the view stores the optional scene parameter and then loads the current amounts
 * into WholeAllowanceModel. Save sends the entered amount with the same token and scene. A
 * NeedAuth reply opens AuthorizeDialog and repeats Save when that returns Yes; any other failure
 * shows the server message in ErrMsg. The host dialog is closed by publishing CloseViewEvent, not
 * through a dialog result.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using WholeAllowanceModel = K.CashierModule.Models.WholeAllowanceModel;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// 整单折让（BaseDialog 中导航显示）：operate "100" 读取，"200" 提交折让金额；
    /// 成功后以 "TipsDialog#true" 关闭宿主弹窗（Yes），取消以 "TipsDialog" 关闭（No）
    /// </summary>
    public class WholeAllowanceViewModel : BaseViewModel, INavigationAware
    {
        private readonly IDataService dataService;
        private readonly IDialogService dialogService;

        public WholeAllowanceModel WholeAllowanceModel { get; set; }

        public string Title => Controls.Properties.Lang.label_tips;

        public DelegateCommand SaveCommand { get; set; }

        public DelegateCommand CloseCommand { get; set; }

        public WholeAllowanceViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            WholeAllowanceModel = new WholeAllowanceModel();
            SaveCommand = new DelegateCommand(Save);
            CloseCommand = new DelegateCommand(() => eventAggregator.GetEvent<CloseViewEvent>().Publish("TipsDialog"));
        }

        /// <summary>
        /// 读取待抵金额和已折让金额
        /// </summary>
        private void LoadData()
        {
            var request = new K.Model.Requests.WholeAllowanceModel();
            request.token = GlobalClass.User.Token;
            request.operate = "100";
            // scene is whatever OnNavigatedTo stored, so it has to be set before LoadData runs.
            request.scene = WholeAllowanceModel.scene;
            var result = dataService.WholeAllowance(request);
            if (result.Code == CodeType.Success)
            {
                // A missing Data or allowance_info leaves all three amounts null. On a failed load
                // the previous values stay as they were.
                WholeAllowanceModel.WaitAmt = result.Data?.allowance_info?.sum_amt;
                WholeAllowanceModel.DibsAmt = result.Data?.allowance_info?.sum_paid_amt;
                // The existing allowance becomes the editable Input, so Save resubmits it
                // unchanged unless the cashier edits it.
                WholeAllowanceModel.Input = result.Data?.allowance_info?.sum_allowance_amt;
            }
        }

        /// <summary>
        /// 提交整单折让
        /// </summary>
        private void Save()
        {
            // An empty Input stops before any request is made; whitespace-only input still goes to
            // the server.
            if (string.IsNullOrEmpty(WholeAllowanceModel.Input))
            {
                WholeAllowanceModel.ErrMsg = Controls.Properties.Lang.tip_entire_single_discount_value_cannot_be_empty;
                return;
            }
            var request = new K.Model.Requests.WholeAllowanceModel();
            request.token = GlobalClass.User.Token;
            request.operate = "200";
            request.allowance = WholeAllowanceModel.Input;
            request.scene = WholeAllowanceModel.scene;
            var result = dataService.WholeAllowance(request);
            if (result.Code == CodeType.Success)
            {
                eventAggregator.GetEvent<CloseViewEvent>().Publish("TipsDialog#true");
            }
            else if (result?.Code == CodeType.NeedAuth)
            {
                // 须授权（同 V2 的整单折让）：授权通过后重新提交
                dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={result.Data?.auth_type}&value={request.allowance}&name={result.Data?.auth_name}"), drs =>
                {
                    // The retry rereads Input and can hit NeedAuth again, which opens another
                    // authorisation. Any result other than Yes leaves the view open.
                    if (drs.Result == ButtonResult.Yes) Save();
                });
            }
            else
            {
                WholeAllowanceModel.ErrMsg = result?.Message;
            }
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true lets the region reuse this instance, so fields such as ErrMsg and
            // scene carry over between navigations.
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Without a scene parameter, the scene stored earlier is kept.
            if (navigationContext.Parameters.TryGetValue("scene", out string scene))
            {
                WholeAllowanceModel.scene = scene;
            }
            LoadData();
        }
    }
}
