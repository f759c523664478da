// Stand-in for the UnionPay bank terminal library km_unionpay_com: no terminal here, every transaction answers unpaid.
using System.Collections.Generic;

namespace km_unionpay_com
{
    /// <summary>
    /// 底层共用的银联对象
    /// </summary>
    public static class Km_UnionCommon
    {
        public static Km_UnionPayFun km_payfun { get; set; }
    }

    /// <summary>
    /// 银联交易参数与结果
    /// </summary>
    public class Km_UnionPayStrParm
    {
        public string AuthCode { get; set; }
        public string ItemNo { get; set; }
        public string ItemName { get; set; }
        public string SaleQty { get; set; }
        public string SalePrice { get; set; }
        public string RunPath { get; set; }
        public string KeyB { get; set; }

        /// <summary>
        /// 返回码，0 为成功
        /// </summary>
        public string Rtn { get; set; }
        public string msg { get; set; }
        public string PrintFilename { get; set; }
        public string CardNo { get; set; }
        public string PayMemo { get; set; }
        public string TradeAmount { get; set; }
    }

    /// <summary>
    /// 银联接口
    /// </summary>
    public class Km_UnionPayFun
    {
        /// <summary>
        /// 最近一次交易的结果
        /// </summary>
        public Km_UnionPayStrParm PayStrParm { get; private set; } = new Km_UnionPayStrParm();

        /// <summary>
        /// 支持的银联类型（“编码:名称”），这里只有“不使用银联”
        /// </summary>
        public List<string> UinonList()
        {
            return new List<string> { "0:" };
        }

        /// <summary>
        /// 保存银联配置；没有终端，不做任何事
        /// </summary>
        public void GetPayStrParm_Bs(string unionType, string port, string posId, string userId, string p5, string p6, string p7, string mobilePay)
        {
        }

        /// <summary>
        /// 发起交易；没有终端，答复失败（未付款）
        /// </summary>
        public void OpenIni(string mode, string func, string amt, string flowNo, Km_UnionPayStrParm parm)
        {
            PayStrParm = parm ?? new Km_UnionPayStrParm();
            PayStrParm.Rtn = "-1";
            PayStrParm.msg = "未连接银联终端";
            PayStrParm.CardNo = "";
            PayStrParm.PayMemo = "";
            PayStrParm.TradeAmount = "0";
            PayStrParm.PrintFilename = "";
        }
    }
}
