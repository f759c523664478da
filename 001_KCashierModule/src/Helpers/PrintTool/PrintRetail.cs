/*
 * Builds ESC/POS command lists for retail slips: sales, recharge, store, exchange and card-refund
 * reprints, plus several JSON-driven slips. Each public method replaces PosCommandData with a
 * fresh list that starts with an initialize command, lets ResolvePrint append the payload's
 * prints, and ends with CutPaper. Only the methods taking a PayDataModel assign posId from its
 * mac_no; the others leave posId as an earlier call set it. The cook, integral and card-refund
 * slips skip ResolvePrint for an empty string and reset both text styles to normal before the cut.
 */
using J.Core.Ioc;
using K.CashierModule.Models;
using K.Core.Tools;
using K.Model.Responses;
using K.Service.CommandPrint.EscPos;
using Newtonsoft.Json;
using System.Collections.Generic;
using ZXing;
using ZXing.Common;

namespace K.CashierModule.Helpers.PrintTool
{
    /// <summary>
    /// 收银开票 零售小票打印格式
    /// </summary>
    public class PrintRetail : PrintBase
    {
        public PrintRetail(IContainerExtension contain) : base(contain)
        {
        }

        public List<EscPosCommand> GetPrintData(PayDataModel payDataModel)
        {
            // The null-conditional only protects this assignment; the payload must still be
            // non-null because its prints are read directly two lines below.
            this.posId = payDataModel?.mac_no;
            PosCommandData = new List<EscPosCommand>();
            PosCommandData.Add(new EscPosInitialize());
            ResolvePrint(payDataModel.prints, PosCommandData);
            CutPaper();
            return PosCommandData;
        }
        public List<EscPosCommand> GetTestPrintData()
        {
            // Returns just the initialize command, with no content and no cut.
            PosCommandData = new List<EscPosCommand>();
            PosCommandData.Add(new EscPosInitialize());


            return PosCommandData;
        }

        /// <summary>
        /// 重打发票 
        /// </summary>
        public List<EscPosCommand> GetStorePrintData(reprintStoreOrderDataModel payDataModel)
        {
            PosCommandData = new List<EscPosCommand>();
            PosCommandData.Add(new EscPosInitialize());

            ResolvePrint(payDataModel.prints, PosCommandData);
            CutPaper();
            return PosCommandData;
        }
        /// <summary>
        /// 换货重打发票
        /// </summary>
        /// <param name="exChangeOrderDataModel"></param>
        /// <returns></returns>
        public List<EscPosCommand> GetExChangeOrderPrintData(ReprintExChangeOrderDataModel exChangeOrderDataModel)
        {
            // Like the other model-based methods, this needs a non-null model, since its prints
            // are read without a check.
            PosCommandData = new List<EscPosCommand>();
            PosCommandData.Add(new EscPosInitialize());

            ResolvePrint(exChangeOrderDataModel.prints, PosCommandData);
            CutPaper();
            return PosCommandData;
        }
        /// <summary>
        /// 换卡重打发票
        /// </summary>
        /// <param name="refundCardDataModel"></param>
        /// <returns></returns>
        public List<EscPosCommand> GetRefundCardOrderPrintData(ReprintRefundCardDataModel refundCardDataModel)
        {
            PosCommandData = new List<EscPosCommand>();
            PosCommandData.Add(new EscPosInitialize());

            ResolvePrint(refundCardDataModel.prints, PosCommandData);
            CutPaper();
            return PosCommandData;
        }

        /// <summary>
        /// 打印充值小票
        /// </summary>
        /// <param name="payDataModel"></param>
        /// <param name="isRepeat"></param>
        /// <returns></returns>
        public List<EscPosCommand> GetPrintRechargeData(PayDataModel payDataModel, bool isRepeat = false)
        {
            this.posId = payDataModel?.mac_no;
            PosCommandData = new List<EscPosCommand>();
            PosCommandData.Add(new EscPosInitialize());
            ResolvePrint(payDataModel.prints, PosCommandData);
            CutPaper();
            return PosCommandData;
        }
        public List<EscPosCommand> GetCookData(string json)
        {
            PosCommandData = new List<EscPosCommand>();
            PosCommandData.Add(new EscPosInitialize());
            // A null or empty json skips resolution, so the slip holds only the initialize
            // command, the style resets and the cut.
            if (!string.IsNullOrEmpty(json))
                ResolvePrint(json, this.PosCommandData);
            // Both the Latin and Chinese text styles are set back to NORMAL after the content, so
            // the job ends in normal style whatever the resolved content selected.
            PosCommandData.Add(new EscPosSetTextStyle(TextStyle.NORMAL));
            PosCommandData.Add(new EscPosSetChineseTextStyle(ChinestTextStyle.NORMAL));
            CutPaper();

            return PosCommandData;
        }

        public List<EscPosCommand> GetSLTPrintData(string json)
        {
            PosCommandData = new List<EscPosCommand>();
            PosCommandData.Add(new EscPosInitialize());
            ResolvePrint(json, PosCommandData);
            CutPaper();
            return PosCommandData;
        }

        public List<EscPosCommand> GetChangeIntegralData(string json)
        {
            PosCommandData = new List<EscPosCommand>();
            PosCommandData.Add(new EscPosInitialize());
            // Same empty-string guard and style reset as GetCookData.
            if (!string.IsNullOrEmpty(json))
                ResolvePrint(json, PosCommandData);
            PosCommandData.Add(new EscPosSetTextStyle(TextStyle.NORMAL));
            PosCommandData.Add(new EscPosSetChineseTextStyle(ChinestTextStyle.NORMAL));
            CutPaper();

            return PosCommandData;
        }
        /// <summary>
        /// 退卡流水小票
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public List<EscPosCommand> GetRefundCardOrderData(string json)
        {
            PosCommandData = new List<EscPosCommand>();
            PosCommandData.Add(new EscPosInitialize());
            // Same empty-string guard and style reset as GetCookData, for the card-refund record
            // slip.
            if (!string.IsNullOrEmpty(json))
                ResolvePrint(json, PosCommandData);
            PosCommandData.Add(new EscPosSetTextStyle(TextStyle.NORMAL));
            PosCommandData.Add(new EscPosSetChineseTextStyle(ChinestTextStyle.NORMAL));
            CutPaper();

            return PosCommandData;
        }
    }

}
