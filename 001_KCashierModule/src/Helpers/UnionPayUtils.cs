using K.Model.Responses;
using System;
using System.Collections.Generic;

namespace K.CashierModule.Helpers
{
    /// <summary>
    /// 银联快捷支付（银码 POS 终端）参数名与终端操作
    /// </summary>
    /// <remarks>
    /// 本机没有银码 POS 终端及其接口程序：EnableEx 答复未启用，其余操作不做任何事。
    /// </remarks>
    public static class UnionPayUtils
    {
        #region 参数名

        public const string UNION_MAP_PARM = "mapParm";
        public const string UNION_PAY_INPUTPARAM = "inputParam";
        public const string UNION_PAY_AUTHPARM = "authParm";
        public const string UNION_REQDATA = "reqData";

        public const string UNION_ORDER_ID = "orderId";
        public const string EXCELINE_POS_CODE = "eposCode";
        public const string UNION_TOKEN_KEY = "token";
        public const string UNION_OPER_CODE = "operCode";
        public const string UNION_POS_CODE = "posCode";
        public const string UNION_POS_USER_CODE = "posUserCode";

        public const string UNION_PAY_CODE = "payCode";
        public const string UNION_INPUT_AMOUNT = "inputAmount";

        public const string UNION_OPER_TYPE = "operType";
        public const string UNION_RECALL_ORDER_ID = "recallOrderId";
        public const string UNION_PAY_TYPE = "payType";
        public const string UNION_SWIP_AMOUNT = "swipAmount";
        public const string UNION_PREFERENTIAL_AMOUNT = "preferentialAmount";

        public const string UNION_ACTION_TYPE = "actionType";
        public const string UNION_REQUIRED_AMOUNT = "requiredAmount";
        public const string UNION_PRODUCT_INFO = "productInfo";
        public const string UNION_PRODUCT_INFOEX = "productInfoEx";

        /// <summary>
        /// 操作类型：支付
        /// </summary>
        public const string UNION_OPER_TYPE_PAY = "pay";

        #endregion

        /// <summary>
        /// 检查银码 POS 是否可用，可用时带回终端编号
        /// </summary>
        public static Response<UnionPayEnableModel> EnableEx(string token)
        {
            return new Response<UnionPayEnableModel> { Code = CodeType.Fail, Message = "未连接银联银码POS终端" };
        }

        /// <summary>
        /// 终端签到
        /// </summary>
        public static void CheckIn()
        {
        }

        /// <summary>
        /// 通知终端交易结果
        /// </summary>
        public static void OrderConfirmEx(UnionPayConfirmStatus status)
        {
        }
    }

    /// <summary>
    /// 银码 POS 可用时的终端信息
    /// </summary>
    public class UnionPayEnableModel
    {
        public string eposCode { get; set; }
    }

    /// <summary>
    /// 扫码类型
    /// </summary>
    public static class UnionPayType
    {
        /// <summary>
        /// 扫顾客付款码
        /// </summary>
        public const string UNION_SCANCUTOMER_TYPE = "1";
    }

    /// <summary>
    /// POS 通知终端的交易结果
    /// </summary>
    public enum UnionPayConfirmStatus
    {
        /// <summary>
        /// 后台确认支付失败
        /// </summary>
        UNION_PAY_CHECK_FAILED_REQ
    }

    /// <summary>
    /// 银码 POS 交易结果回调
    /// </summary>
    public class UnionPayListener
    {
        private readonly Action<string> callback;

        public UnionPayListener(Action<string> callback)
        {
            this.callback = callback;
        }

        public void OnResult(string result)
        {
            callback?.Invoke(result);
        }
    }

    /// <summary>
    /// 银码 POS 交易
    /// </summary>
    public class UnionPayContext
    {
        private static readonly UnionPayContext instance = new UnionPayContext();

        public static UnionPayContext getInstance()
        {
            return instance;
        }

        /// <summary>
        /// 发起交易；没有终端，答复 E10010（银码POS断链）
        /// </summary>
        public void start(Dictionary<string, object> initData, UnionPayListener listener)
        {
            listener?.OnResult("E10010");
        }
    }
}
