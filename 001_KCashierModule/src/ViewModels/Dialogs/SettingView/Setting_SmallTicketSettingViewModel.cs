/*
 * Backs the dialog that saves a receipt template to the server. OnDialogOpened must run first,
 * because it deserializes the caller's SmallTicketSettingModel from the "result" parameter and
 * LoadMethod, TempTypeSwitch and GetPrintModel all read it. LoadMethod builds a default name from
 * the current user's POS id and branch code, then picks template kind "1" or "2" and asks the
 * server for that kind's name and title. SaveCmd turns the model, name and kind into a
 * PrinterModel and sends it. On success it closes with ButtonResult.Yes and passes the serialized
 * response back as "result".
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Views;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Linq;
using K.Controls.Properties;
using K.Core.Events;

namespace K.CashierModule.ViewModels.Dialogs.SettingView
{
    public class Setting_SmallTicketSettingViewModel : BaseViewModel, IDialogAware
    {
        IDialogService dialogService;
        IDataService dataService;
        /// <summary>
        /// IsShowEdit and IsBtnEdit drive the edit controls. Kind "1" turns both off, while kind
        /// "2" turns on only IsBtnEdit and leaves IsShowEdit as it was.
        /// </summary>
        private bool _isShowEdit;
        public bool IsShowEdit
        {
            get { return _isShowEdit; }
            set
            {
                _isShowEdit = value;
                OnPropertyChanged("IsShowEdit");
            }
        }
        private bool _isBtnEdit;
        public bool IsBtnEdit
        {
            get { return _isBtnEdit; }
            set
            {
                _isBtnEdit = value;
                OnPropertyChanged("IsBtnEdit");
            }
        }
        /// <summary>
        /// The current template kind, "1" or "2", defaulting to "2". Its setter raises no change
        /// notification, so IsShareShow carries this state to the view.
        /// </summary>
        private string selectTempType = "2";
        public string SelectTempType
        {
            get { return selectTempType; }
            set {selectTempType = value;}
        }

        private string _templateName;
        public string TemplateName
        {
            get { return _templateName; }
            set
            {
                _templateName = value;
                OnPropertyChanged("TemplateName");
            }
        }

        private string _templateTitle;
        public string TemplateTitle
        {
            get { return _templateTitle; }
            set
            {
                _templateTitle = value;
                OnPropertyChanged("TemplateTitle");
            }
        }

        private bool isSummitWait = false;
        public bool IsSummitWait
        {
            get { return isSummitWait; }
            set
            {
                isSummitWait = value;
                OnPropertyChanged("IsSummitWait");
            }
        }

        private bool isShareShow;
        public bool IsShareShow
        {
            get { return isShareShow; }
            set
            {
                isShareShow = value;
                OnPropertyChanged("IsShareShow");
            }
        }

        public SmallTicketSettingModel TicketModel { get; set; }
        /// <summary>
        /// The default template name in the form "&lt;Pos_Id&gt;_&lt;Branch_Code&gt;": Pos_Id 3 and
        /// Branch_Code "001" give "3_001". It is restored whenever kind "1" is selected.
        /// </summary>
        string OldNo { get; set; }
        public string Title => "保存模板";

        public event Action<IDialogResult> RequestClose;
        public DelegateCommand LoadCmd { get; set; }
        public DelegateCommand ReturnCmd { get; set; }
        public DelegateCommand<object> TempTypeSwitchCommand { get; set; }
        public DelegateCommand SaveCmd { get; set; }
        public Setting_SmallTicketSettingViewModel(IContainerExtension containerExtension)
          : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            LoadCmd = new DelegateCommand(LoadMethod);
            ReturnCmd = new DelegateCommand(CloseMethod);
            TempTypeSwitchCommand = new DelegateCommand<object>(TempTypeSwitch);
            SaveCmd = new DelegateCommand(SaveMethod); 
        }

        /// <summary>
        /// Reads TicketModel, so OnDialogOpened must have run. The first title uses the Name of the
        /// checked PrintWidth entry, which requires at least one entry to be checked.
        /// TempTypeSwitch then replaces the name and title with the server's values when the
        /// request succeeds.
        /// </summary>
        private void LoadMethod()
        {
            OldNo = GlobalClass.User.Pos_Id + "_" + GlobalClass.User.Branch_Code;
            TemplateName = OldNo;
            var widthName = TicketModel.PrintWidth.FirstOrDefault(o => o.Check).Name;
            TemplateTitle = Lang.label_receipt_template + "(" + widthName + ")";
            // An explicit Kind of "1" or "2" is kept. Any other value, empty included, falls back
            // to Is_share, where true gives "2" and false gives "1".
            switch (TicketModel.Kind)
            {
                case "1":
                    TempTypeSwitch("1");
                    break;
                case "2":
                    TempTypeSwitch("2");
                    break;
                default:
                    TempTypeSwitch(TicketModel.Is_share ? "2" : "1");
                    break;
            }
        }
        private void CloseMethod()
        {
            RequestClose?.Invoke(null);
        }

        private void TempTypeSwitch(object obj)
        {
            // The parameter is cast to string, so any argument that is neither a string nor null
            // throws here.
            SelectTempType = (string)obj;
            IsShareShow = SelectTempType == "2" ? true : false;
            if (SelectTempType == "1")
            {
                IsShowEdit = false;
                IsBtnEdit = false;
                TemplateName = OldNo;
            }
            else
            {
                IsBtnEdit = true;
            }
            // type is the Value of the PrintWidth entry whose Name equals PrintWidthText, or null
            // when no entry matches.
            PrinterNameModel req = new PrinterNameModel
            {
                token = GlobalClass.User.Token,
                type = TicketModel.PrintWidth.FirstOrDefault(o => o.Name == TicketModel.PrintWidthText)?.Value,
                kind = SelectTempType,
                id = TicketModel.PrintTemplateId
            };
            var res = dataService.PrinterName(req);
            // On success both fields take the server's data, and both become null if Data is null.
            // For kind "1" this overrides the OldNo set above. On failure both fields keep their
            // values and only a message is published.
            if (res != null && res.Code == CodeType.Success)
            {
                TemplateName = res.Data?.name;
                TemplateTitle = res.Data?.template;
            }
            else
            {
                // res may be null here, and then only the message prefix is published.
                var msg = Lang.tip_sn_obtaining_fail + res?.Message;
                eventAggregator.GetEvent<SettingMessageEvent>().Publish(msg);
            }
        }
        /// <summary>
        /// Rejects a blank name before sending any request. On success the response is serialized
        /// to JSON and returned as the "result" parameter with ButtonResult.Yes. On failure the
        /// dialog stays open and a modal PosSaveView shows the server's message.
        /// </summary>
        private void SaveMethod()
        {
            // TemplateName can be null when the server returned no data in TempTypeSwitch.
            if (string.IsNullOrWhiteSpace(TemplateName))
            {
                dialogService.Show("InfoDialog", new DialogParameters($"icontype={IconTypes.warn}&message={Lang.tip_template_name_cannot_be_empty}"), null);
                return;
            }
            var req = GetPrintModel();
            req.operate = "200";
            var res = dataService.Printer(req);
            if (res != null && res.Code == CodeType.Success)
            {
                eventAggregator.GetEvent<SettingMessageEvent>().Publish(Lang.tip_save_suc);
                var par = JsonConvert.SerializeObject(res);
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"result={par}")));
            }
            else
            {
                dialogService.ShowDialog(typeof(PosSaveView).Name, new DialogParameters($"text={Lang.tip_save_fail}&msg={res?.Message}"), null);
            }
        }
        /// <summary>
        /// Copies TicketModel into a new request, encoding each boolean flag as "1" or "0" and each
        /// count as its decimal string.
        /// </summary>
        private PrinterModel GetPrintModel()
        {
            PrinterModel req = new PrinterModel();
            req.token = GlobalClass.User.Token;
            req.paper_width = TicketModel.CharWidth;
            req.is_print_line_id = TicketModel.IsPrintRow ? "1" : "0";
            req.is_print_code = TicketModel.IsPrintCode ? "1" : "0";
            req.is_print_item_no = TicketModel.IsPrintEncode ? "1" : "0";
            req.is_name_comb_print = TicketModel.IsCompositePrint ? "1" : "0";
            req.is_print_org_price = TicketModel.IsPrintOrgPrice ? "1" : "0";
            req.is_print_discount = TicketModel.IsPrintDiscount ? "1" : "0";
            req.is_print_row_discount = TicketModel.IsPrintRowDiscount ? "1" : "0";
            req.null_row_count = TicketModel.NullRowCount.ToString();
            req.print_count = TicketModel.PrintCount.ToString();
            req.is_print_unit = TicketModel.IsPrintUnit ? "1" : "0";
            req.is_show_setting_tare = TicketModel.IsShowSettingTare ? "1" : "0";
            req.is_show_setting_tax_rate = TicketModel.IsShowSettingTaxRate ? "1" : "0";
            req.is_print_tare = TicketModel.IsPrintTare ? "1" : "0";
            req.is_print_tax_rate = TicketModel.IsPrintTaxRate ? "1" : "0";
            req.is_print_tax_amt = TicketModel.IsPrintTaxAmt ? "1" : "0";
            req.is_print_order_tax_amt = TicketModel.IsPrintOrderTaxAmt ? "1" : "0";
            req.is_print_order_no_tax_amt = TicketModel.IsPrintOrderNoTaxAmt ? "1" : "0";
            req.top_image_url = TicketModel.TopImageUrl;
            req.bottom_image_url = TicketModel.BottomImageUrl;
            req.is_title_print_branch_name = TicketModel.IsPrintBranchName ? "1" : "0";
            req.type = TicketModel.PrintWidth.FirstOrDefault(o => o.Name == TicketModel.PrintWidthText)?.Value;
            // The Code of the checked OrderImage entry, or null when no entry is checked.
            req.is_print_order_no = TicketModel.OrderImage.FirstOrDefault(o => o.Check)?.Code;
            // Name and title are joined with no separator, so "Shop" and "(80mm)" give
            // "Shop(80mm)".
            req.name = this.TemplateName + TemplateTitle;
            req.kind = SelectTempType;
            req.id = TicketModel.PrintTemplateId;
            req.is_print_sale_no = TicketModel.IsPrintSaleNo ? "1" : "0";
            req.is_price_qty_comb_print = TicketModel.IsPriceQtyCombPrint ? "1" : "0";

            // Defaults to "0". Only when IsPrintZero is set and a PrintZeros entry has a Value
            // equal to PrintZero is that entry's Key sent instead.
            req.is_print_zero = "0";
            if (TicketModel.IsPrintZero)
            {
                var item = TicketModel.PrintZeros.FirstOrDefault(x => x.Value == TicketModel.PrintZero);
                if (item != null)
                {
                    req.is_print_zero = item.Key;
                }
            }
            // The branch-name flag sent is decided here and replaces the value set from
            // IsPrintBranchName above. It is "0" unless IsTitlePrintBranchName is set and a
            // PrintbBranchNames entry matches PrintbBranchName, in which case that entry's Key is
            // sent.
            req.is_title_print_branch_name = "0";
            if (TicketModel.IsTitlePrintBranchName)
            {
                var item = TicketModel.PrintbBranchNames.FirstOrDefault(x => x.Value == TicketModel.PrintbBranchName);
                if (item != null)
                {
                    req.is_title_print_branch_name = item.Key;
                }
            }

            req.is_custom_ticket_header_footer = TicketModel.Iscustomticketheaderfooter ? "1" : "0";
            HeaderFooterInfo headerFooterInfo = new HeaderFooterInfo();
            // Each header/footer row becomes a CustomTicket with the row's type, content and size.
            foreach (var hfitem in TicketModel.HeaderFooterInfo)
            {
                headerFooterInfo.header_footer.Add(new CustomTicket { ticket_type = hfitem.TicketType, content = hfitem.Content, size = hfitem.Size });
            }
            // With no rows, header_footer_info is left unassigned rather than sent as serialized
            // empty data.
            if (headerFooterInfo.header_footer.Count > 0)
            {
                req.header_footer_info = JsonConvert.SerializeObject(headerFooterInfo);
            }
            return req;
        }

        /// <summary>
        /// Closing is never vetoed.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Expects a "result" parameter that holds the model as JSON. This must complete before
            // LoadCmd runs, because nearly every other method reads TicketModel.
            var res = parameters.GetValue<string>("result");
            this.TicketModel = JsonConvert.DeserializeObject<SmallTicketSettingModel>(res);

        }
    }
}
