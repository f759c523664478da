// Stand-in for possrv.win32 (see Program.cs): payment: pre-pay, vouchers, gift coupons, custom pay ways, pay codes, bank card (the bank terminal answers unpaid),
// member fast pay, devices.
using K.Model.Requests;
using K.Model.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace PosSrv
{
    /// <summary>券：代金券（纸券 coupon_mold "1" 抵 amount，兑换券抵 item_code 商品的零售价）与礼券（抵 amount）；pay_no 为收它的付款方式</summary>
    public class Coupon { public string coupon_no, coupon_name, coupon_type, coupon_mold, item_code, end_date, pay_no, used; public decimal amount; }

    public partial class Db
    {
        public List<Coupon> coupons = new List<Coupon>();
        /// <summary>外设设置（客显、视频叠加、支付宝 NFC），OtherDevice 存取</summary>
        public OtherDeviceDataModel other_device = new OtherDeviceDataModel();
        /// <summary>OrderGiftPrePay 验过的券号：礼券付款不再带券号，按它核销</summary>
        public string coupon_checked;
        /// <summary>会员快捷支付：是否开启（"1"）与收银界面上的快捷键（登录时下发）</summary>
        public string pos_pay_vip_fast = "0", pos_pay_vip_fast_key;
    }

    internal static partial class Program
    {
        /// <summary>付款码：微信 10–15 开头、支付宝 25–30 开头，共 16–24 位；返回记账的付款方式（26 微信、21 支付宝），不是付款码时为 null</summary>
        static string PayCodeWay(string code) =>
            Regex.IsMatch(code ?? "", @"^1[0-5]\d{14,22}$") ? "26" : Regex.IsMatch(code ?? "", @"^(2[5-9]|30)\d{14,22}$") ? "21" : null;

        /// <summary>
        /// 结算页的输入（OrderInput 场景 2、5）：付款码（操作 2，辅助 2.1 支付宝、2.2 微信）、会员号（2.10 会员码）或现金金额（5）；其他付款码不当现金。
        /// 充值页（场景 6）只有付款码是付款，其他输入交给会员查询（操作 0），空框（前台送 "0"）请输入会员
        /// </summary>
        static Response<object> PayInput(string code, string scene)
        {
            if (PayCodeWay(code) is string way) return Ok(new InputDataModel { Operate = "2", Assist = way == "21" ? "2.1" : "2.2" });
            if (scene == "6") return (code ?? "").Trim() == "" || code.Trim() == "0" ? Fail("请输入会员号或手机号") : Ok(new InputDataModel { Operate = "0" });
            if (FindVip(code) != null) return Ok(new InputDataModel { Operate = "2", Assist = "2.10" });
            if (Regex.IsMatch(code ?? "", @"^\d{16,24}$")) return Fail("不支持的付款码");
            return D(code) > 0 ? Ok(new InputDataModel { Operate = "5" }) : Fail("无效的付款金额或付款码");
        }

        /// <summary>券能否使用；能用时为 null</summary>
        static string CouponFail(Coupon c) =>
            c == null ? "券不存在" : c.used != null ? "该券已使用" : string.CompareOrdinal(c.end_date ?? "9999", DateTime.Now.ToString("yyyy-MM-dd")) < 0 ? "该券已过期" : null;

        /// <summary>券抵的金额</summary>
        static decimal CouponAmt(Coupon c) => c.item_code != null && c.coupon_mold != "1" ? db.goods.FirstOrDefault(g => g.code == c.item_code)?.price ?? 0 : c.amount;

        /// <summary>付清时播报的支付方式（VoiceEnum 的名称）：只用了现金、支付宝、微信或银行卡时播它的提示，其他为支付成功</summary>
        static string VoicePayName(Bill b)
        {
            var nos = b.pays.Select(p => p.pay_no).Distinct().ToList();
            var names = new Dictionary<string, string> { ["05"] = "CashPayment", ["21"] = "AlipayPayment", ["26"] = "WeixinPayment", ["50"] = "ChinaUnionPayment", ["50.1"] = "ChinaUnionPayment" };
            return nos.Count == 1 && names.TryGetValue(nos[0], out var name) ? name : "PaymentSuccess";
        }

        /// <summary>会员支付列出的会员券（CouponsView 读 vip.coupons）：未用的礼券，按冲减券（type 1、image_type 2）显示</summary>
        static List<CouponModel> VipCoupons(string vipNo) => db.gift_coupons.Where(c => c.vip_no == vipNo && !c.used).Select(c => new CouponModel
        {
            id = c.code, title = c.type_name, type_name = c.type_name, type = "1", image_type = "2", amount = S(c.amt), valid_time_desc = c.usable_end_time,
            target_amount = "0.00", target_amount_desc = "无门槛", is_valid = "1", @checked = c.selected ? "1" : "0"
        }).ToList();

        /// <summary>会员支付里选用的会员券合计</summary>
        static decimal SelectedCouponAmt(string vipNo) => db.gift_coupons.Where(c => c.vip_no == vipNo && c.selected && !c.used).Sum(c => c.amt);

        /// <summary>会员券记账的付款方式（礼券 60）的名称</summary>
        static string CouponWayName => db.pay_ways.FirstOrDefault(p => p.pay_no == "60")?.pay_name ?? "礼券";

        /// <summary>
        /// OrderPay 中按付款码或券号记账的操作：操作 2（付款码，按码记在 21/26 下，金额缺省为尚欠）、券号付款（记在券的付款方式下并核销）；
        /// 其他操作返回 null，由通用的付款处理
        /// </summary>
        static Response<object> PayWith(Bill b, string kind, string op, JObject q)
        {
            var code = Arg(q, "code").Trim();
            var amount = D(Arg(q, "amount"));
            // 操作 0：V2 收银界面的会员快捷支付（同 VipFastPay，带 is_verified_password）
            if (op == "0" && kind == "sale") return Call("VipFastPay", q);
            if (op == "2")
            {
                var way = PayCodeWay(code);
                if (way == null) return Fail("无效的付款码");
                return AddPay(b, kind, way, amount > 0 ? Math.Min(amount, b.Owed) : b.Owed) ?? Ok(PayData(b));
            }
            var coupon = db.coupons.FirstOrDefault(c => c.coupon_no == (code == "" ? db.coupon_checked : code) && c.pay_no == op);
            if (coupon == null) return null;
            if (CouponFail(coupon) is string why) return Fail(why);
            if (AddPay(b, kind, op, Math.Min(CouponAmt(coupon), b.Owed)) is Response<object> failed) return failed;
            coupon.used = Now();
            return Ok(PayData(b));
        }

        /// <summary>支付：预付、代金券、礼券、自定义支付、银行卡、外设；不接的成员返回 null</summary>
        static Response<object> Payment(string name, JObject q)
        {
            string A(string key) => Arg(q, key);
            var op = A("operate");
            var bill = Paying(A("scene"));
            switch (name)
            {
                case "OrderPrePay":
                    if (!db.pay_ways.Any(p => p.pay_no == op)) return Fail($"不支持的支付方式 {op}");
                    if (bill == null || bill.lines.Count == 0) return Fail("没有待支付的单据");
                    return Ok(new GiftCheckModel { amount = S(bill.Owed), pay_amt = S(bill.Owed), dibs_amt = S(bill.Owed), is_show_pay_amt = "0" });
                case "OrderGiftPrePay":
                    if (bill == null || bill.lines.Count == 0) return Fail("没有待支付的单据");
                    // 银行卡：只问单据能否付款
                    if (op.StartsWith("50")) return Ok(new GiftCheckModel { pay_no = op, pay_amt = S(bill.Owed), dibs_amt = S(bill.Owed) });
                    var coupon = db.coupons.FirstOrDefault(c => c.coupon_no == A("code").Trim() && c.pay_no == op);
                    if (CouponFail(coupon) is string why) return Fail(why);
                    db.coupon_checked = coupon.coupon_no;
                    var goods = db.goods.FirstOrDefault(g => g.code == coupon.item_code);
                    return Ok(new GiftCheckModel
                    {
                        amount = S(CouponAmt(coupon)), is_promote_gift_coupon = "0", coupon_no = coupon.coupon_no, coupon_name = coupon.coupon_name, coupon_type = coupon.coupon_type,
                        coupon_mold = coupon.coupon_mold, coupon_deduction_money = S(coupon.amount), pay_no = coupon.pay_no, exchange_enddate = coupon.end_date,
                        item_code = coupon.item_code, item_name = goods?.name, item_unit = goods?.unit, reference_retail_price = S(goods?.price ?? 0)
                    });
                case "OrderPayBefore":
                    // 会员码：会员用余额付（member_code_pay "0"），否则按移动支付码等候
                    var vip = FindVip(A("code"));
                    return Ok(new Dictionary<string, string> { ["member_code_pay"] = vip != null ? "0" : "1", ["vip_no"] = vip?.vip_no ?? "" });
                case "OrderCustomPay":
                    return A("code") == "" ? Fail("请输入卡券号") : Ok(new CustomPayDataModel { is_need_pwd = "0" });
                case "OrderGetPay":
                    // 当前待支付单据的付款情况（同 OrderPay 100）
                    var paying = Paying(A("scene"));
                    return paying == null || paying.lines.Count == 0 ? Fail("没有待支付的单据") : Ok(PayData(paying));
                case "UnionpayInput":
                    // 银行卡或付款码交给银行终端：本机没有银行终端（替身），一律答未支付
                    return A("code").Trim() == "" ? Fail("请刷卡或扫描付款码") : Fail("银行终端未应答，本笔未支付");
                case "GetUnionPayCashInfo":
                    return Ok(db.cart.lines.Select(CartRow).ToList());
                case "OtherDevice":
                    if (op == "200") db.other_device = JsonConvert.DeserializeObject<OtherDeviceDataModel>(A("req_data") == "" ? "{}" : A("req_data"));
                    return Ok(db.other_device);
                // 只看 Code 的上报：银联失败、POS 异常、设备报警、小哪点设备登记、开钱箱
                case "UnionPayFail":
                case "PosException":
                case "Alram":
                case "XddSet":
                case "Cashbox":
                    return Ok();
            }
            return null;
        }
    }
}
