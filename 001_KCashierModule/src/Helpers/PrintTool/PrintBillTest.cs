/*
 * Builds the ESC/POS command list for a test receipt from a payment payload and a ticket-settings
 * model. GetPrintData stores the settings, terminal id and derived line width on the inherited
 * fields. It then starts the list with an initialize command, hands the payload's prints and that
 * list to ResolvePrint, and ends with CutPaper. PrintItemInfo overrides the base item section and
 * lays out each order item in one to three lines, depending on the IsPrintCode, IsPrintOrgPrice
 * and IsPrintRow settings.
 */
using J.Core.Ioc;
using K.CashierModule.Models;
using K.Core.Tools;
using K.Model.Responses;
using K.Service.CommandPrint.EscPos;
using System.Collections.Generic;
using System.Linq;

namespace K.CashierModule.Helpers.PrintTool
{
    /// <summary>
    /// 小票票据测试
    /// </summary>
    public class PrintBillTest : PrintBase
    {
        public PrintBillTest(IContainerExtension contain) : base(contain)
        {
        }

        public List<EscPosCommand> GetPrintData(PayDataModel payDataModel, SmallTicketSettingModel ticketSetting)
        {
            // A null payload returns a new empty list without touching PosCommandData or the
            // stored settings, so neither an initialize nor a cut command is produced.
            if (payDataModel == null)
            {
                return new List<EscPosCommand>();
            }
            // The settings, terminal id and width are assigned before ResolvePrint, so anything
            // that reads these fields during that call sees this ticket's values. ticketSetting
            // must be non-null because its CharWidth is read a few lines below.
            this.ticketModel = ticketSetting;
            this.posId = payDataModel?.mac_no;
            PosCommandData = new List<EscPosCommand>
            {
               new EscPosInitialize()
            };
            this.charWidth = GetChartWidth(this.ticketModel.CharWidth);
            ResolvePrint(payDataModel.prints, this.PosCommandData);
            CutPaper();
            return PosCommandData;
        }

        /// <summary>
        /// 小票 商品信息 
        /// </summary>
        protected override void PrintItemInfo()
        {
            // A null or empty item list adds no lines at all.
            if (this.OrderInfoModel == null || this.OrderInfoModel.Count <= 0)
            {
                return;
            }
            int itemsWidth = GetChartWidth(this.ticketModel.CharWidth);
            // The name column gets whatever the quantity, price and total columns leave; for
            // example, a 48-character line whose three other columns sum to 26 leaves 22 for the
            // name.
            var name_width = itemsWidth - _ItemNumWidth - _ItemPriceWidth - _ItemTotalWidth;
            string content = string.Empty;

            var space_num = 8;

            // Both code and original price on: each item prints a full-width name line, then a
            // code/quantity/price/amount line, then a line with "原价:" and the original price.
            if (this.ticketModel.IsPrintCode && this.ticketModel.IsPrintOrgPrice)
            {
                foreach (PrintOrderItemInfoModel item in this.OrderInfoModel)
                {
                    var name = item.Name;
                    // With row numbering on, the row number and a dot are prefixed before
                    // truncation, so row 3 named Milk becomes "3.Milk".
                    if (this.ticketModel.IsPrintRow)
                    {
                        name = item.Row + "." + name;
                    }
                    // item.Name is overwritten on the shared OrderInfoModel entry, so the
                    // prefixed, truncated name stays on the item after this call.
                    item.Name = CommHelper.CutString(name, true, itemsWidth);
                    PosCommandData.Add(new EscPosPlainString(PrintHelper.FormatStr(item.Name, "left", itemsWidth, true, space_num, true)));
                    // In each multi-column line only the final amount segment passes true as the
                    // fourth FormatStr argument, as single-segment lines do; keep that pattern
                    // when adding or reordering columns.
                    content = PrintHelper.FormatStr(item.Code, "left", name_width, false, space_num, true) + PrintHelper.FormatStr(item.Qty, "right", _ItemNumWidth, false, space_num, false) + PrintHelper.FormatStr(item.Price, "right", _ItemPriceWidth, false, space_num, false) + PrintHelper.FormatStr(item.Amt, "right", _ItemTotalWidth, true, space_num, false);
                    PosCommandData.Add(new EscPosPlainString(content));
                    PosCommandData.Add(new EscPosPlainString(PrintHelper.FormatStr("原价:" + item.Org_price, "left", itemsWidth, true, space_num, true)));
                }
            }
            else
            if (!this.ticketModel.IsPrintCode && !this.ticketModel.IsPrintOrgPrice)
            {
                foreach (PrintOrderItemInfoModel item in this.OrderInfoModel)
                {
                    var name = item.Name;
                    if (this.ticketModel.IsPrintRow)
                    {
                        name = item.Row + "." + name;
                    }
                    item.Name = CommHelper.CutString(name, true, name_width);
                    content = PrintHelper.FormatStr(item.Name, "left", name_width, false, space_num, true) + PrintHelper.FormatStr(item.Qty, "right", _ItemNumWidth, false, space_num, false) + PrintHelper.FormatStr(item.Price, "right", _ItemPriceWidth, false, space_num, false) + PrintHelper.FormatStr(item.Amt, "right", _ItemTotalWidth, true, space_num, false);
                    PosCommandData.Add(new EscPosPlainString(content));
                }
            }
            else
            {
                foreach (PrintOrderItemInfoModel item in this.OrderInfoModel)
                {
                    var name = item.Name;
                    if (this.ticketModel.IsPrintRow)
                    {
                        name = item.Row + "." + name;
                    }
                    item.Name = CommHelper.CutString(name, true, itemsWidth);
                    PosCommandData.Add(new EscPosPlainString(PrintHelper.FormatStr(item.Name, "left", itemsWidth, true, 8, true)));
                    content = PrintHelper.FormatStr((this.ticketModel.IsPrintCode ? item.Code : "原价:" + item.Org_price), "left", name_width, false, space_num, true) + PrintHelper.FormatStr(item.Qty, "right", _ItemNumWidth, false, space_num, false) + PrintHelper.FormatStr(item.Price, "right", _ItemPriceWidth, false, space_num, false) + PrintHelper.FormatStr(item.Amt, "right", _ItemTotalWidth, true, space_num, false);
                    PosCommandData.Add(new EscPosPlainString(content));
                }
            }
        }
    }
}
