/*
 * Produces ESC/POS commands for reprints. One overload takes a reprint model, records its terminal
 * id and resolves its prints; the other resolves a raw JSON string. Both wrap the result between
 * an initialize command and CutPaper.
 */
using J.Core.Ioc;
using K.CashierModule.Models;
using K.Core.Tools;
using K.Model;
using K.Model.Responses;
using K.Service.CommandPrint.EscPos;
using Newtonsoft.Json;
using System.Collections.Generic;
using ZXing;
using ZXing.Common;

namespace K.CashierModule.Helpers.PrintTool
{
    /// <summary>
    /// 重打打印
    /// </summary>
    public class PrintRepeat : PrintBase
    {
        public PrintRepeat(IContainerExtension contain) : base(contain)
        {
        }

        public List<EscPosCommand> GetPrintData(ReprintOrderModel model)
        {
            this.posId = model?.mac_no;
            PosCommandData = new List<EscPosCommand>();
            PosCommandData.Add(new EscPosInitialize());
            ResolvePrint(model.prints, PosCommandData);
            CutPaper();
            return PosCommandData;
        }
        /// <summary>
        /// This overload does not assign posId, so it keeps whatever an earlier call on this
        /// instance set.
        /// </summary>
        public List<EscPosCommand> GetPrintData(string json)
        {
            PosCommandData = new List<EscPosCommand>();
            PosCommandData.Add(new EscPosInitialize());
            ResolvePrint(json, PosCommandData);
            CutPaper();
            return PosCommandData;
        }
    }
}
