/*
 * Shows a dialog listing the order's discounts. When the dialog opens, it stores the total amount
 * passed under "totalamt". LoadCmd asks the data service for the current user's order discounts
 * and turns each sum and its detail lines into display models, or shows an error text when the
 * call fails. CloseCmd closes the dialog with no result.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using System;
using System.Linq;

namespace K.CashierModule.ViewModels
{
    public class CashierDiscountDetailViewModel:BaseViewModel,IDialogAware
    {
        private IDataService dataService;

        public string Title => "优惠明细";

        public event Action<IDialogResult> RequestClose;

        public CashierDiscountDetailModel DataModel { get; set; }
        public DelegateCommand LoadCmd { get; set; }
        public DelegateCommand CloseCmd { get; set; }
        public DelegateCommand OKCmd { get; set; }


        public CashierDiscountDetailViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService= containerExtension.Resolve<IDataService>();
            DataModel = new CashierDiscountDetailModel();
            LoadCmd = new DelegateCommand(LoadMethod);
            CloseCmd = new DelegateCommand(CloseMethod);
        }

        private void LoadMethod()
        {
            DataModel.ShowErrorMsg = false;
            var response = dataService.OrderDiscount(GlobalClass.User.Token);

            // Only a non-null response with a success code fills the list; a null Data or
            // discount_sum adds nothing and shows no error. The list is not cleared first, so each
            // call appends to the entries already there.
            if (response != null && response.Code == CodeType.Success)
            {
                foreach (var item in response.Data?.discount_sum ?? Enumerable.Empty<DiscountSum>())
                {
                    DiscountSumInfo discSum = new DiscountSumInfo()
                    {
                        SumName = item.sum_name,
                        SumAmount = item.sum_amount
                    };

                    if (item?.discount_detail != null)
                    {
                        foreach (var detail in item?.discount_detail)
                        {
                            DiscountDetailInfo discDetail = new DiscountDetailInfo()
                            {
                                DetailName = detail.detail_name,
                                DetailAmount = detail.detail_amount
                            };
                            discSum.DiscountDetailInfo.Add(discDetail);
                        }
                    }
                   
                    DataModel.DiscountSumList.Add(discSum);
                }
                    
            }
            else
            {
                // The service message is shown when present, otherwise the localized no-data text;
                // a null response also takes the fallback.
                DataModel.TipTxt= string.IsNullOrEmpty(response?.Message) ? Controls.Properties.Lang.tip_no_data_available : response?.Message;
                DataModel.ShowErrorMsg= true;
            }
        }

        private void CloseMethod()
        {
            // Passes a null result to whoever listens on RequestClose.
            RequestClose?.Invoke(null);
        }

        public bool CanCloseDialog()
        {
            // Closing is never refused.
            return true;
        }

        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            DataModel.TotalAmt = parameters.GetValue<string>("totalamt");
        }
    }
}
