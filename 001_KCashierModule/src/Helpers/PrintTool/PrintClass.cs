/*
 * Turns a settlement payload into ESC/POS commands: an initialize command, whatever ResolvePrint
 * appends from the payload's prints, then CutPaper. A null payload yields an empty list, which is
 * also stored in PosCommandData.
 */
using J.Core.Ioc;
using K.Core.Tools;
using K.Model.Responses;
using K.Service.CommandPrint.EscPos;
using Newtonsoft.Json;
using System.Collections.Generic;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace K.CashierModule.Helpers.PrintTool
{
    /// <summary>
    /// 结算单打印小票
    /// </summary>
    public class PrintClass : PrintBase
    {
        public PrintClass(IContainerExtension contain) : base(contain)
        {
        }
        public List<EscPosCommand> GetPrintData(SettlementDataModel model)
        {
            this.PosCommandData = new List<EscPosCommand>();
            if (model == null)
            {
                return this.PosCommandData;
            }
            PosCommandData.Add(new EscPosInitialize());
            ResolvePrint(model.prints, this.PosCommandData);
            CutPaper();
            return this.PosCommandData;
        }
    }
}
