/*
 * Models the secondary-screen payload as a tree rooted at DaulScreenModel, which
 * CartDataModel.dual_screen carries: one VIP block, one amount block, a list of ScreenPayInfo
 * lines, a goods block holding GoodsDetail rows, two image lists and a mini-program block. Every
 * leaf is a string, so amounts and quantities arrive as text and need parsing before any
 * arithmetic.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class DaulScreenModel
    {
        public string sleep { get; set; }

        public string title { get; set; }

        public ScreenVIPInfo vip { get; set; }

        public ScreenAmountInfo amount { get; set; }

        public List<ScreenPayInfo> pay { get; set; }

        public ScreenGoodsInfo goods { get; set; }

        /// <summary>
        /// images and images_local are two separate lists, and ScreenMiniproInfo pairs image with
        /// image_local the same way.
        /// </summary>
        public List<string> images { get; set; }

        public List<string> images_local { get; set; }

        public ScreenMiniproInfo mini_pro { get; set; }
    }

    public class ScreenVIPInfo
    {
        public string code { get; set; }

        public string integral { get; set; }

        public string balance { get; set; }

        public string tags { get; set; }
    }

    public class ScreenAmountInfo
    {
        public string amt { get; set; }

        public string prom_amt { get; set; }

        public string wait_amt { get; set; }

        public string wait_amount_des { get; set; }
    }

    public class ScreenPayInfo
    {
        public string pay_type { get; set; }

        public string amt { get; set; }
    }

    public class ScreenGoodsInfo
    {
        public string total_qty { get; set; }

        /// <summary>
        /// Rows for the goods block; row_index beside them is also a string.
        /// </summary>
        public List<GoodsDetail> list { get; set; }

        public string row_index { get; set; }
    }

    public class ScreenImagesInfo
    {
        public string duration { get; set; }

        public string image { get; set; }
    }

    public class ScreenMiniproInfo
    {
        public string title { get; set; }

        public string sub_title { get; set; }

        public string image { get; set; }

        public string image_local { get; set; }
    }

    public class GoodsDetail
    {
        public string name { get; set; }

        public string price { get; set; }

        public string qty { get; set; }

        public string amt { get; set; }

        public string unit { get; set; }
    }
}
