/*
 * Runs a WPF receipt-settings screen. It fills the option lists, loads the saved printer settings
 * from the data service, copies the selected template's flags into TicketModel, and asks the
 * service for a preview layout that it draws as Grid rows inside the view's spMain panel.
 * TicketModel is the shared state; a JSON snapshot of it in curDataModelJson is compared with the
 * live model to decide whether the view's Apply button is enabled. GetPrintModel turns TicketModel
 * back into a PrinterModel request for preview, test printing and saving. LoadData has to run
 * first, because it sets MainCtrl, which most later methods dereference.
 */
using J.Core.Commands;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs.SettingView;
using K.Core.Common;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using J.Core.Ioc;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// View model behind SmallTicketSettingView. The constructor wires every command to a private
    /// handler. Server calls go through dataService, local persistence goes through
    /// billHelper.SaveSetting and LoadSetting, and user messages are published as
    /// SettingMessageEvent through eventAggregator.
    /// </summary>
    public class SmallTicketSettingViewModel : BaseViewModel
    {
        /// <summary>
        /// NaN is WPF's Auto size, so a width bound to this property starts out unconstrained until
        /// something assigns a number.
        /// </summary>
        public double RdWidth { get; set; } = double.NaN;
        /// <summary>
        /// Static, so it is shared by every instance and can be read without one. It is reassigned
        /// whenever a bill template fetch succeeds in LoadData, LoadBillTemplateData or Test, and
        /// always mirrors the instance PrintTemplateData.
        /// </summary>
        public static PayDataModel OuterPrintTemplateData;
        private IDialogService dialogService;
        private IDataService dataService;
        private BillSettingHelper billHelper;
        /// <summary>
        /// Template list from the last successful settings response. RefreshData and Reset find
        /// entries in it by matching name against TicketTemplateText, so the names in
        /// TicketTemplates and in this list must stay in step.
        /// </summary>
        private List<PrinterSettingInfo> Settings = new List<PrinterSettingInfo>();
        /// <summary>
        /// Assigned by LoadData from the command parameter. SetGrid, UpdateUI, SetApplyProperty,
        /// RefreshData and the QR/barcode builders read controls and resources through it, so they
        /// rely on LoadData having run with a real view.
        /// </summary>
        public SmallTicketSettingView MainCtrl;
        public PayDataModel PrintTemplateData { get; set; }
        /// <summary>
        /// Baseline snapshot of TicketModel. HasChanged compares against it, and it is re-taken
        /// after LoadData, Apply, a confirmed Save and a chosen template in ShowAllTemplate, so
        /// each of those points counts as unchanged.
        /// </summary>
        private string curDataModelJson = "";
        public SmallTicketSettingModel TicketModel { get; set; }
        /// <summary>
        /// 自定义页眉页脚每行可选的类型："1" 页眉，"2" 页脚
        /// </summary>
        public List<ComBoBoxEntity> TicketTypeList { get; } = new List<ComBoBoxEntity> { new ComBoBoxEntity { Key = "1", Value = "页眉" }, new ComBoBoxEntity { Key = "2", Value = "页脚" } };
        public DelegateCommand<object> LoadCommand { get; set; }
        public DelegateCommand<object> TestCommand { get; set; }
        public DelegateCommand<object> SaveCommand { get; set; }
        public DelegateCommand PriceCheckChangedCommand { get; set; }
        public DelegateCommand DiscountCheckChangedCommand { get; set; }
        public DelegateCommand UpdatePreUICommand { get; set; }
        public DelegateCommand<string> AddImageCommand { get; set; }
        public DelegateCommand<string> BtnDeleteCmd { get; set; }
        public DelegateCommand ResetCommand { get; set; }
        public DelegateCommand ApplyCommand { get; set; }
        public DelegateCommand AnimationShowTipCmd { get; set; }
        public DelegateCommand ShowSystemKeyCmd { get; set; }
        public DelegateCommand AddCustomticketCmd { get; set; }
        public DelegateCommand<Action> SwitchCustomticketCmd { get; set; }

        /// <summary>
        /// Set to false at the start of RefreshData and back to true only after a matching template
        /// has been fully applied and previewed. Readers therefore see false while a refresh is
        /// running or when no template was found.
        /// </summary>
        public bool CanLoadTemplate = false;
        /// <summary>
        /// Resolves the dialog service, data service and BillSettingHelper from the container, then
        /// binds each command. IsSmallResolution is true for every screen except one that
        /// AutoControl reports as 1920x1080.
        /// </summary>
        public SmallTicketSettingViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dialogService = containerExtension.Resolve<IDialogService>();
            dataService = containerExtension.Resolve<IDataService>();
            billHelper = containerExtension.Resolve<BillSettingHelper>();
            TicketModel = new SmallTicketSettingModel();
            LoadCommand = new DelegateCommand<object>(LoadData);
            TestCommand = new DelegateCommand<object>(Test);
            SaveCommand = new DelegateCommand<object>(Save);
            PriceCheckChangedCommand = new DelegateCommand(PriceCheckedChanged);
            DiscountCheckChangedCommand = new DelegateCommand(DiscountCheckedChanged);
            UpdatePreUICommand = new DelegateCommand(LoadBillTemplateData);
            AddImageCommand = new DelegateCommand<string>(AddImage);
            BtnDeleteCmd = new DelegateCommand<string>(ImageDelete);
            ResetCommand = new DelegateCommand(Reset);
            ApplyCommand = new DelegateCommand(Apply);
            AnimationShowTipCmd = new DelegateCommand(AnimationShowTip);
            ShowSystemKeyCmd = new DelegateCommand(ShowSystemKeyMethod);
            AddCustomticketCmd = new DelegateCommand(AddCustomticket);
            SwitchCustomticketCmd = new DelegateCommand<Action>(SwitchCustomticket);
            TicketModel.IsSmallResolution = !AutoControl.Is1920x1080();
        }

        /// <summary>
        /// Rebuilds all option lists, then loads settings from the server, falling back to the
        /// locally saved model. It then fetches template data and finally records the baseline
        /// snapshot. The parameter must be the settings view, because the cast result becomes
        /// MainCtrl.
        /// </summary>
        public void LoadData(object ele)
        {
            MainCtrl = ele as SmallTicketSettingView;
            TicketModel.PrintNullList.Clear();
            // Adds the blank-line counts 1 to 10; the loop bound 11 is exclusive. Each entry's
            // Name is its number as text.
            for (int i = 1; i < 11; i++)
            {
                TicketModel.PrintNullList.Add(new DropInfo
                {
                    Index = i,
                    Name = i.ToString()
                });
            }
            TicketModel.PrintCountList.Clear();
            // Adds the print-copy choices "1", "2" and "3". GetCtrlData later parses the checked
            // item's Name back with int.Parse, so these names must stay numeric.
            for (int i = 1; i < 4; i++)
            {
                TicketModel.PrintCountList.Add(new PrintOper
                {
                    Name = i.ToString()
                });
            }

            // The Value codes "0" to "4" are what RefreshData and SetGrid switch on and what
            // GetPrintModel sends as type. Names are only display text, but lookups go from
            // PrintWidthText (a Name) to Value, so names must be unique.
            TicketModel.PrintWidth.Clear();
            TicketModel.PrintWidth.Add(new DropInfo { Index = 0, Name = "58mm", Value = "0" });
            TicketModel.PrintWidth.Add(new DropInfo { Index = 1, Name = "80mm", Value = "1" });
            TicketModel.PrintWidth.Add(new DropInfo { Index = 2, Name = "76mm", Value = "2" });
            TicketModel.PrintWidth.Add(new DropInfo { Index = 3, Name = Lang.label_58mm_30characters, Value = "3" });
            TicketModel.PrintWidth.Add(new DropInfo { Index = 4, Name = Lang.label_50mm_26characters, Value = "4" });

            // The Codes "0", "2" and "3" are sent as is_print_order_no. RefreshData checks the
            // single entry whose Code equals the server's value.
            TicketModel.OrderImage.Clear();
            TicketModel.OrderImage.Add(new PrintOper { Name = Lang.bt_not_print, Code = "0" });
            TicketModel.OrderImage.Add(new PrintOper { Name = Lang.bt_bar_code, Code = "2" });
            TicketModel.OrderImage.Add(new PrintOper { Name = Lang.bt_qr_code, Code = "3" });

            // Sets the language-dependent font size before any settings are copied in.
            ReSetLang();

            // Local copy of the settings. It is used only if the server request fails, in which
            // case it replaces TicketModel entirely.
            var js = billHelper.LoadSetting();

            // This Printer call is the settings read. Its response supplies the settings list and
            // current_setting that RefreshSetting consumes. The operate code is passed through
            // unchanged.
            var printModel = new PrinterModel()
            {
                token = GlobalClass.User.Token,
                operate = "100"
            };
            var printresult = dataService.Printer(printModel);
            if (printresult != null && printresult.Code == CodeType.Success)
            {
                // Fixes the template list and selected name first, because RefreshData looks the
                // selection up in Settings. After a fresh load Apply starts enabled.
                RefreshSetting(printresult);
                RefreshData();
                SetApplyProperty(true);
            }
            else
            {
                // Replacing TicketModel swaps the object the view binds to. The option lists
                // filled above belong to the discarded instance, so the local model's own lists
                // are what remain.
                TicketModel = js;
                eventAggregator.GetEvent<SettingMessageEvent>().Publish(printresult?.Message);
            }

            // Non-preview template fetch ("0"). GetPrintModel also runs GetCtrlData, so PrintCount
            // is synced from the checked copy option before the request is built.
            var printmodel = GetPrintModel("0");
            var billresult = dataService.BillTemplate(printmodel);
            if (billresult != null && billresult.Code == CodeType.Success)
            {
                PrintTemplateData = billresult.Data;
                OuterPrintTemplateData = PrintTemplateData;
            }
            // Taken last so that everything loaded above, including the check states, counts as
            // the unchanged state.
            curDataModelJson = JsonConvert.SerializeObject(TicketModel);

        }

        /// <summary>
        /// Only Chinese and English set FontSize32_28, to 32 and 28. Any other language keeps
        /// whatever value the model already had.
        /// </summary>
        private void ReSetLang()
        {
            switch (GlobalClass.Lang)
            {
                case Langs.zh:
                    TicketModel.FontSize32_28 = 32;
                    break;
                case Langs.en:
                    TicketModel.FontSize32_28 = 28;
                    break;
            }
        }

        /// <summary>
        /// Compares full JSON serializations, so any serialized property counts as a change: list
        /// check states, header and footer rows, image URLs. A change that is undone again compares
        /// equal.
        /// </summary>
        public bool HasChanged()
        {
            bool hasChanged = false;
            string curVal = JsonConvert.SerializeObject(TicketModel);
            if (curDataModelJson != curVal)
            {
                hasChanged = true;
            }

            return hasChanged;
        }

        /// <summary>
        /// Rebuilds the template-name list and replaces Settings from a PrinterDataModel response.
        /// It does not touch the per-template flags; RefreshData copies those.
        /// </summary>
        private void RefreshSetting(Response<PrinterDataModel> printresult)
        {
            TicketModel.TicketTemplates.Clear();
            if (printresult?.Data?.settings != null)
            {
                foreach (var item in printresult.Data.settings)
                {
                    TicketModel.TicketTemplates.Add(item.name);
                }
            }

            // Settings becomes an empty list when the response carries no settings. RefreshData
            // reads Settings.Count.
            Settings = printresult?.Data?.settings ?? new List<PrinterSettingInfo>();
            TicketModel.Is_share = printresult.Data.is_share;
            // The server's current template name becomes the selection key that RefreshData and
            // Reset look up in Settings.
            TicketModel.TicketTemplateText = printresult?.Data?.current_setting.name;
            // Only "1" turns the tare section on. Null, empty or any other value leaves it off.
            // The tax-rate flag below follows the same rule, and RefreshData only copies the
            // matching print flags while these are on.
            TicketModel.IsShowSettingTare = string.IsNullOrEmpty(printresult?.Data?.is_show_setting_tare) ? false : (printresult?.Data?.is_show_setting_tare == "1");
            TicketModel.IsShowSettingTaxRate = string.IsNullOrEmpty(printresult?.Data?.is_show_setting_tax_rate) ? false : (printresult?.Data?.is_show_setting_tax_rate == "1");
        }

        /// <summary>
        /// Copies the selected template's server fields into TicketModel, then redraws the preview
        /// and sizes the grid. With an empty Settings list or no selected name it only clears
        /// CanLoadTemplate and leaves the model as it was.
        /// </summary>
        public void RefreshData()
        {
            CanLoadTemplate = false;

            if (Settings.Count > 0 && !string.IsNullOrEmpty(TicketModel.TicketTemplateText))
            {

                // Takes the first template whose name equals the selected text. Its id becomes the
                // id that Apply sends.
                var settingInfo = Settings.Where(x => x.name == TicketModel.TicketTemplateText).FirstOrDefault();
                TicketModel.PrintTemplateId = settingInfo.id;
                TicketModel.Kind = settingInfo.kind;

                // Locally saved settings used as the default for each field that the server
                // returns empty.
                var tempModel = billHelper.LoadSetting();

                // A known server type code selects the matching width name. An empty or unknown
                // code leaves PrintWidthText at its previous value.
                if (!string.IsNullOrEmpty(settingInfo.type))
                {
                    var droptype = TicketModel.PrintWidth.FirstOrDefault(o => o.Value == settingInfo.type);
                    if (droptype != null) TicketModel.PrintWidthText = droptype.Name;
                }

                // Maps the width code to the paper width text sent as paper_width. For example,
                // type "3" selects the 58mm/30-character entry, whose Value "3" gives CharWidth
                // "58.30". A name that matches no entry gives null and falls back to the locally
                // saved CharWidth.
                var typeIdx = TicketModel.PrintWidth.FirstOrDefault(o => o.Name == TicketModel.PrintWidthText)?.Value;
                switch (typeIdx)
                {
                    case "0":
                        TicketModel.CharWidth = "58";
                        break;
                    case "1":
                        TicketModel.CharWidth = "80";
                        break;
                    case "2":
                        TicketModel.CharWidth = "76";
                        break;
                    case "3":
                        TicketModel.CharWidth = "58.30";
                        break;
                    case "4":
                        TicketModel.CharWidth = "50";
                        break;
                    default:
                        TicketModel.CharWidth = tempModel.CharWidth;
                        break;
                }

                // These four flags and the three price flags below use one rule: an empty server
                // value falls back to the local setting, otherwise only "1" means true.
                TicketModel.IsPrintRow = string.IsNullOrEmpty(settingInfo.is_print_line_id) ? tempModel.IsPrintRow : (settingInfo.is_print_line_id == "1");
                TicketModel.IsPrintCode = string.IsNullOrEmpty(settingInfo.is_print_code) ? tempModel.IsPrintCode : (settingInfo.is_print_code == "1");
                TicketModel.IsPrintEncode = string.IsNullOrEmpty(settingInfo.is_print_item_no) ? tempModel.IsPrintEncode : (settingInfo.is_print_item_no == "1");
                TicketModel.IsCompositePrint = string.IsNullOrEmpty(settingInfo.is_name_comb_print) ? tempModel.IsCompositePrint : (settingInfo.is_name_comb_print == "1");

                TicketModel.IsPrintOrgPrice = string.IsNullOrEmpty(settingInfo.is_print_org_price) ? tempModel.IsPrintOrgPrice : (settingInfo.is_print_org_price == "1");
                TicketModel.IsPrintDiscount = string.IsNullOrEmpty(settingInfo.is_print_discount) ? tempModel.IsPrintDiscount : (settingInfo.is_print_discount == "1");
                TicketModel.IsPrintRowDiscount = string.IsNullOrEmpty(settingInfo.is_print_row_discount) ? tempModel.IsPrintRowDiscount : (settingInfo.is_print_row_discount == "1");

                // Unlike the fields above there is no local fallback here: an empty or missing
                // value means false.
                TicketModel.IsPrintUnit = !string.IsNullOrEmpty(settingInfo.is_print_unit) && settingInfo.is_print_unit == "1";

                // Tare and the tax fields are only copied while their section is shown. While
                // hidden, the model keeps its previous values for them, and GetPrintModel still
                // sends them.
                if (TicketModel.IsShowSettingTare)
                {
                    TicketModel.IsPrintTare = !string.IsNullOrEmpty(settingInfo.is_print_tare) && settingInfo.is_print_tare == "1";
                }

                if (TicketModel.IsShowSettingTaxRate)
                {
                    TicketModel.IsPrintTaxRate = !string.IsNullOrEmpty(settingInfo.is_print_tax_rate) && settingInfo.is_print_tax_rate == "1";
                    TicketModel.IsPrintTaxAmt = !string.IsNullOrEmpty(settingInfo.is_print_tax_amt) && settingInfo.is_print_tax_amt == "1";
                    TicketModel.IsPrintOrderTaxAmt = !string.IsNullOrEmpty(settingInfo.is_print_order_tax_amt) && settingInfo.is_print_order_tax_amt == "1";
                    TicketModel.IsPrintOrderNoTaxAmt = !string.IsNullOrEmpty(settingInfo.is_print_order_no_tax_amt) && settingInfo.is_print_order_no_tax_amt == "1";
                }

                TicketModel.TopImageUrl = settingInfo.top_image_url;
                TicketModel.BottomImageUrl = settingInfo.bottom_image_url;
                TicketModel.IsPrintSaleNo = !string.IsNullOrEmpty(settingInfo.is_print_sale_no) && settingInfo.is_print_sale_no == "1";
                TicketModel.IsPriceQtyCombPrint = !string.IsNullOrEmpty(settingInfo.is_price_qty_comb_print) && settingInfo.is_price_qty_comb_print == "1";
                // is_print_zero carries a PrintZeros key rather than a plain flag: any non-empty
                // value other than "0" turns it on. The dropdown is first reset to the first entry
                // so that a disabled state still shows a defined choice. For example, "2" sets
                // IsPrintZero and then selects the Value of the entry with Key "2".
                TicketModel.IsPrintZero = !string.IsNullOrEmpty(settingInfo.is_print_zero) && settingInfo.is_print_zero != "0";
                TicketModel.PrintZero = TicketModel.PrintZeros.FirstOrDefault().Value;

                if (TicketModel.IsPrintZero)
                {
                    TicketModel.PrintZero = TicketModel.PrintZeros.FirstOrDefault(x => x.Key == settingInfo.is_print_zero).Value;
                }

                // Same key scheme as is_print_zero: "0" or empty turns it off and resets the
                // choice to the first entry, and any other value selects the PrintbBranchNames
                // entry with that key.
                TicketModel.IsTitlePrintBranchName = !string.IsNullOrEmpty(settingInfo.is_title_print_branch_name) && settingInfo.is_title_print_branch_name != "0";
                TicketModel.PrintbBranchName = TicketModel.PrintbBranchNames.FirstOrDefault().Value;
                if (TicketModel.IsTitlePrintBranchName)
                {
                    TicketModel.PrintbBranchName = TicketModel.PrintbBranchNames.FirstOrDefault(x => x.Key == settingInfo.is_title_print_branch_name).Value;
                }

                // The combination-print option is offered only when barcode or item code is
                // printed. If both are on, the item-code label wins because it is assigned last.
                if (TicketModel.IsPrintCode || TicketModel.IsPrintEncode)
                {
                    TicketModel.ShowCompositePrint = true;
                    if (TicketModel.IsPrintCode)
                    {
                        TicketModel.CompositePrintStr = Lang.label_barcode_name_combination_print;
                    }
                    if (TicketModel.IsPrintEncode)
                    {
                        TicketModel.CompositePrintStr = Lang.label_code_name_combination_print;
                    }
                }
                else
                {
                    TicketModel.ShowCompositePrint = false;
                }


                // The header/footer section is only loaded when the server shows it. When hidden,
                // the previous HeaderFooterInfo rows and oldHeaderFooterInfo stay as they were.
                TicketModel.IsShowCustomHeaderFooter = !string.IsNullOrEmpty(settingInfo.is_show_custom_header_footer) && settingInfo.is_show_custom_header_footer != "0";
                if(TicketModel.IsShowCustomHeaderFooter)
                {
                    TicketModel.Iscustomticketheaderfooter = !string.IsNullOrEmpty(settingInfo.is_custom_ticket_header_footer) && settingInfo.is_custom_ticket_header_footer != "0";
                    TicketModel.HeaderFooterInfo = new ObservableCollection<Customize>();
                    // The raw server JSON is kept so that SwitchCustomticket can restore these
                    // rows after custom header/footer is switched off.
                    oldHeaderFooterInfo = settingInfo.header_footer_info;
                    if (!string.IsNullOrEmpty(settingInfo.header_footer_info))
                    {
                        // The JSON holds a header_footer array; each item's ticket_type, content
                        // and size become one editable row.
                        var infos = JsonConvert.DeserializeObject<HeaderFooterInfo>(settingInfo.header_footer_info).header_footer;
                        foreach (var item in infos)
                        {
                            TicketModel.HeaderFooterInfo.Add(new Customize
                            {
                                TicketType = item.ticket_type,
                                Content = item.content,
                                Size = item.size
                            });
                        }
                    }
                    // Shows the add button only while customising and below the ten-row cap that
                    // AddCustomticket also enforces.
                    TicketModel.IsShowAdd = TicketModel.Iscustomticketheaderfooter && TicketModel.HeaderFooterInfo.Count < 10;
                }

                // Behaves like a radio group: all entries are cleared, then the entry whose Code
                // matches is checked. If nothing matches, none stays checked, and GetPrintModel
                // then sends is_print_order_no as null.
                CommHelper.ForEach(TicketModel.OrderImage, o => { o.Check = false; });
                var orderImage = TicketModel.OrderImage.FirstOrDefault(o => o.Code == settingInfo.is_print_order_no);
                if (orderImage != null)
                {
                    orderImage.Check = true;
                }
                UpdateSpliteCtrl("OrderImage");
                // Convert.ToInt32 throws FormatException for a non-numeric server value. Only
                // empty values fall back to the local setting.
                TicketModel.NullRowCount = string.IsNullOrEmpty(settingInfo.null_row_count) ? tempModel.NullRowCount : Convert.ToInt32(settingInfo.null_row_count);
                TicketModel.PrintCount = string.IsNullOrEmpty(settingInfo.print_count) ? tempModel.PrintCount : Convert.ToInt32(settingInfo.print_count);
                // Matches a copy option by its display name. A PrintCount outside 1 to 3 finds no
                // entry, and the previous check states are kept.
                var itemCountImage = TicketModel.PrintCountList.Where(x => x.Name.Equals(TicketModel.PrintCount.ToString())).FirstOrDefault();
                if (itemCountImage != null)
                {
                    CommHelper.ForEach(TicketModel.PrintCountList, x => x.Check = false);
                    itemCountImage.Check = true;
                }
                UpdateSpliteCtrl("PrintCountList");
                ((DropComBox)MainCtrl.FindName("droptype")).ItemsSource = TicketModel.PrintWidth;
                ((DropComBox)MainCtrl.FindName("dropnullcount")).ItemsSource = TicketModel.PrintNullList;

                // The preview fetch uses the model just filled in, and SetGrid sizes the container
                // from the same width selection. Both need MainCtrl.
                LoadBillTemplateData();
                SetGrid();

                CanLoadTemplate = true;
            }
        }

        /// <summary>
        /// Hides separators next to the checked option and after the last option. With three
        /// options and the first checked: index 0 is hidden because it is checked, index 1 stays
        /// visible, and index 2 is hidden as the last. With the middle one checked, all three are
        /// hidden. The loop runs upward so that clearing the left neighbour happens after that
        /// neighbour was set visible.
        /// </summary>
        public void UpdateSpliteCtrl(string type)
        {
            if (type == "PrintCountList")
            {
                for (int i = 0; i < TicketModel.PrintCountList.Count; i++)
                {
                    var item = TicketModel.PrintCountList[i];
                    item.SpliteVisible = true;
                    if (i == TicketModel.PrintCountList.Count - 1 || item.Check)
                    {
                        item.SpliteVisible = false;
                        if (item.Check && (i - 1) >= 0)
                        {
                            TicketModel.PrintCountList[i - 1].SpliteVisible = false;
                        }
                    }
                }
            }
            else if (type == "OrderImage")
            {
                for (int i = 0; i < TicketModel.OrderImage.Count; i++)
                {
                    var item = TicketModel.OrderImage[i];
                    item.SpliteVisible = true;
                    if (i == TicketModel.OrderImage.Count - 1 || item.Check)
                    {
                        item.SpliteVisible = false;
                        if (item.Check && (i - 1) >= 0)
                        {
                            TicketModel.OrderImage[i - 1].SpliteVisible = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enables Apply only while TicketModel still equals the baseline, so any unsaved edit
        /// disables it. It then requests a preview ("1") with the current settings and redraws it.
        /// </summary>
        private void LoadBillTemplateData()
        {
            if(HasChanged())
            {
                SetApplyProperty(false);
            }
            else
            {
                SetApplyProperty(true);
            }
            var printModel = GetPrintModel("1");
            var result = dataService.BillTemplate(printModel);
            if (result != null && result.Code == CodeType.Success)
            {
                // prints is serialized back to text and parsed as rows, where each row is a list
                // of line entries with their print_infos cells.
                var list = result?.Data.prints;
                if (list != null)
                {
                    var printTemPlates = JsonConvert.DeserializeObject<List<List<PrintTemplateData>>>(list.ToString());
                    if (printTemPlates != null)
                    {
                        UpdateUI(printTemPlates);
                    }
                }
                // Template data is stored whenever the call succeeds, even when prints is null and
                // the preview was not redrawn.
                PrintTemplateData = result.Data;
                OuterPrintTemplateData = PrintTemplateData;
            }
            else
            {
                eventAggregator.GetEvent<SettingMessageEvent>().Publish(result?.Message);
            }
        }

        private void UpdateUI(List<List<PrintTemplateData>> list)
        {
            // Clears before the null check, so a null list leaves the preview empty instead of
            // showing stale rows.
            MainCtrl.spMain.Children.Clear();

            if (list == null) return;
            foreach (var rowItem in list)
            {
                if (rowItem != null)
                {
                    foreach (var item in rowItem)
                    {
                        var subGrid = new Grid();
                        subGrid.Margin = new Thickness(0, 3, 0, 3);
                        // Blank-line placeholder rows get no vertical margin. Other rows get 3
                        // above and 3 below.
                        if (item.print_infos.Any(o => o.describe_type == "bottomLine"))
                        {
                            subGrid.Margin = new Thickness(0);
                        }
                        // Several cells share one row as star-sized columns weighted by their
                        // weight field. Weights "2" and "1" split the row 2/3 and 1/3. An
                        // unparsable weight keeps the ColumnDefinition default of 1*.
                        if (item.print_infos.Count > 1)
                        {
                            for (int i = 0; i < item.print_infos.Count; i++)
                            {
                                var cd = new ColumnDefinition();

                                double weight;
                                if (double.TryParse(item.print_infos[i].weight, out weight))
                                    cd.Width = new GridLength(weight, GridUnitType.Star);
                                subGrid.ColumnDefinitions.Add(cd);
                                var ele = CreateEle(item.print_infos[i]);
                                if (ele != null)
                                {
                                    Grid.SetColumn(ele, i);
                                    subGrid.Children.Add(ele);
                                }
                            }
                        }
                        else
                        {
                            // A single cell is placed without column definitions. CreateEle
                            // returns null for unknown types, and both branches check for that.
                            var ele = CreateEle(item.print_infos[0]);
                            if (ele != null)
                            {
                                subGrid.Children.Add(ele);
                            }
                        }
                        MainCtrl.spMain.Children.Add(subGrid);
                    }
                }
            }

        }

        /// <summary>
        /// IsBigSize is true only for "80". The value is stored as CharWidth, but SetGrid sizes by
        /// PrintWidthText, not by this argument.
        /// </summary>
        public void SelectPrintType(string type)
        {
            TicketModel.IsBigSize = type == "80";
            TicketModel.CharWidth = type;
            SetGrid();
        }

        public void SetPrintImageLocation(string val)
        {

        }

        /// <summary>
        /// Resets both margins to their defaults and then sets the preview's maximum width for the
        /// selected paper code. For example, "1" (80mm) gives 409, and on a 4:3 screen the outer
        /// margin is removed and the inner one widened to 20. The 58mm/30-character and 50mm codes
        /// also use IsCompositePrint to pick margins. An unknown code keeps the previous
        /// GridMaxWidth.
        /// </summary>
        public void SetGrid()
        {
            var typeIdx = TicketModel.PrintWidth.FirstOrDefault(o => o.Name == TicketModel.PrintWidthText)?.Value;
            MainCtrl.spMain.Margin = new Thickness(5 , 0 , 5 , 0);
            MainCtrl.printGrid.Margin = new Thickness(30, 0, 0 , 0);
            switch (typeIdx)
            {
                case "0":
                    TicketModel.GridMaxWidth = 299;
                    break;
                case "1":
                    TicketModel.GridMaxWidth = 409;
                    if (Is800x600())
                    {
                        MainCtrl.printGrid.Margin = new Thickness(0, 0, 0, 0);
                        MainCtrl.spMain.Margin = new Thickness(20, 0, 20, 0);
                    }
                    break;
                case "2":
                    TicketModel.GridMaxWidth = 365;
                    break;
                case "3":
                    if (TicketModel.IsCompositePrint)
                    {
                        TicketModel.GridMaxWidth = 299;
                        MainCtrl.spMain.Margin = new Thickness(20, 0, 20, 0);
                    }
                    else
                    {
                        TicketModel.GridMaxWidth = 308;
                        MainCtrl.spMain.Margin = new Thickness(10, 0, 10, 0);
                    }
                    break;
                case "4":
                    if (TicketModel.IsCompositePrint)
                    {
                        TicketModel.GridMaxWidth = 280;
                        MainCtrl.spMain.Margin = new Thickness(19, 0, 19, 0);
                    }
                    else
                    {
                        TicketModel.GridMaxWidth = 280;
                        MainCtrl.spMain.Margin = new Thickness(10, 0, 10, 0);
                    }
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Tests only the aspect ratio of the primary screen. 800/600 and 1024/768 both give about
        /// 1.333 and return true; 1920/1080 gives about 1.78 and returns false.
        /// </summary>
        private bool Is800x600()
        {
            var width = SystemParameters.PrimaryScreenWidth;
            var height = SystemParameters.PrimaryScreenHeight;
            var rate = width / height;
            if (rate > 1.33 && rate < 1.35)
                return true;
            return false;
        }

        private void PriceCheckedChanged()
        {

        }

        /// <summary>
        /// Redraws the preview so a discount option change shows at once, and updates the Apply
        /// button state.
        /// </summary>
        private void DiscountCheckedChanged()
        {
            LoadBillTemplateData();
        }

        /// <summary>
        /// Builds the request on the calling thread before starting the task, because GetPrintModel
        /// reads the view-bound model. The fetch and print run in the background. The local save
        /// happens only on success, but BillPrintTest runs either way, with the last stored
        /// PrintTemplateData if the fetch failed.
        /// </summary>
        private void Test(object obj)//发送测试
        {
            var print = containerExtension.Resolve<Helpers.Print>();
            var model = GetPrintModel("0");
            Task.Factory.StartNew(() =>
            {
                var result = dataService.BillTemplate(model);
                if (result != null && result.Code == CodeType.Success)
                {
                    PrintTemplateData = result.Data;
                    OuterPrintTemplateData = PrintTemplateData;
                    billHelper.SaveSetting(TicketModel);
                }
                print.BillPrintTest(PrintTemplateData, TicketModel);

            });
        }

        /// <summary>
        /// Asks the server to reset the currently selected template, which is found by name in
        /// Settings. On success the returned name becomes the selection, the model is reloaded
        /// through RefreshData and saved locally. The baseline is not re-taken here.
        /// </summary>
        private void Reset()
        {
            var model = new PrinterApplyModel
            {
                token = GlobalClass.User.Token,
                id = Settings.Where(x => x.name == TicketModel.TicketTemplateText).FirstOrDefault()?.id
            };
            var result = dataService.ResetPrinter(model);
            if (result.Code == CodeType.Success)
            {
                TicketModel.TicketTemplateText = result.Data.name;
                RefreshData();
                eventAggregator.GetEvent<SettingMessageEvent>().Publish(Lang.tip_reset_suc);
                SetApplyProperty(true);
                billHelper.SaveSetting(TicketModel);
            }
            else
            {
                eventAggregator.GetEvent<SettingMessageEvent>().Publish("重置失败" + result.Message);
            }
        }

        /// <summary>
        /// Applies the template whose id RefreshData last stored. On success the current model
        /// becomes the new baseline and is saved locally, so Apply is enabled again.
        /// </summary>
        private void Apply()
        {
            var model = new PrinterApplyModel
            {
                token = GlobalClass.User.Token,
                id = TicketModel.PrintTemplateId
            };
            var result = dataService.ApplyPrinter(model);
            if (result.Code == CodeType.Success)
            {
                eventAggregator.GetEvent<SettingMessageEvent>().Publish(Lang.tip_apply_suc);
                SetApplyProperty(true);
                curDataModelJson = JsonConvert.SerializeObject(TicketModel);
                billHelper.SaveSetting(TicketModel);
            }
            else
            {
                eventAggregator.GetEvent<SettingMessageEvent>().Publish(Lang.tip_apply_fail + result.Message);
            }
        }
        /// <summary>
        /// Writes IsEnabled only when it differs from the requested value. The result is the same
        /// as assigning directly.
        /// </summary>
        public void SetApplyProperty(bool isEnabled)
        {
            if (isEnabled)
            {
                if (!MainCtrl.btnApply.IsEnabled)
                {
                    MainCtrl.btnApply.IsEnabled = isEnabled;
                }
            }
            else
            {
                if (MainCtrl.btnApply.IsEnabled)
                {
                    MainCtrl.btnApply.IsEnabled = isEnabled;
                }
            }
        }



        /// <summary>
        /// Converts TicketModel into the request shared by preview, test and save; is_preview is
        /// "1" by default. Every boolean becomes "1" or "0". GetCtrlData runs first so that
        /// print_count reflects the checked copy option.
        /// </summary>
        public PrinterModel GetPrintModel(string is_preview = "1")
        {
            GetCtrlData();

            var printModel = new PrinterModel
            {
                token = GlobalClass.User.Token,
                paper_width = TicketModel.CharWidth,
                is_print_line_id = TicketModel.IsPrintRow ? "1" : "0",
                is_print_code = TicketModel.IsPrintCode ? "1" : "0",
                is_print_item_no = TicketModel.IsPrintEncode ? "1" : "0",
                is_name_comb_print = TicketModel.IsCompositePrint ? "1" : "0",
                is_print_org_price = TicketModel.IsPrintOrgPrice ? "1" : "0",
                is_print_discount = TicketModel.IsPrintDiscount ? "1" : "0",
                is_print_row_discount = TicketModel.IsPrintRowDiscount ? "1" : "0",
                null_row_count = TicketModel.NullRowCount.ToString(),
                print_count = TicketModel.PrintCount.ToString(),
                is_print_unit = TicketModel.IsPrintUnit ? "1" : "0",
                is_show_setting_tare = TicketModel.IsShowSettingTare ? "1" : "0",
                is_show_setting_tax_rate = TicketModel.IsShowSettingTaxRate ? "1" : "0",
                is_print_tare = TicketModel.IsPrintTare ? "1" : "0",
                is_print_tax_rate = TicketModel.IsPrintTaxRate ? "1" : "0",
                is_print_tax_amt = TicketModel.IsPrintTaxAmt ? "1" : "0",
                is_print_order_tax_amt = TicketModel.IsPrintOrderTaxAmt ? "1" : "0",
                is_print_order_no_tax_amt = TicketModel.IsPrintOrderNoTaxAmt ? "1" : "0",
                top_image_url = TicketModel.TopImageUrl,
                bottom_image_url = TicketModel.BottomImageUrl,
                is_title_print_branch_name = TicketModel.IsPrintBranchName ? "1" : "0",
                is_preview = is_preview,
                type = TicketModel.PrintWidth.FirstOrDefault(o => o.Name == TicketModel.PrintWidthText)?.Value,
                name = TicketModel.PrintWidthText,
                is_print_order_no = TicketModel.OrderImage.FirstOrDefault(o => o.Check)?.Code,
                is_print_sale_no = TicketModel.IsPrintSaleNo ? "1" : "0",
                is_price_qty_comb_print = TicketModel.IsPriceQtyCombPrint ? "1" : "0",
                is_print_zero = "0",
            };

            // Sends the selected PrintZeros key instead of "1". If the displayed value matches no
            // entry, the "0" from the initializer remains.
            if (TicketModel.IsPrintZero)
            {
                var isPrintZero = TicketModel.PrintZeros.FirstOrDefault(x => x.Value == TicketModel.PrintZero);
                if (isPrintZero != null)
                {
                    printModel.is_print_zero = isPrintZero.Key;
                }
            }

            // The is_title_print_branch_name set in the initializer is replaced here: "0" unless
            // the branch-name option is on and its displayed value maps to a key.
            printModel.is_title_print_branch_name = "0";
            if (TicketModel.IsTitlePrintBranchName)
            {
                var isPrintBranch = TicketModel.PrintbBranchNames.FirstOrDefault(x => x.Value == TicketModel.PrintbBranchName);
                if (isPrintBranch != null)
                {
                    printModel.is_title_print_branch_name = isPrintBranch.Key;
                }
            }

            printModel.is_custom_ticket_header_footer = TicketModel.Iscustomticketheaderfooter ? "1" : "0";

            // Rows are sent in their display order as header_footer JSON. With no rows,
            // header_footer_info is left at the PrinterModel default.
            HeaderFooterInfo info = new HeaderFooterInfo();
            foreach(var item in TicketModel.HeaderFooterInfo)
            {
                info.header_footer.Add(new CustomTicket()
                {
                    ticket_type = item.TicketType,
                    content = item.Content,
                    size = item.Size
                });
            }
            if(info.header_footer.Count > 0)
            {
                printModel.header_footer_info = JsonConvert.SerializeObject(info);
            }

            return printModel;
        }

        /// <summary>
        /// Lets the user pick an image, uploads its bytes, and stores the returned URL as the top
        /// image for "top" and as the bottom image for any other argument. The preview is then
        /// redrawn. A cancelled dialog changes nothing.
        /// </summary>
        private void AddImage(string type)//添加图片
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            openFileDialog.Filter = "Image files (*.png;*.jpg;*.jpeg;*.jpeg)|*.png;*.jpg;*.jpeg;*.jpeg|All files (*.*)|*.*";
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var result = dataService.UploadImgFile(GetByteData(openFileDialog.FileName), openFileDialog.SafeFileName, "1");
                if (result != null && result.Code == CodeType.Success)
                {
                    if (type == "top")
                    {
                        TicketModel.TopImageUrl = result.Data;
                    }
                    else
                    {
                        TicketModel.BottomImageUrl = result.Data;
                    }
                    LoadBillTemplateData();
                }
                else
                {
                    eventAggregator.GetEvent<SettingMessageEvent>().Publish(Controls.Properties.Lang.label_addfail + result?.Message);
                }
            }
        }
        /// <summary>
        /// Reads the whole file into a buffer sized to the stream length with a single Read call,
        /// and returns that buffer. The file is opened read-only and shared for reading.
        /// </summary>
        private byte[] GetByteData(string path)
        {
            using (System.IO.FileStream sr = new System.IO.FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                byte[] byData = new byte[sr.Length];
                sr.Read(byData, 0, byData.Length);

                sr.Close();
                sr.Dispose();

                return byData;
            }
        }
        /// <summary>
        /// Clears the top image URL for "top" and the bottom one otherwise, then redraws the
        /// preview without the image.
        /// </summary>
        private void ImageDelete(string type) //图片删除
        {
            if (type == "top")
            {
                TicketModel.TopImageUrl = "";
            }
            else { TicketModel.BottomImageUrl = ""; }
            LoadBillTemplateData();
        }

        /// <summary>
        /// Copies the checked copy option into PrintCount. When none is checked, PrintCount keeps
        /// its value.
        /// </summary>
        private void GetCtrlData()
        {
            var itemPrintCount = TicketModel.PrintCountList.FirstOrDefault(o => o.Check);
            if (itemPrintCount != null)
            {
                TicketModel.PrintCount = int.Parse(itemPrintCount.Name);
            }
        }

        /// <summary>
        /// The model JSON is captured before the request and passed to the confirmation dialog as
        /// its "result" parameter. On Yes, the dialog's returned "result" is parsed as a settings
        /// response: the template list and global printer data are refreshed, and the baseline is
        /// re-taken and saved locally.
        /// </summary>
        private void Save(object obj)
        {
            GetCtrlData();

            var curVal = JsonConvert.SerializeObject(TicketModel);

            var printModel = GetPrintModel("1");
            // Same request as a preview, but with the operate code used for saving.
            printModel.operate = "400";
            var result = dataService.Printer(printModel);

            if (result != null && result.Code == CodeType.Success)
            {
                dialogService.ShowDialog(nameof(Setting_SmallTicketSettingView), new DialogParameters($"result={curVal}"), (dr) =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        var resultVal = dr.Parameters.GetValue<string>("result");
                        if (!string.IsNullOrEmpty(resultVal))
                        {
                            var rs = JsonConvert.DeserializeObject<Response<PrinterDataModel>>(resultVal);
                            // Only the template list and selection are refreshed here; the
                            // per-template flags already in TicketModel are kept, since
                            // RefreshData is not called.
                            RefreshSetting(rs);
                            SetApplyProperty(true);
                            GlobalClass.PrinterDataModel = rs.Data;

                            curDataModelJson = JsonConvert.SerializeObject(TicketModel);
                            billHelper.SaveSetting(TicketModel);
                        }
                    }
                });
            }
            else
            {
                // On failure a save-result dialog gets the failure text and the server message as
                // query-style parameters, with no callback.
                dialogService.ShowDialog("PosSaveView", new DialogParameters($"text={Lang.tip_save_fail}&msg={result?.Message}"),null);
            }
        }

        /// <summary>
        /// Maps a template cell type to a WPF element. "text" cells marked bottomLine become
        /// blank-line placeholders. The QR and barcode variants with and without a caption share
        /// builders. Any other type returns null, and UpdateUI skips it.
        /// </summary>
        private FrameworkElement CreateEle(PrintTemplate info)
        {
            FrameworkElement ele = null;
            switch (info.type)
            {
                case "line":
                    ele = CreateLine(info);
                    break;
                case "text":
                    if (info.describe_type == "bottomLine")
                        ele = CreateSpaceLine(info);
                    else
                        ele = CreateTextBlock(info);
                    break;
                case "image":
                    ele = CreateImage(info);
                    break;
                case "qrcode":
                case "barcode":
                    ele = CreateQrOrCodeImage(info);
                    break;
                case "qrcodeOnly":
                case "barcodeOnly":
                    ele = CreateQrOrCodeImageOnly(info);
                    break;
                case "fit_minus":
                    ele = CreateFitMinus(info);
                    break;
                default:
                    break;
            }
            return ele;
        }

        #region ViewModel Methods

        /// <summary>
        /// Builds a preview text cell in the model's normal text colour: 16pt, or 32 for "big",
        /// bold when is_bold is "1". Any alignment other than left or right is centred. An empty
        /// preview value gives an empty block.
        /// </summary>
        private TextBlock CreateTextBlock(PrintTemplate info)
        {
            var txtBlock = new TextBlock();

            Brush fontColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(TicketModel.NormalTextForColor));
            txtBlock.FontSize = 16;
            if (info.text_font == "big") txtBlock.FontSize = 32;
            if (info.is_bold == "1") txtBlock.FontWeight = FontWeights.Bold;
            txtBlock.Foreground = fontColor;
            txtBlock.VerticalAlignment = VerticalAlignment.Center;

            if (info.text_align == "left") txtBlock.HorizontalAlignment = HorizontalAlignment.Left;
            else if (info.text_align == "right") txtBlock.HorizontalAlignment = HorizontalAlignment.Right;
            else
            {
                txtBlock.HorizontalAlignment = HorizontalAlignment.Center;
                txtBlock.TextAlignment = TextAlignment.Center;
            }
            if (!string.IsNullOrEmpty(info.preview_text_value))

            {
                Run run = new Run(info.preview_text_value);
                txtBlock.Inlines.Add(run);
            }

            return txtBlock;
        }

        /// <summary>
        /// Shows the template's image in grayscale at 160 wide. Decoding at 200 pixels wide limits
        /// memory for large uploads. An empty URL returns an Image with no source.
        /// </summary>
        private Image CreateImage(PrintTemplate info)
        {
            var image = new Image();
            if (!string.IsNullOrEmpty(info.text_value))
            {
                int pixelWidth = 160;
                image.Width = pixelWidth;
                image.Stretch = Stretch.Fill;
                image.HorizontalAlignment = HorizontalAlignment.Center;
                image.VerticalAlignment = VerticalAlignment.Center;
                var bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // text_value must be an absolute URI; a relative string makes the Uri constructor
                // throw UriFormatException.
                bitmapImage.UriSource = new Uri(info.text_value, UriKind.Absolute);
                bitmapImage.DecodePixelWidth = 200;

                bitmapImage.EndInit();
                var convertedBitmap = new FormatConvertedBitmap();
                convertedBitmap.BeginInit();
                convertedBitmap.Source = bitmapImage;
                convertedBitmap.DestinationFormat = PixelFormats.Gray32Float;
                convertedBitmap.EndInit();
                image.Source = convertedBitmap;
            }

            return image;
        }

        /// <summary>
        /// Preview placeholder for a code cell: a sample image from the view's resources, then an
        /// "NO:" caption with the template value. QR images are a fixed 160x160, and barcodes keep
        /// their natural size.
        /// </summary>
        private FrameworkElement CreateQrOrCodeImage(PrintTemplate info)
        {
            var stackPanel = new StackPanel
            {
                HorizontalAlignment = HorizontalAlignment.Center,
            };
            var txt = new TextBlock();

            Brush fontColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(TicketModel.NormalTextForColor));
            txt.FontSize = 18;
            txt.Foreground = fontColor;
            txt.HorizontalAlignment = HorizontalAlignment.Center;
            var image = new Image();
            if (info.type == "qrcode")
            {
                image.Width = 160;
                image.Height = 160;
                image.Stretch = Stretch.Fill;
                image.Source = (ImageSource)MainCtrl.Resources["qrcodetest"];
                stackPanel.Children.Add(image);

                txt.Text = "NO:" + info.text_value;

                stackPanel.Children.Add(txt);
            }
            else if (info.type == "barcode")
            {
                image.Stretch = Stretch.Fill;
                image.Margin = new Thickness(0, 0, 0, 0);
                image.Source = (ImageSource)MainCtrl.Resources["barcodetest"];
                stackPanel.Children.Add(image);

                txt.Text = "NO:" + info.text_value;

                stackPanel.Children.Add(txt);
            }
            return stackPanel;
        }

        /// <summary>
        /// Same as CreateQrOrCodeImage but without the caption. Contains is used so that
        /// "qrcodeOnly" and "barcodeOnly" match their base names.
        /// </summary>
        private FrameworkElement CreateQrOrCodeImageOnly(PrintTemplate info)
        {
            var stackPanel = new StackPanel
            {
                HorizontalAlignment = HorizontalAlignment.Center
            };
            var txt = new TextBlock();

            Brush fontColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(TicketModel.NormalTextForColor));
            txt.FontSize = 18;
            txt.Foreground = fontColor;
            txt.HorizontalAlignment = HorizontalAlignment.Center;
            var image = new Image();
            if (info.type.Contains("qrcode"))
            {
                image.Width = 160;
                image.Height = 160;
                image.Stretch = Stretch.Fill;
                image.Source = (ImageSource)MainCtrl.Resources["qrcodetest"];
                stackPanel.Children.Add(image);
            }
            else if (info.type.Contains("barcode"))
            {
                image.Stretch = Stretch.Fill;
                image.Margin = new Thickness(0, 0, 0, 0);
                image.Source = (ImageSource)MainCtrl.Resources["barcodetest"];
                stackPanel.Children.Add(image);
            }
            return stackPanel;
        }

        /// <summary>
        /// Dashed separator (2 on, 2 off). X2 of 2000 makes it reach across any preview width used
        /// here. The argument is not read.
        /// </summary>
        private Line CreateLine(PrintTemplate info)
        {
            Line line = new Line();
            line.Stroke = (Brush)Application.Current.Resources["TicketSettingContentDescForBrush"];
            line.StrokeThickness = 2;
            line.X1 = 0;
            line.X2 = 2000;
            line.StrokeDashArray = new DoubleCollection(new double[] { 2, 2 });
            line.VerticalAlignment = VerticalAlignment.Center;


            return line;
        }

        /// <summary>
        /// Blank-line marker drawn as "[", the localized blank-line label and "]" in the null-row
        /// colour. The bracket columns are fixed at 10 pixels and the label takes the rest.
        /// </summary>
        private FrameworkElement CreateSpaceLine(PrintTemplate info)
        {
            var grid = new Grid();

            if (!string.IsNullOrEmpty(info.describe_type) && info.describe_type == "bottomLine")
            {
                string[] arr = new string[] { "[", Lang.label_print_blank_line, "]" };
                for (int i = 0; i < arr.Length; i++)
                {
                    var cd = new ColumnDefinition();
                    if (i != 1)
                    {
                        cd.Width = new GridLength(10, GridUnitType.Pixel);
                    }
                    grid.ColumnDefinitions.Add(cd);
                    var txt = new TextBlock();
                    txt.Text = arr[i];
                    txt.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(TicketModel.NullRowTextForColor));
                    txt.FontSize = 20;
                    Grid.SetColumn(txt, i);
                    grid.Children.Add(txt);
                }
            }
            else
            {
                grid.Height = 10;
            }

            return grid;
        }

        /// <summary>
        /// Draws dashed line, text, dashed line in three columns. The middle column is sized to the
        /// measured text width plus 1. The text sits on a Canvas raised by half its height so that
        /// it straddles the line's vertical centre.
        /// </summary>
        private FrameworkElement CreateFitMinus(PrintTemplate info)
        {
            var grid = new Grid();
            grid.ShowGridLines = true;
            TextBlock txt = CreateTextBlock(info);
            var ft = MeasureTextWidth(info.preview_text_value, txt, txt.FontSize);
            grid.ColumnDefinitions.Add(new ColumnDefinition { });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(ft.Width + 1) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { });

            var line = CreateLine(info);
            line.StrokeDashArray = new DoubleCollection(new double[] { 2, 2 });
            Grid.SetColumn(line, 0);
            grid.Children.Add(line);

            var canvas = new Canvas
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
            };
            Canvas.SetTop(txt, -1 * ft.Height / 2);
            canvas.Children.Add(txt);

            Grid.SetColumn(canvas, 1);
            grid.Children.Add(canvas);

            line = CreateLine(info);
            line.StrokeDashArray = new DoubleCollection(new double[] { 2, 2 });
            Grid.SetColumn(line, 2);
            grid.Children.Add(line);
            return grid;
        }

        /// <summary>
        /// Measures the string with the text block's typeface and the given size. The caller uses
        /// the returned width and height for layout.
        /// </summary>
        private FormattedText MeasureTextWidth(string str, TextBlock ele, double fontSize)
        {
            var ft = new FormattedText(
                str,
                CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(ele.FontFamily, ele.FontStyle, ele.FontWeight, ele.FontStretch),
                fontSize,
                ele.Foreground);
            return ft;
        }

        /// <summary>
        /// Title font size: 34 for "big", 19 otherwise.
        /// </summary>
        private double GetBillTitleTextFontSize(string textFont)
        {
            double fontSize = 19;
            if (textFont == "big")
                fontSize = 34;
            return fontSize;
        }

        /// <summary>
        /// Opens the template browser for the current template id. On Yes the callback gets false
        /// before the chosen template is loaded and true afterwards, and the loaded state becomes
        /// the new baseline.
        /// </summary>
        public void ShowAllTemplate(Action<bool> callback)//展示打印模板
        {
            dialogService.ShowDialog(nameof(Setting_AllTemplateView), new DialogParameters($"no={TicketModel.PrintTemplateId}&type=print"), (dr) =>
            {
                if (dr.Result == ButtonResult.Yes)
                {
                    callback.Invoke(false);
                    logger.Info("ShowAllTemplateIn");
                    var name = dr.Parameters.GetValue<string>("name");
                    TicketModel.TicketTemplateText = name;
                    RefreshData();
                    curDataModelJson = JsonConvert.SerializeObject(TicketModel);
                    SetApplyProperty(true);
                    logger.Info("ShowAllTemplateOut");
                    callback.Invoke(true);
                }
                else
                {
                    // On any other result the whole screen is rebuilt through LoadData, which
                    // discards unsaved edits.
                    LoadData(MainCtrl);
                }
            });
        }

        #endregion

        private void AnimationShowTip()
        {
            TicketModel.ShowTip_Zero = true;
        }

        private void ShowSystemKeyMethod()
        {
            TouchKeyBoardHelper.OpenKeyBoardFun();
        }

        /// <summary>
        /// Raw header/footer JSON from the last RefreshData. It is the source SwitchCustomticket
        /// restores from.
        /// </summary>
        private string oldHeaderFooterInfo;

        /// <summary>
        /// A new row copies the last row's type and size with empty content, so several footer
        /// lines can be added in a row. An empty list starts with a header row of size "1".
        /// </summary>
        private void AddCustomticket()
        {
            if(TicketModel.HeaderFooterInfo.Count <= 0)
            {
                TicketModel.HeaderFooterInfo.Add(new Customize
                {
                    TicketType = "1",
                    Size = "1",
                });
            }
            else
            {
                var info = TicketModel.HeaderFooterInfo.Last();
                TicketModel.HeaderFooterInfo.Add(new Customize
                {
                    TicketType = info.TicketType,
                    Size = info.Size,
                    Content = "",
                });
            }

            // Hides the add button once ten rows exist.
            if(TicketModel.HeaderFooterInfo.Count >= 10)
            {
                TicketModel.IsShowAdd = false;
            }
        }

        /// <summary>
        /// Turning custom header/footer on with no rows adds one default header row and invokes the
        /// optional callback. Turning it off discards the edited rows and restores the server's
        /// rows from oldHeaderFooterInfo. In both cases the preview is redrawn.
        /// </summary>
        private void SwitchCustomticket(Action action)
        {
            if(TicketModel.Iscustomticketheaderfooter && TicketModel.HeaderFooterInfo.Count <= 0)
            {
                TicketModel.HeaderFooterInfo.Add(new Customize
                {
                    TicketType = "1",
                    Content = "",
                    Size = "1",
                });
                if(action != null)
                {
                    action();
                }
            }
            if(!TicketModel.Iscustomticketheaderfooter)
            {
                TicketModel.HeaderFooterInfo.Clear();
                if(!string.IsNullOrEmpty(oldHeaderFooterInfo))
                {
                    var infos = JsonConvert.DeserializeObject<HeaderFooterInfo>(oldHeaderFooterInfo).header_footer;
                    foreach (var item in infos)
                    {
                        TicketModel.HeaderFooterInfo.Add(new Customize
                        {
                            TicketType = item.ticket_type,
                            Content = item.content,
                            Size = item.size
                        });
                    }
                }
            }
            LoadBillTemplateData();
        }
    }
}
