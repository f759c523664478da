/*
 * Renders a stored layout template into ESC/POS commands for a take slip. GetPrintData may first
 * write a header with the copy number and print count, then walks each layout row. For each row it
 * deserializes the content JSON into components and emits text, barcode, QR code, divider or
 * picture commands. Text components are formatted by GetTextPosCommand and buffered in a local
 * string until the row's last component or the next non-text component. The slip finishes with
 * PrintNullRow and CutPaper.
 */
using J.Core.Ioc;
using K.Core.Tools;
using K.Model.Responses;
using K.Service.CommandPrint.EscPos;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace K.CashierModule.Helpers.PrintTool
{
    /// <summary>
    /// 换货单 打印小票
    /// </summary>
    public class PrintTake : PrintBase
    {
        /// <summary>
        /// True when the current component is the last in its layout row; the buffered text line is
        /// flushed then, or earlier before a non-text component.
        /// </summary>
        bool isbr = true;
        public PrintTake(IContainerExtension containerExtension) : base(containerExtension)
        {
        }
        public List<EscPosCommand> GetPrintData(TakePrintTemplateDataModel model, string printno, string printnum,string isRepair="")
        {
            PosCommandData = new List<EscPosCommand>();
            // The header appears only when the template's printNum is non-empty, but the copy
            // number it shows comes from the printnum argument.
            if (!string.IsNullOrEmpty(model.printNum))
            {
                if (string.IsNullOrEmpty(printno))
                {
                    printno = "1";
                }
                // printno holds the previous print count and is incremented for display: null or
                // empty becomes "1" and then "2", and "3" becomes "4". A non-numeric value makes
                // Convert.ToInt32 throw a FormatException.
                printno = (Convert.ToInt32(printno) + 1).ToString();
                if (string.IsNullOrEmpty(isRepair))
                {
                    // charWidth is used as inherited; this method does not set it.
                    PosCommandData.Add(new EscPosPlainString(PrintHelper.FormatStr("第" + printnum + "联,第" + printno + "次打印", "center", charWidth, true, 8, false)));
                }
                else
                {
                    PosCommandData.Add(new EscPosPlainString(PrintHelper.FormatStr("第" + printnum + "联,第" + printno + "次打印(" + isRepair + ")", "center", charWidth, true, 8, false)));
                }
            }
            foreach (var item in model.layouts)
            {
                // info is declared per layout row, and each row's last component either flushes it
                // or follows a flush, so no text carries from one row into the next.
                string info = string.Empty;
                // A content of JSON null deserializes to null, and the pattern match skips the
                // row; malformed JSON throws from Newtonsoft.
                if (JsonConvert.DeserializeObject<List<TaskPrintLayoutContent>>(item.content) is List<TaskPrintLayoutContent> contents)
                {
                    for (int j = 0; j < contents.Count; j++)
                    {
                        // Only the last index sets isbr: with three components, j = 0 and 1 give
                        // false and j = 2 gives true.
                        if (contents.Count - j <= 1)
                        {
                            isbr = true;
                        }
                        else
                        {
                            isbr = false;
                        }

                        var content = contents[j];
                        // Buffered text is written with a line break before any non-text
                        // component, so barcodes, QR codes, dividers and pictures start on their
                        // own line. An unknown or null componentType also triggers this flush.
                        if (content.componentType != "text" && !string.IsNullOrEmpty(info))
                        {
                            PosCommandData.Add(new EscPosPlainString(info + "\r\n"));
                            info = string.Empty;
                        }
                        switch (content.componentType)
                        {
                            case "text":

                                // Consecutive text components in one row are concatenated in info
                                // and written as a single string.
                                info += GetTextPosCommand(content, isbr);

                                if (isbr)
                                {
                                    // Text buffered from earlier components is flushed here when
                                    // the row's last component is text.
                                    PosCommandData.Add(new EscPosPlainString(info));
                                    info = string.Empty;
                                }

                                break;
                            case "barcode":
                                // The barcode is rendered at 384 by 96 pixels and added both as an
                                // EscPosImage with bytes from CommHelper.ImageToByteArray and as
                                // the command from GetPrintByteDataFromImage. The code text is
                                // then printed centered beneath it, and the bitmap is disposed
                                // only after all three commands are built.
                                using (Bitmap bitmap = GenerateImageByCode(content.content, 384, 96))
                                {
                                    PosCommandData.Add(new EscPosImage(CommHelper.ImageToByteArray(bitmap), content.content));
                                    PosCommandData.Add(GetPrintByteDataFromImage(bitmap));
                                    PosCommandData.Add(new EscPosPlainString(PrintHelper.FormatStr(content.content ?? "", "center", charWidth, true, 8, false)));
                                }
                                break;
                            case "qrcode":
                                // QR codes are rendered at 240 by 240 pixels and, unlike barcodes,
                                // get no text caption.
                                using (Bitmap bitmap = CreateQRCode(content.content, 240, 240))
                                {
                                    PosCommandData.Add(new EscPosImage(CommHelper.ImageToByteArray(bitmap), ""));
                                    PosCommandData.Add(GetPrintByteDataFromImage(bitmap));
                                }
                                break;
                            case "splitLine":
                                // The divider is exactly charWidth dashes followed by CRLF.
                                string line = new string('-', charWidth) + "\r\n";
                                PosCommandData.Add(new EscPosPlainString(line));
                                break;
                            case "picture":
                                if (!string.IsNullOrEmpty(content.url))
                                {
                                    // Pictures without a url are skipped. A null bitmap from
                                    // ReadImageFile adds nothing, because a using block accepts
                                    // null without throwing.
                                    using (Bitmap bitmap = ReadImageFile(content.url, 300, 300))
                                    {
                                        if (bitmap != null)
                                        {
                                            PosCommandData.Add(new EscPosImage(CommHelper.ImageToByteArray(bitmap), ""));
                                            PosCommandData.Add(GetPrintByteDataFromImage(bitmap));
                                        }
                                    }
                                }

                                break;
                            default:
                                break;
                        }
                    }
                }

            }

            // PrintNullRow and then CutPaper close the slip after every row has been emitted.
            PrintNullRow();
            CutPaper();
            return PosCommandData;
        }

        /// <summary>
        /// 文本组件
        /// </summary>
        /// <param name="content"></param>
        /// <param name="isbr"></param>
        /// <returns></returns>
        public string GetTextPosCommand(TaskPrintLayoutContent content, bool isbr = true)
        {
            StringBuilder sb = new StringBuilder();

            // Any fontSize other than "normal", null included, selects double-height Chinese text.
            // The style command goes into PosCommandData at once while the text goes back to the
            // caller, so in a row of several text components every style command lands before the
            // joined line.
            if (content.fontSize != "normal")
            {
                PosCommandData.Add(new EscPosSetChineseTextStyle(ChinestTextStyle.DOUBLE_HEIGHT));
            }
            else
            {
                PosCommandData.Add(new EscPosSetChineseTextStyle(ChinestTextStyle.NORMAL));
            }
            // The field name is prefixed only when hideFieldName is exactly the string "false";
            // null or any other value leaves it out.
            if (content.hideFieldName == "false")
            {
                sb.Append(content.fieldName);
            }

            sb.Append(content.content);

            int width = charWidth;

            // The width is weight percent of charWidth, truncated: with charWidth 48 and weight
            // 33, 48 / 100 * 33 = 15.84, which gives 15. A non-numeric weight leaves weight at 0
            // after TryParse, so the width becomes 0.
            if (!string.IsNullOrEmpty(content.weight))
            {
                int weight = 100;
                int.TryParse(content.weight, out weight);
                width = (int)(charWidth / (new decimal(100)) * weight);     //根据权重计算字符宽度
            }

            int spacenum = 8;

            // The caller's isbr is forwarded as FormatStr's fourth argument, and a null textAlign
            // is passed as an empty string.
            return PrintHelper.FormatStr(sb.ToString() ?? "", content.textAlign ?? "", width, isbr, spacenum, false);

        }
    }
}
