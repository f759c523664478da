/*
 * Runs payments on a POS terminal through the library object Km_UnionCommon.km_payfun. EnableEx
 * reports whether that object exists, signing in first when it is missing and a token is given.
 * UnionPayContext.start runs Pay and hands its result string to a UnionPayListener. A successful
 * Pay remembers its amount and flow number in two static fields, and OrderConfirmEx uses them to
 * revoke that payment when told the backend check failed. Only one payment is remembered at a
 * time, so each new success replaces the previous one.
 */
using K.Core.Common;
using K.Core.Tools;
using K.Model.Requests;
using K.Model.Responses;
using km_unionpay_com;
using System;
using System.Collections.Generic;

namespace K.CashierModule.Helpers
{
    /// <summary>
    /// 银联快捷支付（银码 POS 终端）参数名与终端操作
    /// </summary>
    /// <remarks>
    /// 终端经银联接口库（km_unionpay_com，与 UnionPayHelper 共用 Km_UnionCommon.km_payfun）交易：
    /// 支付为功能 "1"、撤销为 "5"，库的返回码 Rtn "0" 为成功。
    /// </remarks>
    public static class UnionPayUtils
    {
        #region 参数名

        /// <summary>
        /// Key names for the dictionaries given to Pay: it reads inputParam and reqData from the
        /// top level, inputAmount and payCode from inputParam, and productInfo from reqData.
        /// </summary>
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
        /// 最近一次成功的交易（撤销时用）：金额、流水号
        /// </summary>
        private static string lastAmount, lastFlowNo;

        /// <summary>
        /// 检查银码 POS 是否可用，可用时带回终端编号（本机 POS 号）；银联接口库未接上时先签到
        /// </summary>
        public static Response<UnionPayEnableModel> EnableEx(string token)
        {
            // Sign-in is tried only when no terminal object exists and a token is given. The
            // second check then decides the answer either way.
            if (Km_UnionCommon.km_payfun == null && !string.IsNullOrEmpty(token))
            {
                CheckIn();
            }
            if (Km_UnionCommon.km_payfun == null)
            {
                return new Response<UnionPayEnableModel> { Code = CodeType.Fail, Message = "未连接银联银码POS终端" };
            }
            // eposCode is the logged-in user's Pos_Id, or null when no user is set.
            return new Response<UnionPayEnableModel> { Code = CodeType.Success, Data = new UnionPayEnableModel { eposCode = GlobalClass.User?.Pos_Id } };
        }

        /// <summary>
        /// 终端签到：按银联类型重新接上接口库
        /// </summary>
        public static void CheckIn()
        {
            // Passes the current GlobalClass.UnionPayType to UnionPayHelper.UnionPayInit; EnableEx
            // checks km_payfun again right after this call.
            UnionPayHelper.UnionPayInit(GlobalClass.UnionPayType, "", "0");
        }

        /// <summary>
        /// 通知终端交易结果：后台未认可的交易由终端撤销
        /// </summary>
        public static void OrderConfirmEx(UnionPayConfirmStatus status)
        {
            // Revocation needs all three conditions: the failed-check status, a remembered payment
            // and a connected terminal. Otherwise nothing happens and the remembered payment
            // stays.
            if (status == UnionPayConfirmStatus.UNION_PAY_CHECK_FAILED_REQ && lastFlowNo != null && Km_UnionCommon.km_payfun != null)
            {
                Km_UnionCommon.km_payfun.OpenIni("BS", "5", lastAmount, lastFlowNo, new Km_UnionPayStrParm { RunPath = AppDomain.CurrentDomain.BaseDirectory });
                // The remembered payment is cleared whatever the terminal answers, so each one is
                // revoked at most once.
                lastFlowNo = null;
            }
        }

        /// <summary>
        /// 一笔支付：成功时 "0#`支付方式#`流水号"，终端不通或未付时 E10010（银码POS断链）
        /// </summary>
        internal static string Pay(Dictionary<string, object> initData)
        {
            // A missing key or a value of the wrong type becomes null, and the amount and auth
            // code fall back to "", so an incomplete request still reaches the terminal check.
            var input = initData.TryGetValue(UNION_PAY_INPUTPARAM, out var i) ? i as Dictionary<string, object> : null;
            var req = initData.TryGetValue(UNION_REQDATA, out var r) ? r as Dictionary<string, object> : null;
            var amount = input != null && input.TryGetValue(UNION_INPUT_AMOUNT, out var a) ? a?.ToString() : "";
            var goods = req != null && req.TryGetValue(UNION_PRODUCT_INFO, out var g) ? g as UnionRequestModel : null;
            var parm = new Km_UnionPayStrParm
            {
                AuthCode = input != null && input.TryGetValue(UNION_PAY_CODE, out var c) ? c?.ToString() : "",
                ItemNo = goods?.ItemNo, ItemName = goods?.ItemName, SaleQty = goods?.SaleQty, SalePrice = goods?.SalePrice,
                RunPath = AppDomain.CurrentDomain.BaseDirectory
            };
            var pay = Km_UnionCommon.km_payfun;
            // This check comes after the parameters are built. A missing terminal and a failed
            // reply both give the same E10010 result.
            if (pay == null)
            {
                return "E10010";
            }
            // A new flow number from CommHelper.GetFlowNo is sent with function "1". It is kept in
            // case the card number is empty.
            var flowNo = CommHelper.GetFlowNo();
            pay.OpenIni("BS", "1", amount, flowNo, parm);
            if (pay.PayStrParm?.Rtn != "0")
            {
                return "E10010";
            }
            lastAmount = amount;
            // The card number from the reply is preferred as the remembered flow number; the
            // generated one is used only when it is empty.
            lastFlowNo = string.IsNullOrEmpty(pay.PayStrParm.CardNo) ? flowNo : pay.PayStrParm.CardNo;
            // For example, with PayMemo M, an empty CardNo and a generated flow number F, the
            // result is 0#`M#`F.
            return $"0#`{pay.PayStrParm.PayMemo}#`{lastFlowNo}";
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

        /// <summary>
        /// The callback may be null, in which case OnResult drops the result.
        /// </summary>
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
        /// <summary>
        /// One shared instance is created with the class, and getInstance returns it.
        /// </summary>
        private static readonly UnionPayContext instance = new UnionPayContext();

        public static UnionPayContext getInstance()
        {
            return instance;
        }

        /// <summary>
        /// 发起交易，终端的答复交给回调
        /// </summary>
        public void start(Dictionary<string, object> initData, UnionPayListener listener)
        {
            // Runs synchronously on the caller's thread: the terminal call finishes before the
            // listener is called. With a null listener, the payment still runs but its result is
            // discarded.
            listener?.OnResult(UnionPayUtils.Pay(initData));
        }
    }
}
