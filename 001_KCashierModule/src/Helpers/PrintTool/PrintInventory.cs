/*
 * Builds the sales-statistics receipt. GetPrintData resets PosCommandData, adds an initialize
 * command, passes the payload's prints to ResolvePrint and finishes with CutPaper. The
 * PrintItemInfo override formats order items in one or two lines, depending on whether the ticket
 * settings ask for item codes.
 */
using J.Core.Ioc;
using K.CashierModule.Models;
using K.Core.Tools;
using K.Model.Responses;
using K.Service.CommandPrint.EscPos;
using System;
using System.Collections.Generic;

namespace K.CashierModule.Helpers.PrintTool
{
    /// <summary>
    /// 销售统计 小票打印
    /// </summary>
    public class PrintInventory : PrintBase
    {
        public PrintInventory(IContainerExtension contain) : base(contain)
        {
        }
        public List<EscPosCommand> GetPrintData(InventoryInfoModel payDataModel)
        {
            this.PosCommandData = new List<EscPosCommand>();
            PosCommandData.Add(new EscPosInitialize());
            ResolvePrint(payDataModel.prints, this.PosCommandData);
            CutPaper();
            return this.PosCommandData;
        }
        /// <summary>
        /// 小票 商品信息 
        /// </summary>
        protected override void PrintItemInfo()
        {
            // Nothing is added when the item list is null or empty.
            if (this.OrderInfoModel == null || this.OrderInfoModel.Count <= 0)
            {
                return;
            }
            // ticketModel is read from inherited state; GetPrintData in this class does not assign
            // it.
            int itemsWidth = GetChartWidth(this.ticketModel.CharWidth);
            // The name column gets the line width minus the quantity, price and total column
            // widths.
            var name_width = itemsWidth - _ItemNumWidth - _ItemPriceWidth - _ItemTotalWidth;
            string content = string.Empty;

            var space_num = 8;

            // Without codes, each item is a single line of name, quantity, price and amount.
            if (!ticketModel.IsPrintCode)
            {
                foreach (PrintOrderItemInfoModel item in this.OrderInfoModel)
                {
                    // item.Name is replaced on the shared list entry with its truncated form, so
                    // the change outlives this call.
                    item.Name = CommHelper.CutString(item.Name, true, itemsWidth);
                    content = PrintHelper.FormatStr(item.Name, "left", name_width, false, space_num, true) + PrintHelper.FormatStr(item.Qty, "right", _ItemNumWidth, false, space_num, false) + PrintHelper.FormatStr(item.Price, "right", _ItemPriceWidth, false, space_num, false) + PrintHelper.FormatStr(item.Amt, "right", _ItemTotalWidth, true, space_num, false);
                    PosCommandData.Add(new EscPosPlainString(content));
                }
            }
            else
            {
                // With codes, the name gets its own full-width line, and the code takes the name
                // column on the second line.
                foreach (PrintOrderItemInfoModel item in this.OrderInfoModel)
                {
                    item.Name = CommHelper.CutString(item.Name, true, itemsWidth);
                    PosCommandData.Add(new EscPosPlainString(PrintHelper.FormatStr(item.Name, "left", itemsWidth, true, 8, true)));
                    content = PrintHelper.FormatStr(item.Code, "left", name_width, false, space_num, true) + PrintHelper.FormatStr(item.Qty, "right", _ItemNumWidth, false, space_num, false) + PrintHelper.FormatStr(item.Price, "right", _ItemPriceWidth, false, space_num, false) + PrintHelper.FormatStr(item.Amt, "right", _ItemTotalWidth, true, space_num, false);
                    PosCommandData.Add(new EscPosPlainString(content));
                }
            }
        }
    }
}
