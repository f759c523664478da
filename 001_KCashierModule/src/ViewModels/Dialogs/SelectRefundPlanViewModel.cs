/*
 * Shows two refund plans and reports the chosen one as is_custom: "1" for the custom refund, "0"
 * otherwise. The plan list is built in the constructor with the first plan preselected. When the
 * dialog was opened with is_returnlist set, choosing a plan opens RefundPayView and passes that
 * dialog's result on as its own. Otherwise it closes with OK and the is_custom parameter. Close
 * sends a null result, so callers have to handle null.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views.Dialogs;
using K.Core.ViewModels;
using K.Service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lang = K.Controls.Properties.Lang;

namespace K.CashierModule.ViewModels.Dialogs
{
    /// <summary>
    /// 选择退款方案
    /// </summary>
    public class SelectRefundPlanViewModel : BaseViewModel, IDialogAware
    {
        private readonly IDataService dataService;
        private readonly IDialogService dialogService;
        public SelectRefundPlanViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            DataModel = new SelectRefundPlanModel();
            LoadData();
        }
        /// <summary>
        /// 页面模型
        /// </summary>
        public SelectRefundPlanModel DataModel { get; set; }

        /// <summary>
        /// 选择退款方案 命令
        /// </summary>
        public DelegateCommand SelectReturnPlanCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(SelectReturnPlan); }).Value; }
        }

        /// <summary>
        /// 关闭 命令
        /// </summary>
        public DelegateCommand CloseCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(Close); }).Value; }
        }

        public void LoadData()
        {
            //方案列表
            var planList = new List<ReturnPlanData>();
            // Preselected, so confirming without touching the list yields "0". The image strings
            // come from application resources by key.
            planList.Add(new ReturnPlanData() { IsSelect = true, Index = 0, Name = Lang.label_backtrack, Image = System.Windows.Application.Current.Resources["Refund"].ToString() });
            planList.Add(new ReturnPlanData() { Index = 1, Name = Lang.label_custom_refund, Image = System.Windows.Application.Current.Resources["Custom"].ToString() });
            DataModel.PlanList = new ObservableCollection<ReturnPlanData>(planList);
        }

        //选择退款方案
        private void SelectReturnPlan()
        {
            // The first selected plan wins; if none is selected, the command does nothing and the
            // dialog stays open.
            var selectPlan = DataModel.PlanList.FirstOrDefault(x => x.IsSelect);
            if (selectPlan != null)
            {
                // Example: Index 1 maps to "1"; Index 0, or any other index, maps to "0".
                var Refundtype = selectPlan.Index == 1 ? "1" : "0";
                if (is_returnlist)
                {
                    //加载退款
                    dialogService.ShowDialog(nameof(RefundPayView), new DialogParameters($"is_custom={Refundtype}"),
                    (dr) =>
                    {
                        // RefundPayView's result, including its button and parameters, becomes
                        // this dialog's close result unchanged.
                        RequestClose?.Invoke(dr);
                    });
                }
                else
                {
                    RequestClose?.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters("is_custom=" + Refundtype)));
                }
            }
        }
        private void Close()
        {
            RequestClose?.Invoke(null);
        }

        public string Title => "";

        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// Defaults to false until OnDialogOpened reads the "is_returnlist" parameter; it selects
        /// which branch SelectReturnPlan takes.
        /// </summary>
        bool is_returnlist;
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            var is_returnlistParam = parameters.GetValue<bool>("is_returnlist");
            is_returnlist = is_returnlistParam;
        }
    }
}
