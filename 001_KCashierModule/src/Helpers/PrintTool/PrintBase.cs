/*
 * Turns a server print template into ESC/POS commands. ResolvePrint accepts a JSON string, a
 * JToken or any object, walks nested arrays recursively, and passes each object with print_infos
 * to row layout. A one-cell row is rendered by its type: rule, text, dashed title, barcode, QR
 * code, image or goods list. A row with several cells is split by weight into one padded text
 * line. The line width comes from the paper width in the local ticket settings loaded by the
 * constructor, and images become GS v 0 raster bytes.
 */
using J.Core.Ioc;
using K.CashierModule.Models;
using K.Model.Responses;
using K.Service.CommandPrint.EscPos;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;

namespace K.CashierModule.Helpers.PrintTool
{
    /// <summary>
    /// 小票打印基类：把服务端下发的打印模板（prints）排成 ESC/POS 指令
    /// </summary>
    /// <remarks>
    /// prints 的结构与小票设置预览相同：若干段，每段若干行，每行一个 PrintTemplateData，
    /// 其 print_infos 是这一行的各栏（按 weight 分宽）。
    /// </remarks>
    public class PrintBase
    {
        #region 字段

        /// <summary>
        /// 本次要发往打印机的指令
        /// </summary>
        protected List<EscPosCommand> PosCommandData = new List<EscPosCommand>();

        /// <summary>
        /// 机号
        /// </summary>
        protected string posId;

        /// <summary>
        /// 一行的字符格数（58mm 纸 32，80mm 纸 48）
        /// </summary>
        protected int charWidth = 32;

        /// <summary>
        /// 商品明细的数量、单价、小计栏宽
        /// </summary>
        protected int _ItemNumWidth = 6;
        /// <summary>
        /// With 32 columns the name column gets 32 − 6 − 8 − 8 = 10 cells; with 48 columns it gets
        /// 26.
        /// </summary>
        protected int _ItemPriceWidth = 8;
        protected int _ItemTotalWidth = 8;

        /// <summary>
        /// 本机小票设置
        /// </summary>
        protected SmallTicketSettingModel ticketModel;

        /// <summary>
        /// 模板中商品明细行（type 为 goods 的栏）带来的商品
        /// </summary>
        protected List<PrintOrderItemInfoModel> OrderInfoModel;

        #endregion

        public PrintBase(IContainerExtension contain)
        {
            // If no settings can be loaded, this falls back to 58 mm paper and 3 blank rows.
            ticketModel = new BillSettingHelper(contain).LoadSetting() ?? new SmallTicketSettingModel { CharWidth = "58", NullRowCount = 3 };
            charWidth = GetChartWidth(ticketModel.CharWidth);
        }

        /// <summary>
        /// 纸宽（58、80）换成一行字符格数
        /// </summary>
        protected int GetChartWidth(string paperWidth)
        {
            // "80" gives 48 and "58" gives 32. Anything from 76 up counts as wide paper; anything
            // smaller or unparseable gives 32.
            return int.TryParse(paperWidth, out int width) && width >= 76 ? 48 : 32;
        }

        #region 模板解析

        /// <summary>
        /// 解析打印模板，把各行指令加到 commands；prints 可以是 JSON 字符串或已解析的对象
        /// </summary>
        protected void ResolvePrint(object prints, List<EscPosCommand> commands)
        {
            JToken token;
            // A null template, or a blank string, adds nothing.
            if (prints == null)
            {
                return;
            }
            if (prints is JToken t)
            {
                token = t;
            }
            else if (prints is string json)
            {
                if (string.IsNullOrWhiteSpace(json))
                {
                    return;
                }
                token = JToken.Parse(json);
            }
            else
            {
                // Any other object is turned into a JToken with Json.NET.
                token = JToken.FromObject(prints);
            }
            // PosCommandData is pointed at the caller's list so every Add below lands there. The
            // finally block restores it even when parsing throws.
            var old = PosCommandData;
            PosCommandData = commands;
            try
            {
                ResolveToken(token);
            }
            finally
            {
                PosCommandData = old;
            }
        }

        private void ResolveToken(JToken token)
        {
            // Sections and rows may be nested arrays at any depth; they are flattened in order.
            if (token is JArray array)
            {
                foreach (var item in array)
                {
                    ResolveToken(item);
                }
            }
            else if (token is JObject obj && obj["print_infos"] != null)
            {
                var row = obj.ToObject<PrintTemplateData>();
                // An empty print_infos list adds nothing.
                if (row?.print_infos != null && row.print_infos.Count > 0)
                {
                    ResolveRow(row.print_infos);
                }
            }
        }

        /// <summary>
        /// 一行：一栏时按类型输出，多栏时按 weight 分宽拼成一行文字
        /// </summary>
        private void ResolveRow(List<PrintTemplate> cells)
        {
            if (cells.Count == 1)
            {
                ResolveCell(cells[0]);
                return;
            }
            // A weight that is non-numeric, zero or negative counts as 1.
            var weights = cells.Select(c => double.TryParse(c.weight, out double w) && w > 0 ? w : 1).ToList();
            var total = weights.Sum();
            // If any cell is big, the whole line's character budget is halved.
            var big = cells.Any(c => c.text_font == "big");
            int lineWidth = big ? charWidth / 2 : charWidth;
            string line = string.Empty;
            int used = 0;
            for (int i = 0; i < cells.Count; i++)
            {
                // 最后一栏取剩下的宽度，免得四舍五入后整行超宽或不齐
                int width = i == cells.Count - 1 ? lineWidth - used : (int)(lineWidth * weights[i] / total);
                used += width;
                line += PrintHelper.FormatStr(cells[i].text_value, cells[i].text_align, width, i == cells.Count - 1, 8, i != cells.Count - 1);
            }
            // The whole joined line takes its font settings from the first cell only.
            AddText(line, cells[0]);
        }

        private void ResolveCell(PrintTemplate cell)
        {
            switch (cell.type)
            {
                case "line":
                    PosCommandData.Add(new EscPosPlainString(new string('-', charWidth) + Environment.NewLine));
                    break;
                case "text":
                    // A bottomLine text cell prints just an empty line, whatever its text_value.
                    if (cell.describe_type == "bottomLine")
                    {
                        PosCommandData.Add(new EscPosPlainString(Environment.NewLine));
                    }
                    else
                    {
                        // Big text uses double-width characters, so only half as many fit on a
                        // line.
                        int width = cell.text_font == "big" ? charWidth / 2 : charWidth;
                        AddText(PrintHelper.FormatStr(cell.text_value, cell.text_align, width, true), cell);
                    }
                    break;
                case "fit_minus":
                    {
                        // 文字居中，两边用虚线补满
                        string text = cell.text_value ?? string.Empty;
                        // rest is the number of cells left after the text, as measured by StrLen.
                        // With 32 columns and a length of 12, rest is 20: 10 dashes on each side.
                        // If rest is 21, the right side gets the extra one, and text wider than
                        // the line gets no dashes.
                        int rest = Math.Max(0, charWidth - K.Core.Tools.CommHelper.StrLen(text));
                        PosCommandData.Add(new EscPosPlainString(new string('-', rest / 2) + text + new string('-', rest - rest / 2) + Environment.NewLine));
                    }
                    break;
                case "barcode":
                case "barcodeOnly":
                    if (!string.IsNullOrEmpty(cell.text_value))
                    {
                        // The barcode is drawn at 384×96 pixels. Both an EscPosImage and the
                        // raster command built from the same bitmap are appended, before the
                        // bitmap is disposed.
                        using (Bitmap bitmap = GenerateImageByCode(cell.text_value, 384, 96))
                        {
                            PosCommandData.Add(new EscPosImage(K.Core.Tools.CommHelper.ImageToByteArray(bitmap), cell.text_value));
                            PosCommandData.Add(GetPrintByteDataFromImage(bitmap));
                        }
                        // Plain "barcode" also prints the code as centred text underneath;
                        // "barcodeOnly" stops at the image.
                        if (cell.type == "barcode")
                        {
                            PosCommandData.Add(new EscPosPlainString(PrintHelper.FormatStr(cell.text_value, "center", charWidth, true)));
                        }
                    }
                    break;
                case "qrcode":
                case "qrcodeOnly":
                    if (!string.IsNullOrEmpty(cell.text_value))
                    {
                        using (Bitmap bitmap = CreateQRCode(cell.text_value, 240, 240))
                        {
                            PosCommandData.Add(new EscPosImage(K.Core.Tools.CommHelper.ImageToByteArray(bitmap), cell.text_value));
                            PosCommandData.Add(GetPrintByteDataFromImage(bitmap));
                        }
                        // Plain "qrcode" adds the content centred underneath with an "NO:" prefix;
                        // "qrcodeOnly" does not.
                        if (cell.type == "qrcode")
                        {
                            PosCommandData.Add(new EscPosPlainString(PrintHelper.FormatStr("NO:" + cell.text_value, "center", charWidth, true)));
                        }
                    }
                    break;
                case "image":
                    if (!string.IsNullOrEmpty(cell.text_value))
                    {
                        // The image is scaled to fit within 300×300. A null result, when the image
                        // cannot be read, adds nothing.
                        using (Bitmap bitmap = ReadImageFile(cell.text_value, 300, 300))
                        {
                            if (bitmap != null)
                            {
                                PosCommandData.Add(new EscPosImage(K.Core.Tools.CommHelper.ImageToByteArray(bitmap), ""));
                                PosCommandData.Add(GetPrintByteDataFromImage(bitmap));
                            }
                        }
                    }
                    break;
                case "goods":
                    // 商品明细：text_value 是商品列表（JSON）
                    OrderInfoModel = string.IsNullOrEmpty(cell.text_value) ? null : JsonConvert.DeserializeObject<List<PrintOrderItemInfoModel>>(cell.text_value);
                    PrintItemInfo();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 按栏的字体设置输出一段文字，输出后恢复普通字体
        /// </summary>
        private void AddText(string text, PrintTemplate cell)
        {
            // Big takes priority over double height, and bold is combined with either.
            TextStyle style = TextStyle.NORMAL;
            ChinestTextStyle chineseStyle = ChinestTextStyle.NORMAL;
            if (cell.text_font == "big")
            {
                style = TextStyle.DOUBLE_WIDTH_HEIGHT;
                chineseStyle = ChinestTextStyle.DOUBLE_WIDTH_HEIGHT;
            }
            else if (cell.is_double_height == "1")
            {
                style = TextStyle.DOUBLE_HEIGHT;
                chineseStyle = ChinestTextStyle.DOUBLE_HEIGHT;
            }
            if (cell.is_bold == "1")
            {
                style |= TextStyle.FontBold;
            }
            // Style commands are only sent when something differs from normal, and they are reset
            // afterwards so the next text starts in the normal style.
            bool styled = style != TextStyle.NORMAL || chineseStyle != ChinestTextStyle.NORMAL;
            if (styled)
            {
                PosCommandData.Add(new EscPosSetTextStyle(style));
                PosCommandData.Add(new EscPosSetChineseTextStyle(chineseStyle));
            }
            PosCommandData.Add(new EscPosPlainString(text));
            if (styled)
            {
                PosCommandData.Add(new EscPosSetTextStyle(TextStyle.NORMAL));
                PosCommandData.Add(new EscPosSetChineseTextStyle(ChinestTextStyle.NORMAL));
            }
        }

        /// <summary>
        /// 小票 商品信息：品名、数量、单价、小计一行
        /// </summary>
        protected virtual void PrintItemInfo()
        {
            if (this.OrderInfoModel == null || this.OrderInfoModel.Count <= 0)
            {
                return;
            }
            var name_width = charWidth - _ItemNumWidth - _ItemPriceWidth - _ItemTotalWidth;
            foreach (PrintOrderItemInfoModel item in this.OrderInfoModel)
            {
                // The name column is left-aligned and the quantity, price and amount columns are
                // right-aligned, with the widths set by the fields.
                string content = PrintHelper.FormatStr(item.Name, "left", name_width, false, 8, true)
                    + PrintHelper.FormatStr(item.Qty, "right", _ItemNumWidth, false)
                    + PrintHelper.FormatStr(item.Price, "right", _ItemPriceWidth, false)
                    + PrintHelper.FormatStr(item.Amt, "right", _ItemTotalWidth, true);
                PosCommandData.Add(new EscPosPlainString(content));
            }
        }

        #endregion

        #region 走纸、切纸

        /// <summary>
        /// 空白行（走纸），行数取小票设置的空行数
        /// </summary>
        protected void PrintNullRow()
        {
            // If there are no settings, 3 rows are fed; a count of 0 feeds none.
            int count = ticketModel?.NullRowCount ?? 3;
            for (int i = 0; i < count; i++)
            {
                PosCommandData.Add(new EscPosLineFeed());
            }
        }

        /// <summary>
        /// 走纸并半切 GS V 66 0
        /// </summary>
        protected void CutPaper()
        {
            PosCommandData.Add(new EscPosRawData(new byte[] { 0x1D, 0x56, 0x42, 0x00 }));
        }

        #endregion

        #region 图片

        protected Bitmap GenerateImageByCode(string content, int width = 400, int height = 100)
        {
            return PrintUtil.GenerateImageByCode(content, width, height);
        }

        protected Bitmap CreateQRCode(string content, int width = 400, int height = 100)
        {
            return PrintUtil.CreateQRCode(content, width, height);
        }

        /// <summary>
        /// 读网络或本地图片，按比例缩到 width×height 以内；读不到时返回 null
        /// </summary>
        protected Bitmap ReadImageFile(string url, int width, int height)
        {
            try
            {
                byte[] data;
                // Anything starting with "http" (https included) is downloaded. Anything else must
                // be an existing local file, or null is returned.
                if (url.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                {
                    using (var client = new WebClient())
                    {
                        data = client.DownloadData(url);
                    }
                }
                else if (File.Exists(url))
                {
                    data = File.ReadAllBytes(url);
                }
                else
                {
                    return null;
                }
                using (var ms = new MemoryStream(data))
                using (var image = Image.FromStream(ms))
                {
                    // Scale is capped at 1, so small images are never enlarged. For example,
                    // 600×200 into 300×300 gives min(0.5, 1.5) = 0.5, which is 300×100. Max(1, …)
                    // keeps each side at least one pixel.
                    double scale = Math.Min(1.0, Math.Min((double)width / image.Width, (double)height / image.Height));
                    return new Bitmap(image, Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
                }
            }
            catch (Exception)
            {
                // Any download or decoding error gives null, and the caller then skips the image.
                return null;
            }
        }

        /// <summary>
        /// 图片转成 ESC/POS 光栅位图指令 GS v 0（深色点打印）
        /// </summary>
        protected EscPosCommand GetPrintByteDataFromImage(Bitmap bitmap)
        {
            // Eight pixels per byte, rounded up: a width of 300 needs 38 bytes, and the last 4
            // bits of each row are padding.
            int widthBytes = (bitmap.Width + 7) / 8;
            int height = bitmap.Height;
            // The header is GS v 0 in normal mode, followed by the width in bytes and the height
            // in dots, each as a low byte and a high byte. A height of 300 is sent as 44, 1.
            var data = new List<byte> { 0x1D, 0x76, 0x30, 0x00, (byte)(widthBytes % 256), (byte)(widthBytes / 256), (byte)(height % 256), (byte)(height / 256) };
            for (int y = 0; y < height; y++)
            {
                for (int xb = 0; xb < widthBytes; xb++)
                {
                    byte b = 0;
                    for (int bit = 0; bit < 8; bit++)
                    {
                        int x = xb * 8 + bit;
                        if (x < bitmap.Width)
                        {
                            var c = bitmap.GetPixel(x, y);
                            // A dot is printed when the pixel is mostly opaque and its weighted
                            // brightness (0.299 R + 0.587 G + 0.114 B) is below 128. Transparent
                            // pixels stay blank.
                            if (c.A > 127 && (c.R * 299 + c.G * 587 + c.B * 114) / 1000 < 128)
                            {
                                // The most significant bit is the leftmost pixel of the group of
                                // eight.
                                b |= (byte)(0x80 >> bit);
                            }
                        }
                    }
                    data.Add(b);
                }
            }
            return new EscPosRawData(data.ToArray());
        }

        #endregion
    }
}
