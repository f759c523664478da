/*
 * Produces ESC/POS commands for return and refund slips. GetPrintData records the refund payload's
 * terminal id and resolves its prints. GetUnionPrintData resolves a JSON string and adds
 * PrintNullRow before CutPaper, which is the only difference between the two flows.
 */
using J.Core.Ioc;
using K.Core.Tools;
using K.Model.Responses;
using K.Service.CommandPrint.EscPos;
using System.Collections.Generic;

namespace K.CashierModule.Helpers.PrintTool
{
    /// <summary>
    /// 退货退款 打印小票
    /// </summary>
    public class PrintReturnRetail : PrintBase
    {
        public PrintReturnRetail(IContainerExtension contain) : base(contain)
        {
        }
        public List<EscPosCommand> GetPrintData(RefundPayDataModel model)
        {
            this.posId = model?.mac_no;

            this.PosCommandData = new List<EscPosCommand>();
            PosCommandData.Add(new EscPosInitialize());
            ResolvePrint(model.prints, PosCommandData);
            CutPaper();
            return PosCommandData;
        }

        public List<EscPosCommand> GetUnionPrintData(string json)
        {
            PosCommandData = new List<EscPosCommand>();
            PosCommandData.Add(new EscPosInitialize());
            ResolvePrint(json, PosCommandData);
            PrintNullRow();
            CutPaper();
            return PosCommandData;
        }
    }
}
