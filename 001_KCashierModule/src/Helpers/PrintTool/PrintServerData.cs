/*
 * Passes whatever prints object the caller supplies, unchanged, to ResolvePrint between an
 * initialize command and CutPaper, and returns the new PosCommandData list.
 */
using J.Core.Ioc;
using K.Core.Tools;
using K.Service.CommandPrint.EscPos;
using System.Collections.Generic;

namespace K.CashierModule.Helpers.PrintTool
{
    public class PrintServerData : PrintBase
    {
        public PrintServerData(IContainerExtension contain) : base(contain)
        {
        }
        public List<EscPosCommand> GetPrintData(object prints)
        {
            PosCommandData = new List<EscPosCommand>();
            PosCommandData.Add(new EscPosInitialize());
            ResolvePrint(prints, PosCommandData);
            CutPaper();
            return PosCommandData;
        }
    }
}
