/*
 * Printer-setting data as six string properties with the same names as ShowPrintSettingData; the
 * types are unrelated, so edits to one do not carry over to the other.
 */
namespace K.Model.Responses
{
   public class SetPrinterSettingDataModel
    {
        /// <summary>
        /// 打印间隔时间
        /// </summary>
        public string print_interval { get; set; }

        /// <summary>
        /// 二维码编码方式
        /// </summary>
        public string text_print { get; set; }

        /// <summary>
        /// 是否打印取单号
        /// </summary>
        public string print_pick_order { get; set; }

        public string print_saleman_and_group { get; set; }

        public string is_show_print_detail_big_font { get; set; }

        public string is_print_detail_big_font { get; set; }

    }
}
