/*
 * Models one takeout order detail: DeliveryOrderDetailModel holds flat string fields plus two
 * nested blocks, detail_info for the goods and the labelled rows shown above and below them, and
 * refund_info for a refund request. GoodsInfoModel serves both the ordered goods and the refunded
 * goods, so a change to it affects both lists.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class DeliveryOrderDetailModel
    {
        public string takeout_platform_id { get; set; }
        public string order_index { get; set; }
        public string estimated_time { get; set; }
        public string status { get; set; }
        public string status_name { get; set; }
        public string status_ext_info { get; set; }
        public string receiver_name { get; set; }
        public string receiver_phone { get; set; }
        public string receiver_address { get; set; }
        public string remark { get; set; }
        public string delivery_name { get; set; }
        public string delivery_phone { get; set; }
        public string delivery_type { get; set; }
        public string express_code { get; set; }
        public string goods_total_count { get; set; }
        public string goods_total_price { get; set; }
        public string pay_method { get; set; }
        public string order_id { get; set; }
        public string order_time { get; set; }
        public string is_print { get; set; }
        public string delivery_platform_id { get; set; }
        public string pay_total_money { get; set; }
        public string is_part_refund { get; set; }
        public string cancel_reason { get; set; }
        public string order_type { get; set; }
        public string refund_type { get; set; }
        public string show_order_id { get; set; }
        /// <summary>
        /// Reference members start null, so detail_info and refund_info need a null check before
        /// their lists are read.
        /// </summary>
        public TakeoutDetailInfoModel detail_info { get; set; }
        public TakeoutRefundInfoModel refund_info { get; set; }
    }

    public class TakeoutDetailInfoModel
    {
        public List<GoodsInfoModel> goods_list { get; set; }
        public List<NameValueModel> top_list { get; set; }
        public List<NameValueModel> bottom_list { get; set; }
    }

    public class TakeoutRefundInfoModel
    {
        public string apply_refund_reason { get; set; }
        public string apply_refund_time { get; set; }
        public string apply_refund_money { get; set; }
        public string refund_total_count { get; set; }
        /// <summary>
        /// Same element type as goods_list, so refunded lines carry every field that ordered lines
        /// do.
        /// </summary>
        public List<GoodsInfoModel> list { get; set; }
    }

    public class GoodsInfoModel
    {
        public string goods_id { get; set; }
        public string goods_name { get; set; }
        public string goods_code { get; set; }
        public string goods_count { get; set; }
        public string goods_price { get; set; }
        public string goods_barcode { get; set; }
        public string goods_unit { get; set; }
        public string item_state { get; set; }
        /// <summary>
        /// The one non-string member of GoodsInfoModel; it is false when not set.
        /// </summary>
        public bool lastline_vis { get; set; }
    }

    public class NameValueModel
    {
        /// <summary>
        /// index is text, so sorting rows by it as strings puts "10" before "2".
        /// </summary>
        public string index { get; set; }
        public string name { get; set; }
        public string value { get; set; }
    }
}
