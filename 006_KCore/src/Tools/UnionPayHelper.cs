/*
 * Wraps the km_unionpay_com bank payment library around one shared Km_UnionPayFun instance, which
 * each method first stores in Km_UnionCommon.km_payfun. GetUnionPayTypeList turns the library's
 * "code:name" entries into key/value pairs. UnionPayInit picks the entry whose code matches the
 * configured type and passes it, with port, the PosId setting and the current user, to
 * GetPayStrParm_Bs. UnionPayFunc runs one operation through OpenIni and copies PayStrParm into a
 * UnionPayResult.
 */
using K.Core.Common;
using km_unionpay_com;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Configuration;

namespace K.Core.Tools
{
    /// <summary>
    /// 银联帮助类
    /// </summary>
    public class UnionPayHelper
    {
        //银联对象
        private static Km_UnionPayFun km_payfun = new Km_UnionPayFun();
        /// <summary>
        /// 银联是否有打开标记
        /// </summary>
        public static bool flag = false;
        /// <summary>
        /// 判断该门店是否支持门店私钥交易
        /// </summary>
        public static string UnionPayIsOpen = "";
        /// <summary>
        /// 是否是企业专属钱包支付
        /// </summary>
        public static bool BranchIsAuth = false;

        /// <summary>
        /// 获取银联支付类型列表
        /// </summary>
        /// <returns></returns>
        public static List<KeyValuePair<string, string>> GetUnionPayTypeList()
        {

            List<KeyValuePair<string, string>> unionPayKeyValueList = new List<KeyValuePair<string, string>>();

            Km_UnionCommon.km_payfun = km_payfun;//必须赋值，底层需要
            Km_UnionCommon.km_payfun.UinonList().ForEach(x =>
            {
                // Each entry is split on ':' into code and name. Code "0" is shown as "无银联设置"
                // whatever name it carried.
                string[] _strvalue = x.Split(new char[] { ':' });
               
                if (_strvalue[0] == "0")
                    _strvalue[1] = "无银联设置";
                unionPayKeyValueList.Add(new KeyValuePair<string, string>(_strvalue[0], _strvalue[1]));
            });
            return unionPayKeyValueList;
        }

        /// <summary>
        /// 银联初始化 调用场景：初始化配置文件
        /// </summary>
        /// <param name="pay_UnionPay_Type">银联类型</param>
        /// <param name="pay_UnionPay_Port">调用端口</param>
        /// <param name="ismobilePay">是否启用全民付</param>
        public static void UnionPayInit(string pay_UnionPay_Type, string pay_UnionPay_Port, string ismobilePay)
        {
            List<KeyValuePair<string, string>> unionPayKeyValueList = new List<KeyValuePair<string, string>>();

            string UnionType = "";

            Km_UnionCommon.km_payfun = km_payfun;//必须赋值，底层需要
            Km_UnionCommon.km_payfun.UinonList().ForEach(x =>
            {
                // If several entries share the code, the last one wins. With no match, an empty
                // type string is passed on.
                if (x.Split(new char[] { ':' })[0] == pay_UnionPay_Type)
                {
                    UnionType = x;
                }

            });
            // PosId comes from appSettings and is null when the key is absent.
            string posId = ConfigurationManager.AppSettings["PosId"];
            Km_UnionCommon.km_payfun.GetPayStrParm_Bs(UnionType, pay_UnionPay_Port,
                                                       posId, GlobalClass.User.user_id, "", "1", "", ismobilePay);

        }

        /// <summary>
        /// 银联功能
        /// </summary>
        /// <param name="func">1-支付、6-退货、5-撤销、9-重打，不传为银联助手</param>
        /// <param name="amt">交易金额</param>
        /// <param name="unionFlowId">退货、撤销流水号</param>
        /// <param name="scanCode">支付码（扫码支付，空支付）</param>
        /// <returns>银联返回值</returns>
        public static UnionPayResult UnionPayFunc(string func = "", string amt = "", string unionFlowId = "", string scanCode = "", K.Model.Requests.UnionRequestModel _goodsData = null)
        {
            UnionPayResult result = new UnionPayResult();
            try
            {
                Km_UnionPayStrParm _Payment = new Km_UnionPayStrParm();
                // A scanned code is passed as AuthCode. An empty scanCode leaves AuthCode at its
                // default.
                if (!string.IsNullOrEmpty(scanCode))
                {
                    _Payment.AuthCode = scanCode; //敬付所需授权认证
                }
                // For func "B" with GlobalClass.IsNotQuickRefund set, AuthCode is cleared even
                // when a scan code was supplied.
                if (func == "B" && GlobalClass.IsNotQuickRefund)//银联退货方式
                {
                    //强制使用银联退货
                    _Payment.AuthCode = "";//敬付所需授权认证
                }
                if (_goodsData != null)
                {
                    // Item details are copied only when the config flag is "1". A null Config
                    // skips them.
                    if (GlobalClass.Config?.is_bank_item_marketing == "1")
                    {
                        _Payment.ItemNo = _goodsData.ItemNo;
                        _Payment.ItemName = _goodsData.ItemName;
                        _Payment.SaleQty = _goodsData.SaleQty;
                        _Payment.SalePrice = _goodsData.SalePrice;
                    }
                }
                _Payment.RunPath = AppDomain.CurrentDomain.BaseDirectory;
                //银联帮扶所需参数
                JObject paramsJson = new JObject();
                // KeyB carries JSON such as {"branch_no":"001"}, built from the logged-in user's
                // branch code.
                paramsJson["branch_no"] = GlobalClass.User.Branch_Code;
                var keyB = JsonConvert.SerializeObject(paramsJson);
                _Payment.KeyB = keyB;
                var flow_no = CommHelper.GetFlowNo();
                // OpenIni performs the operation, and the results are then read back from
                // PayStrParm on the shared object, so these reads must follow it.
                Km_UnionCommon.km_payfun.OpenIni("BS", func, amt, flow_no, _Payment);
                // Rtn must be numeric text within Int16 range. Otherwise Convert throws, and the
                // catch block returns the generic error message with Status left at 0.
                result.Status = Convert.ToInt16(Km_UnionCommon.km_payfun.PayStrParm.Rtn);
                result.PrintName = Km_UnionCommon.km_payfun.PayStrParm.PrintFilename;
                result.Msg = Km_UnionCommon.km_payfun.PayStrParm.msg;
                result.FlowNo = Km_UnionCommon.km_payfun.PayStrParm.CardNo;
                result.PayNo = PayNoConverter(Km_UnionCommon.km_payfun.PayStrParm.PayMemo);
                // When the library returns no card number, FlowNo gets a value from a second
                // GetFlowNo call, not the flow_no passed to OpenIni.
                if (string.IsNullOrEmpty(result.FlowNo))
                {
                    result.FlowNo = CommHelper.GetFlowNo();
                }
                result.Amt = Km_UnionCommon.km_payfun.PayStrParm.TradeAmount;
            }
            catch (Exception)
            {
                result.Msg = "银联支付异常，请联系系统管理员";
            }
            return result;
        }

        /// <summary>
        /// 银联支付方式转换 微信支付宝兼容银联的支付方式
        /// </summary>
        /// <param name="payno"></param>
        /// <returns></returns>
        private static string PayNoConverter(string payno)
        {
            string _payno = string.Empty;
            // Only 微信 and 支付宝 map to codes, 56 and 51. Every other method, listed or not, yields
            // an empty string.
            switch (payno)
            {
                case "微信":
                    _payno = "56";
                    break;
                case "支付宝":
                    _payno = "51";
                    break;
                case "银联卡":
                    break;
                case "云闪付":
                    break;
                case "三峡付":
                    break;
                case "银联二维码":
                    break;
                case "花呗分期":
                    break;
                case "京东支付":
                    break;
            }
            return _payno;
        }
    }

    /// <summary>
    /// 银联操作返回数据集
    /// </summary>
    public class UnionPayResult
    {
        /// <summary>
        /// Holds the library's Rtn code converted to a number.
        /// </summary>
        public int Status { set; get; }
        public string Msg { set; get; }
        public string Code { set; get; }

        /// <summary>
        /// 银联流水号
        /// </summary>
        public string FlowNo { set; get; }

        /// <summary>
        /// 打印模板
        /// </summary>
        public string PrintName { set; get; }

        /// <summary>
        /// 交易金额
        /// </summary>
        public string Amt { set; get; }

        /// <summary>
        /// 支付方式
        /// </summary>
        public string PayNo { set; get; }
    }



}
