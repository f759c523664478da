using System.Collections.Generic;

namespace K.NfcService.dto
{
    /// <summary>
    /// 支付宝碰一碰启动服务参数
    /// </summary>
    public class AliPayStartServiceParam
    {
        /// <summary>
        /// 操作类型 show 显示，pop 弹出 ……
        /// </summary>
        public string OperateType { get; set; }

        /// <summary>
        /// 签名
        /// </summary>
        public string BpaasSign { get; set; }

        /// <summary>
        /// 业务参数（AliPayStartServiceParamData 的 json）
        /// </summary>
        public string Params { get; set; }
    }

    /// <summary>
    /// 启动服务业务参数
    /// </summary>
    public class AliPayStartServiceParamData
    {
        /// <summary>
        /// 金额
        /// </summary>
        public string Amount { get; set; }

        /// <summary>
        /// 交易号
        /// </summary>
        public string TradeNo { get; set; }

        /// <summary>
        /// 收银类型 customer 顾客收银
        /// </summary>
        public string CashierType { get; set; }

        public bool EnableSendHid { get; set; }

        /// <summary>
        /// 商品
        /// </summary>
        public List<AliPayGoodsInfo> Goods { get; set; }

        public AliPaySaasInfoParamData SaasInfo { get; set; }
    }

    /// <summary>
    /// 商品信息
    /// </summary>
    public class AliPayGoodsInfo
    {
        public string Title { get; set; }
        public string Price { get; set; }
        public string OutGoodsId { get; set; }
        public string Quantity { get; set; }
    }

    /// <summary>
    /// 收银软件信息
    /// </summary>
    public class AliPaySaasInfoParamData
    {
        public string SaasMerchantID { get; set; }
        public string SaasVersion { get; set; }
        public int SaasTradeStatus { get; set; }
        public string OrderID { get; set; }
        public string AppID { get; set; }
    }
}
