/*
 * Carries the request and reply of the tap-to-pay start call. The request bundles the amount,
 * trade number, operation type, order id and the goods shown on the customer screen. The reply
 * returns the customer's payment barcode, together with the trade number, a tap flag and a trace
 * id.
 */
using System.Collections.Generic;

namespace K.Service.Dtos.Nfc
{
    /// <summary>
    /// 碰一碰启动服务参数
    /// </summary>
    public class NfcStartServiceParam
    {
        public string Amount { get; set; }
        public string TradeNo { get; set; }
        public OperateType OperateType { get; set; }
        public List<NfcGoodsInfo> Goods { get; set; }
        public string OrderID { get; set; }
    }

    /// <summary>
    /// 碰一碰启动服务结果：顾客付款码
    /// </summary>
    public class NfcStartServiceDto
    {
        public string Barcode { get; set; }
        public string TradeNo { get; set; }
        public bool IsNfc { get; set; }
        public string TraceId { get; set; }
    }

    /// <summary>
    /// 顾客屏展示的商品
    /// </summary>
    public class NfcGoodsInfo
    {
        public string Title { get; set; }
        public string Price { get; set; }
        public string OutGoodsId { get; set; }
        public string Quantity { get; set; }
    }
}
