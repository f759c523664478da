// Stand-in for possrv.win32 (see Program.cs): members: register, edit, cards, password, points, coupons, recharge plans, paid membership, debts.
using K.Model.Requests;
using K.Model.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PosSrv
{
    /// <summary>会员的其他资料：会员号换卡后不变的 user_id、卡号、付费会员到期日</summary>
    public partial class Vip { public string user_id, card_number, id_card, birthday, sex, memo, plus_name, plus_expire; public List<string> old_cards = new List<string>(); }

    /// <summary>充值单的方案（充值方案或付费会员方案）、赠送积分；挂账付款记给哪位会员、已还多少；挂账回款单付清时的欠款与所冲的挂账单（本次冲减额）</summary>
    public partial class Bill { public string plan_id, paid_plan, credit_vip; public bool repay; public decimal give_integral, credit_paid, debt_before; public List<QueryStoredetailsInfo> cleared; }

    /// <summary>会员类别</summary>
    public class VipCategory { public string no, name; }

    /// <summary>充值方案：充 amount 送 give_amount 余额和 give_integral 积分</summary>
    public class RechargePlanData { public string plan_id, plan_name; public decimal amount, give_amount, give_integral; }

    /// <summary>付费会员方案：price 买 months 个月</summary>
    public class PaidPlanData { public string plan_id, name, plan_name; public int months; public decimal price, org_price; public List<string> benefits = new List<string>(), gifts = new List<string>(); }

    /// <summary>会员的礼券</summary>
    public class VipCoupon { public string vip_no, code, type_name, usable_end_time; public decimal amt; public bool used, selected; }

    public partial class Db
    {
        public List<VipCategory> vip_categories = new List<VipCategory>();
        public List<RechargePlanData> recharge_plans = new List<RechargePlanData>();
        public List<PaidPlanData> paid_plans = new List<PaidPlanData>();
        public List<VipCoupon> gift_coupons = new List<VipCoupon>();
        /// <summary>每位会员的挂账额度；积分转余额：多少积分抵 1 元</summary>
        public decimal vip_credit_limit, integral_per_yuan = 100;
        /// <summary>上一张积分转余额小票（补打用）</summary>
        public List<PrintTemplateData> integral_slip;
        /// <summary>刚验过支付密码的会员（会员快捷支付据此放行一次）</summary>
        public string pwd_checked;
    }

    internal static partial class Program
    {
        static string UserId(Vip v) => v.user_id ?? v.vip_no;
        static bool IsPlus(Vip v) => string.CompareOrdinal(v.plus_expire ?? "", DateTime.Now.ToString("yyyy-MM-dd")) >= 0;
        static IEnumerable<Bill> Credits(Vip v) => db.orders.Where(o => o.credit_vip == UserId(v));
        static decimal CreditOwed(Bill o) => o.pays.Where(p => p.pay_no == "90").Sum(p => p.amt) - o.credit_paid;
        static decimal Debt(Vip v) => Credits(v).Sum(CreditOwed);

        /// <summary>会员详情的其余栏（查询、确认、会员支付都用）</summary>
        static QueryVipMDetailModel VipMore(QueryVipMDetailModel d, Vip v)
        {
            d.user_id = UserId(v); d.card_number = v.card_number; d.birthday = v.birthday; d.sex = v.sex; d.id_card = v.id_card; d.memo = v.memo;
            d.store_balance = d.balance; d.is_has_pwd = string.IsNullOrEmpty(v.password) ? "0" : "1"; d.preferential = "";
            d.available_credit_limit = S(db.vip_credit_limit - Debt(v));
            d.plus_type = IsPlus(v) ? "2" : "1"; d.plus_name = v.plus_name ?? db.paid_plans.FirstOrDefault()?.name;
            d.plus_preferential = IsPlus(v) ? v.plus_name : "";
            d.show = new List<VipShowModel> { new VipShowModel { value = v.name }, new VipShowModel { value = v.telephone } };
            return d;
        }

        /// <summary>购物车上的会员（没有会员时是空的会员，收银界面据此清掉会员显示）</summary>
        static QueryVipMDetailModel CartVip(Bill b) => FindVip(b.vip_no) is Vip v ? VipDetail(v) : new QueryVipMDetailModel { show = new List<VipShowModel>() };

        static QueryVipMListModel VipRow(Vip v, int i) => new QueryVipMListModel
        {
            line_id = (i + 1).ToString(), vip_no = v.vip_no, user_id = UserId(v), name = v.name, vip_name = v.name, telephone = v.telephone, category_no = v.category_no, category_name = v.category_name,
            balance = S(v.balance), account_balance = S(v.balance), integral = Q(v.integral), card_number = v.card_number, birthday = v.birthday, sex = v.sex, id_card = v.id_card, memo = v.memo,
            available_credit_limit = S(db.vip_credit_limit - Debt(v)), preferential = "", preferential_ext = "", is_iccard = "0", is_recharge = "0",
            recharge_balance = S(v.balance), gift_amount = "0.00", e_balance = "0.00", refund_recharge_balance = S(v.balance), refund_e_balance = "0.00", refund_msg = "",
            refund_vip = string.IsNullOrEmpty(v.card_number) ? "0" : "2",
            coupon_num = db.gift_coupons.Count(c => c.vip_no == v.vip_no && !c.used).ToString()
        };

        static CardVipModel CardVip(Vip v) => new CardVipModel
        {
            vip_no = v.vip_no, user_id = UserId(v), balance = S(v.balance), category_no = v.category_no, category_name = v.category_name, telephone = v.telephone, name = v.name,
            card_number = v.card_number, integral = Q(v.integral), preferential = "", preferential_ext = "", is_iccard = "0"
        };

        /// <summary>充值界面的会员：余额、积分和本单付清后的增加</summary>
        static T RechargeInfo<T>(Vip v) where T : RechargeVipInfoModel, new()
        {
            var r = JObject.FromObject(RechargeVip(v)).ToObject<T>();
            var b = db.recharge?.vip_no == v.vip_no ? db.recharge : null;
            if (b != null && b.paid_plan == null && !b.repay) { r.balance_add = S(b.Total + b.gift); r.integral_add = Q(b.give_integral); }
            return r;
        }

        static PaidVipInfoModel PaidVip(Vip v)
        {
            var r = RechargeInfo<PaidVipInfoModel>(v);
            r.is_plus = IsPlus(v) ? "1" : "0"; r.plus_expired_time = v.plus_expire; r.plus_preferential = IsPlus(v) ? v.plus_name : "";
            r.plus_expired_time_desc = IsPlus(v) ? $"{v.plus_name} {v.plus_expire} 到期" : "未开通";
            return r;
        }

        /// <summary>充值单（充值、付费会员）付款应答里的会员：本单增加的余额、赠送、积分，现有余额、积分、礼券，付费会员到期与权益</summary>
        static PayRechargeVipModel RechargePayVip(Bill b)
        {
            if (b.kind != "recharge" || !(FindVip(b.vip_no) is Vip v)) return null;
            var add = b.paid_plan == null && !b.repay;
            var plan = db.paid_plans.FirstOrDefault(p => p.plan_id == b.paid_plan);
            return new PayRechargeVipModel
            {
                user_id = UserId(v), vip_no = v.vip_no, vip_name = v.name, telephone = v.telephone, card_number = v.card_number, category_no = v.category_no, category_name = v.category_name, preferential = "",
                recharge_amount = S(add ? b.Total : 0), gift_amount = S(add ? b.gift : 0), integral = Q(add ? b.give_integral : 0), coupons_count = "0",
                curr_balance = S(v.balance), curr_integral = Q(v.integral), curr_coupons_count = db.gift_coupons.Count(c => c.vip_no == v.vip_no && !c.used).ToString(),
                plus_expired_time = v.plus_expire, plus_expired_time_desc = IsPlus(v) ? $"{v.plus_name} {v.plus_expire} 到期" : "未开通", plus_preferential = IsPlus(v) ? v.plus_name : "",
                pay_benefits = plan?.benefits, pay_gifts = plan?.gifts
            };
        }

        /// <summary>把充值单设为一个充值方案</summary>
        static void UsePlan(Bill b, RechargePlanData p)
        {
            b.plan_id = p?.plan_id;
            b.lines = p == null ? new List<Line>() : new List<Line> { new Line { code = "recharge", name = p.plan_name, price = p.amount, org_price = p.amount } };
            b.gift = p?.give_amount ?? 0;
            b.give_integral = p?.give_integral ?? 0;
        }

        /// <summary>把付费会员单设为一个方案</summary>
        static void UsePaid(Bill b, PaidPlanData p)
        {
            b.paid_plan = p.plan_id;
            b.lines = new List<Line> { new Line { code = "plus", name = p.plan_name, price = p.price, org_price = p.org_price } };
        }

        static RechargeResponsModel PlanList(Vip v) => new RechargeResponsModel
        {
            total_count = db.recharge_plans.Count.ToString(), item_titles = new List<string> { "方案", "充值", "赠送", "赠送积分" }, is_show_details = true,
            items = db.recharge_plans.Select((p, i) => new RechargeSchemeModel { row = (i + 1).ToString(), plan_id = p.plan_id, plan_name = p.plan_name, amount = S(p.amount), give_amount = S(p.give_amount), give_integral = Q(p.give_integral), has_reward = p.give_amount > 0 || p.give_integral > 0, coupons_count = "0", real_pay_discount = "" }).ToList(),
            is_show_custom = db.config.is_recharge_custom_amount == "1" ? "1" : "0", is_custom_tab = db.recharge_plans.Count == 0 ? "1" : "0", recharge_amount_than_zero = "1", gift_is_add_recharge_amount = "0",
            is_deduction_enable = "0", vip = v == null ? null : RechargeInfo<RechargeVipInfoModel>(v), sum_amt = S(db.recharge?.Total ?? 0)
        };

        static PaidQueryResultModel PaidList(Vip v)
        {
            var b = db.recharge;
            return new PaidQueryResultModel
            {
                total_count = db.paid_plans.Count.ToString(), vip = v == null ? null : PaidVip(v), sum_amt = S(b?.Total ?? 0), sum_amt_desc = $"确认支付 ¥{S(b?.Total ?? 0)}",
                plus_items = db.paid_plans.Select((p, i) => new PlusInfo { row = (i + 1).ToString(), name = p.name, plan_id = p.plan_id, plan_name = p.plan_name, price = S(p.price), org_price = S(p.org_price), benefits = p.benefits, gifts = p.gifts, is_select = b?.paid_plan == p.plan_id ? "1" : "0", sum_amt_desc = $"确认支付 ¥{S(p.price)}", is_disable = "0" }).ToList()
            };
        }

        /// <summary>充值单付清：付费会员延长到期日，挂账回款冲减欠款（先还早的），其余加余额和积分</summary>
        static void Recharged(Bill b)
        {
            var v = FindVip(b.vip_no);
            if (db.paid_plans.FirstOrDefault(p => p.plan_id == b.paid_plan) is PaidPlanData plan)
            {
                var from = IsPlus(v) ? DateTime.Parse(v.plus_expire) : DateTime.Now.Date;
                v.plus_expire = from.AddMonths(plan.months).ToString("yyyy-MM-dd");
                v.plus_name = plan.name;
            }
            else if (b.repay)
            {
                var left = b.Total;
                b.debt_before = Debt(v);
                b.cleared = new List<QueryStoredetailsInfo>();
                foreach (var o in Credits(v).Where(o => CreditOwed(o) > 0).ToList())
                {
                    var part = Math.Min(left, CreditOwed(o));
                    if (part > 0) b.cleared.Add(new QueryStoredetailsInfo { line_id = (b.cleared.Count + 1).ToString(), sheet_no = o.order_id, sub_amount = S(CreditOwed(o)), received_amount = S(part), dibs_amount = S(CreditOwed(o) - part), current_amount = S(part) });
                    o.credit_paid += part;
                    left -= part;
                }
            }
            else
            {
                v.balance += b.Total + b.gift;
                v.integral += b.give_integral;
            }
        }

        /// <summary>挂账（付款方式 90）：在额度内把金额记到会员名下，单据付清即完成</summary>
        static Response<object> Credit(Bill b, string kind, string code, decimal amount)
        {
            var v = FindVip(code);
            if (v == null) return Fail("会员不存在");
            if (amount <= 0 || amount > b.Owed) return Fail("挂账金额错误");
            if (amount > db.vip_credit_limit - Debt(v)) return Fail("超出会员可用挂账额度", CodeType.VipFail);
            b.credit_vip = UserId(v);
            b.vip_no = b.vip_no ?? v.vip_no;
            b.pays.Add(new Pay { pay_no = "90", pay_name = db.pay_ways.FirstOrDefault(p => p.pay_no == "90")?.pay_name ?? "挂账", amt = amount });
            if (b.Owed <= 0) Finish(b, kind);
            return null;
        }

        static GiftCouponListModel Coupons(string vipNo)
        {
            var list = db.gift_coupons.Where(c => c.vip_no == vipNo && !c.used).ToList();
            return new GiftCouponListModel
            {
                coupon_amt = S(list.Where(c => c.selected).Sum(c => c.amt)),
                coupon_list = list.Select((c, i) => new GiftCoupon { line_id = (i + 1).ToString(), type_name = c.type_name, code = c.code, amt = S(c.amt), amount = S(c.amt), usable_end_time = c.usable_end_time, is_select = c.selected ? "1" : "0" }).ToList()
            };
        }

        /// <summary>会员礼券付款（选券后 is_batch_coupon_pay "1"）：记付款，选中的礼券核销</summary>
        static Response<object> GiftCouponPay(Bill b, string kind, string payNo, decimal amount)
        {
            if (AddPay(b, kind, payNo, amount) is Response<object> failed) return failed;
            db.gift_coupons.Where(c => c.selected).ToList().ForEach(c => c.used = true);
            return Ok(PayData(b));
        }

        /// <summary>会员：注册、修改、卡、密码、积分、礼券、充值方案、付费会员、欠款；不接的成员返回 null</summary>
        static Response<object> Members(string name, JObject q)
        {
            string A(string key) => Arg(q, key);
            var op = A("operate");
            var cart = db.cart;
            Vip vip;
            switch (name)
            {
                #region 查询、选定会员
                case "QueryVipM":
                case "QueryVip":
                    var code = A("code");
                    var vips = db.vips.Where(v => code != "" && (A("code_type") == "2" ? UserId(v) == code
                        : v.vip_no == code || v.telephone == code || v.card_number == code || A("is_exact") != "1" && (v.name ?? "").Contains(code))).ToList();
                    // 开卡读卡号（场景 5、code_type 0）：答所输的卡号（未制卡），已被会员用的卡号不能再开
                    if (A("scene") == "5" && A("code_type") == "0")
                        return db.vips.Any(v => v.card_number == code || v.vip_no == code) ? Fail("该卡号已被使用")
                            : Ok(new QueryVipMDataModel { total_count = 1, vip_quick_identify = "0", vips = new List<QueryVipMListModel> { new QueryVipMListModel { line_id = "1", card_number = code, if_made_card = "0" } } });
                    // 换卡查新卡号（9.1）与开卡时按手机号查会员（5）：没找到是成功、零行（新卡号、新会员开卡）；其他场景答 Special（查询界面据此给出注册）
                    if (vips.Count == 0 && A("scene") != "9.1" && A("scene") != "5")
                    {
                        // 换卡前的旧卡：答出会员并要求验证新卡号（SwipeValidate）
                        var holder = db.vips.Where(v => v.old_cards.Contains(code)).Select(VipRow).ToList();
                        holder.ForEach(r => r.swipe_manual_validate_message = "该卡已换新卡，请刷新卡");
                        if (holder.Count == 0) return Fail("会员不存在", CodeType.Special);
                        return Ok(new QueryVipMDataModel { total_count = holder.Count, vip_quick_identify = "0", vips = holder });
                    }
                    return Ok(new QueryVipMDataModel { total_count = vips.Count, vip_quick_identify = "0", vips = vips.Select(VipRow).ToList() });
                case "QueryVipMDetail":
                    // 会员详情带会员未用的券（查询界面的券列表）
                    if (!(FindVip(A("code")) is Vip detail)) return Fail("会员不存在");
                    var shownVip = VipDetail(detail);
                    shownVip.coupons = VipCoupons(detail.vip_no);
                    return Ok(shownVip);
                case "QueryVipMConfirm":
                    if (!(FindVip(A("code")) is Vip chosen)) return Fail("会员不存在");
                    cart.vip_no = chosen.vip_no;
                    var confirm = VipDetail(chosen);
                    confirm.vip_pay_pwd = db.pay_ways.FirstOrDefault(p => p.is_vip == "1")?.vip_pay_pwd ?? "0";
                    confirm.vip_pay_mode = db.pay_ways.FirstOrDefault(p => p.is_vip == "1")?.vip_pay_mode ?? "0";
                    confirm.is_quick_pay = "0";
                    return Ok(confirm);
                case "VipClear":
                    cart.vip_no = null;
                    return Ok();
                #endregion

                #region 注册、修改、开卡、换卡、密码
                case "GetVipRegisterInfo":
                    return Ok(new VIPRegisterInfoModel { categories = Categories(), must_properties = new List<string> { "category_no", "phone" }, show_properties = new List<string> { "memo" } });
                case "GetVipCategoryInfo":
                    return Ok(Categories());
                case "RegisterVIP":
                    var category = db.vip_categories.FirstOrDefault(c => c.no == A("category_no")) ?? db.vip_categories.FirstOrDefault();
                    if (A("phone") == "") return Fail("请输入手机号");
                    if (FindVip(A("phone")) != null) return Fail("该手机号已注册会员", CodeType.QueryData);
                    var no = Enumerable.Range(db.vips.Count + 1, 1000).Select(n => $"V{n:0000}").First(n => FindVip(n) == null);
                    db.vips.Add(vip = new Vip { vip_no = no, user_id = no, telephone = A("phone"), name = A("name") == "" ? A("phone") : A("name"), password = "", category_no = category?.no, category_name = category?.name, birthday = A("birth_day"), sex = A("sex"), id_card = A("id_card"), memo = A("memo") });
                    return Ok(new RegisterVIPResultModel { vip_no = vip.vip_no, user_id = UserId(vip), default_pwd = "0" });
                case "GetVipModify":
                    vip = FindVip(A("vip_no"));
                    if (vip == null) return Fail("会员不存在");
                    if (op == "200")
                    {
                        if (A("phone") != "" && FindVip(A("phone")) is Vip other && other != vip) return Fail("该手机号已注册会员");
                        if (db.vip_categories.FirstOrDefault(c => c.no == A("category_no")) is VipCategory cat) { vip.category_no = cat.no; vip.category_name = cat.name; }
                        vip.telephone = A("phone") == "" ? vip.telephone : A("phone");
                        vip.name = A("name") == "" ? vip.name : A("name");
                        vip.birthday = A("birth_day") == "" ? vip.birthday : A("birth_day");
                        vip.sex = A("sex"); vip.id_card = A("id_card"); vip.memo = A("memo");
                    }
                    return Ok(new ModifyResultModel { vip_no = vip.vip_no, user_id = UserId(vip), category_no = vip.category_no, category_name = vip.category_name, telephone = vip.telephone, name = vip.name, id_card = vip.id_card, birthday = vip.birthday, sex = vip.sex, memo = vip.memo });
                case "VipOpenCard":
                    var card = A("card_number");
                    if (card == "") return Fail("请读取或输入卡号");
                    if (db.vips.Any(v => v.card_number == card || v.vip_no == card)) return Fail("该卡号已被使用");
                    if (A("password") != A("confirm_password")) return Fail("两次输入的密码不一致", CodeType.NewPasswordNotEqual);
                    vip = db.vips.FirstOrDefault(v => A("vip_no") != "" && UserId(v) == A("vip_no")) ?? FindVip(A("mobile"));
                    if (vip == null)
                    {
                        var kind = db.vip_categories.FirstOrDefault(c => c.no == A("category_no")) ?? db.vip_categories.FirstOrDefault();
                        db.vips.Add(vip = new Vip { vip_no = card, user_id = card, telephone = A("mobile"), name = A("vip_name"), category_no = kind?.no, category_name = kind?.name, birthday = A("birthday"), sex = A("sex"), password = "" });
                    }
                    else if (!string.IsNullOrEmpty(vip.card_number)) return Fail("该会员已开卡", CodeType.QueryData);
                    vip.card_number = card;
                    if (A("password") != "") vip.password = A("password");
                    return Ok(CardVip(vip));
                case "ReplaceCardVipData":
                    vip = FindVip(A("old_vip_no"));
                    if (vip == null) return Fail("会员不存在");
                    var newNo = A("new_vip_no").Trim();
                    if (newNo == "" || db.vips.Any(v => v.vip_no == newNo || v.telephone == newNo || v.card_number == newNo)) return Fail("新卡号已被使用");
                    vip.user_id = UserId(vip);
                    vip.old_cards.AddRange(new[] { vip.vip_no, vip.card_number }.Where(c => !string.IsNullOrEmpty(c)).Distinct());
                    foreach (var b in db.hung.Concat(new[] { cart, db.recharge }).Where(b => b?.vip_no == vip.vip_no)) b.vip_no = newNo;
                    db.gift_coupons.Where(c => c.vip_no == vip.vip_no).ToList().ForEach(c => c.vip_no = newNo);
                    vip.vip_no = newNo;
                    if (!string.IsNullOrEmpty(vip.card_number)) vip.card_number = newNo;
                    return Ok(CardVip(vip));
                case "ChangeVipPassword":
                    vip = FindVip(A("vip_no"));
                    if (vip == null) return Fail("会员不存在");
                    if (!string.IsNullOrEmpty(vip.password) && vip.password != A("old_password")) return Fail("原密码错误", CodeType.OldPassswordIncorrect);
                    if (A("new_password") == "") return Fail("请输入新密码", CodeType.NewPasswordLength);
                    if (A("new_password") != A("repeat_password")) return Fail("两次输入的密码不一致", CodeType.NewPasswordNotEqual);
                    vip.password = A("new_password");
                    return Ok();
                case "SwipeValidate":
                    vip = FindVip(A("vip_no"));
                    if (vip == null) return Fail("会员不存在");
                    if (A("code") == "" || A("code") != (vip.card_number ?? vip.vip_no)) return Fail("卡号不正确，请刷会员的新卡");
                    return Ok();
                case "VipPayPassword":
                    vip = FindVip(A("vip_no"));
                    if (vip == null) return Fail("会员不存在");
                    if (!string.IsNullOrEmpty(vip.password) && vip.password != A("code")) return Fail("支付密码错误", CodeType.PinError);
                    db.pwd_checked = vip.vip_no;
                    return Ok();
                case "VipFastPay":
                    // 会员快捷支付：购物车的会员用余额付清本单；有支付密码的会员须先验密码（VipPayPassword）
                    vip = FindVip(cart.vip_no);
                    if (cart.lines.Count == 0) return Fail("购物车为空");
                    if (vip == null) return Fail("请先选择会员");
                    var verified = A("is_verified_password") == "1" && db.pwd_checked == vip.vip_no;
                    db.pwd_checked = null;
                    if (!string.IsNullOrEmpty(vip.password) && !verified) return Fail("会员已设置支付密码，请输入密码", CodeType.会员有密);
                    var vipWay = db.pay_ways.FirstOrDefault(p => p.is_vip == "1")?.pay_no;
                    if (AddPay(cart, "sale", vipWay, cart.Owed) is Response<object> unpaid) return unpaid;
                    Finish(cart, "sale");
                    var fast = PayData(cart);
                    fast.vip_fast_operate = "100";
                    return Ok(fast);
                #endregion

                #region 退卡
                case "RefundCardOrder":
                    return Ok();
                case "RefundCardVipData":
                    vip = FindVip(A("vip_no"));
                    if (vip == null) return Fail("会员不存在");
                    var back = D(A("balance"));
                    if (back < 0 || back > vip.balance) return Fail($"退款金额不能大于充值余额【{S(vip.balance)}】");
                    if (D(A("e_change")) != 0) return Fail("会员没有可退的兑赠余额");
                    // 退卡单：从余额里退给会员（付出现金），卡号注销
                    var refund = new Bill { vip_no = vip.vip_no, select_mode = "1", lines = new List<Line> { new Line { code = "refund_card", name = "会员退卡", price = back, org_price = back } } };
                    if (back > 0) refund.pays.Add(new Pay { pay_no = "05", pay_name = db.pay_ways.FirstOrDefault(p => p.pay_no == "05")?.pay_name ?? "现金", amt = back });
                    vip.balance -= back;
                    var closed = vip.card_number;
                    vip.card_number = null;
                    Finish(refund, "refund_card");
                    return Ok(new RefundCardVipInfo
                    {
                        org_recharge_balance = S(vip.balance), org_e_change_balance = "0.00", org_gift_balance = "0.00", org_account_balance = S(vip.balance), org_integral = Q(vip.integral),
                        prints = Prints("退卡小票", refund, new[] { "会员", vip.vip_no }, new[] { "退卡卡号", closed ?? "" }, new[] { "现有余额", S(vip.balance) })
                    });
                #endregion

                #region 积分
                case "VipChangeIntegral":
                case "VipIntegralReprint":
                    vip = FindVip(A("vip_no"));
                    if (vip == null) return Fail("会员不存在");
                    var points = D(A("integral"));
                    if (name == "VipChangeIntegral")
                    {
                        if (points <= 0) return Fail("请输入调整积分");
                        if (A("type") == "1" && points > vip.integral) return Fail("会员积分不足");
                        vip.integral += A("type") == "1" ? -points : points;
                    }
                    return Ok(new VipChangeIntegralDataModel
                    {
                        vip = VipDetail(vip),
                        prints = Prints("积分调整", null, new[] { "会员", vip.vip_no }, new[] { "调整", (A("type") == "1" ? "-" : "+") + Q(points) }, new[] { "现有积分", Q(vip.integral) }, new[] { "备注", A("memo") }, new[] { "时间", Now() })
                    });
                case "IntegralToBalance":
                    if (op == "100") return Ok(new VipChangeIntegralDataModel { integral_to_balance_rule = $"{Q(db.integral_per_yuan)}积分抵1元" });
                    vip = FindVip(A("vip_no"));
                    if (vip == null) return Fail("会员不存在");
                    var move = D(A("integral"));
                    var yuan = Math.Floor(move / db.integral_per_yuan * 100) / 100;
                    if (move <= 0 || yuan <= 0) return Fail($"转储积分至少 {Q(db.integral_per_yuan / 100)}");
                    if (move > vip.integral) return Fail("会员积分不足");
                    if (op == "300")
                    {
                        vip.integral -= move;
                        vip.balance += yuan;
                        db.integral_slip = Prints("积分转储", null, new[] { "会员", vip.vip_no }, new[] { "转出积分", Q(move) }, new[] { "转入余额", S(yuan) }, new[] { "现有积分", Q(vip.integral) }, new[] { "现有余额", S(vip.balance) }, new[] { "时间", Now() });
                    }
                    return Ok(new VipChangeIntegralDataModel { amount = S(yuan), vip = op == "300" ? VipDetail(vip) : null, prints = op == "300" ? db.integral_slip : null });
                case "ReprintIntegralRecharge":
                    return db.integral_slip == null ? Fail("没有积分转储记录") : Ok(new ReprintRefundCardDataModel { prints = db.integral_slip });
                #endregion

                #region 礼券
                case "GiftCouponQuery":
                    vip = FindVip(A("vipno"));
                    if (vip == null) return Fail("会员不存在");
                    db.gift_coupons.ForEach(c => c.selected = false);
                    return Ok(Coupons(vip.vip_no));
                case "GiftCouponSelect":
                    var coupon = db.gift_coupons.FirstOrDefault(c => c.code == A("code") && !c.used);
                    if (coupon == null) return Fail("礼券不存在或已使用");
                    if (A("is_select") == "1" && string.CompareOrdinal(coupon.usable_end_time ?? "", DateTime.Now.ToString("yyyy-MM-dd")) < 0) return Fail("礼券已过期");
                    coupon.selected = A("is_select") == "1";
                    return Ok(Coupons(coupon.vip_no));
                case "WechatGiftCouponQuery":
                    var ticket = db.gift_coupons.FirstOrDefault(c => c.code == A("code"));
                    if (ticket == null) return Fail("礼券不存在");
                    if (ticket.used) return Fail("礼券已使用");
                    if (A("scene") == "1") ticket.used = true;
                    return Ok(new GiftCouponModel { amount = S(ticket.amt), coupon_no = ticket.code, coupon_info = new CouponInfo { couponCode = ticket.code, couponName = ticket.type_name, expireDate = ticket.usable_end_time, retailPrice = S(ticket.amt) } });
                #endregion

                #region 充值
                case "GetPlanList":
                    return Ok(PlanList(FindVip(A("vip_no"))));
                case "RechargeVIP":
                    vip = FindVip(A("vip_no"));
                    if (vip == null) return Fail("会员不存在");
                    // 同一会员的待付充值单保留（付款前会再取一次会员）；换了会员开新单，默认第一个方案
                    if (db.recharge?.vip_no != vip.vip_no || db.recharge.paid_plan != null || db.recharge.repay)
                    {
                        db.recharge = new Bill { kind = "recharge", vip_no = vip.vip_no };
                        UsePlan(db.recharge, db.recharge_plans.FirstOrDefault());
                    }
                    return Ok(PlanList(vip));
                case "RechargePlan":
                case "RechargeSwitchPlan":
                case "RechargeSwitchCustom":
                    if (db.recharge == null) return Fail("请先选择会员");
                    if (name == "RechargeSwitchCustom") UsePlan(db.recharge, null);
                    else UsePlan(db.recharge, db.recharge_plans.FirstOrDefault(p => p.plan_id == (name == "RechargePlan" ? A("plan_id") : db.recharge.plan_id)) ?? db.recharge_plans.FirstOrDefault());
                    return Ok(PlanList(FindVip(db.recharge.vip_no)));
                case "RechargeConfirmCustom":
                    if (db.recharge == null) return Fail("请先选择会员");
                    if (D(A("recharge_amount")) <= 0) return Fail("充值金额不能为零", CodeType.RechargeAmtZero);
                    if (D(A("gift_amount")) < 0) return Fail("赠送金额错误", CodeType.GiftAmountInvalid);
                    UsePlan(db.recharge, null);
                    db.recharge.lines.Add(new Line { code = "recharge", name = "会员充值", price = D(A("recharge_amount")), org_price = D(A("recharge_amount")) });
                    db.recharge.gift = D(A("gift_amount"));
                    return Ok(PlanList(FindVip(db.recharge.vip_no)));
                case "RechargeQuery":
                case "RechargeReprint":
                    return db.orders.LastOrDefault(o => o.kind == "recharge") is Bill paid ? Ok(PayData(paid)) : Fail("没有充值记录");
                case "GetPlanDetail":
                    var shown = db.recharge_plans.FirstOrDefault(p => p.plan_id == A("plan_id"));
                    if (shown == null) return Fail("方案不存在");
                    return Ok(new PlanDataModel { plan_id = shown.plan_id, plan_name = shown.plan_name, amount = S(shown.amount), give_amount = S(shown.give_amount), give_integral = Q(shown.give_integral), give_grow = "0" });
                case "GetDeductList":
                    // 冲减：列出这张充值单的充值与赠送（不留待付的充值单），开一张按充值额退款的单（RefundPay 退完即收回余额）
                    var charged = Order(A("order_id"));
                    if (charged == null || CanDeduct(charged) != "1") return Fail("充值单不存在");
                    if (FindVip(charged.vip_no) is Vip spent && spent.balance < charged.Total + charged.gift) return Fail("会员余额不足，不能冲减");
                    db.recharge = null;
                    db.refund = new Bill { kind = "refund", refund_of = charged.order_id, vip_no = charged.vip_no, lines = { new Line { code = "recharge", name = "储值冲减", price = charged.Total, org_price = charged.Total } } };
                    return Ok(new RechargeResponsModel
                    {
                        total_count = "1", item_titles = new List<string> { "方案", "充值", "赠送", "赠送积分" }, is_show_details = true, is_show_custom = "0", is_custom_tab = "0", is_deduction_enable = "0",
                        items = new List<RechargeSchemeModel> { new RechargeSchemeModel { row = "1", plan_id = charged.plan_id ?? "", plan_name = charged.lines.FirstOrDefault()?.name, amount = S(charged.Total), give_amount = S(charged.gift), give_integral = Q(charged.give_integral), has_reward = charged.gift > 0 || charged.give_integral > 0, coupons_count = "0", real_pay_discount = "" } },
                        vip = FindVip(charged.vip_no) is Vip owner ? RechargeInfo<RechargeVipInfoModel>(owner) : null, sum_amt = S(charged.Total)
                    });
                case "RechargeCancel":
                    db.recharge = null;
                    return Ok(new RechargeResultModel());
                #endregion

                #region 付费会员
                case "GetPaidList":
                case "PaidPlan":
                    vip = FindVip(name == "PaidPlan" ? db.recharge?.vip_no : A("vip_no"));
                    var plus = db.paid_plans.FirstOrDefault(p => p.plan_id == A("plan_id")) ?? db.paid_plans.FirstOrDefault();
                    if (vip != null && plus != null)
                    {
                        if (name == "GetPaidList" || db.recharge?.paid_plan == null) db.recharge = new Bill { kind = "recharge", vip_no = vip.vip_no };
                        UsePaid(db.recharge, plus);
                    }
                    else if (name == "PaidPlan") return Fail("请先选择会员");
                    return Ok(PaidList(vip));
                case "GetPaidDetail":
                    var detailPlan = db.paid_plans.FirstOrDefault(p => p.plan_id == A("plan_id"));
                    if (detailPlan == null) return Fail("方案不存在");
                    return Ok(new PaidDetailResultModel
                    {
                        plan_id = detailPlan.plan_id, plan_name = detailPlan.plan_name, amount = S(detailPlan.price), give_amount = "0.00", give_integral = "0", give_grow = "0", first_give = "",
                        rule = new PaidRule { name = detailPlan.name, org_price = S(detailPlan.org_price), price = S(detailPlan.price), pay_benefits = detailPlan.benefits, gifts = detailPlan.gifts, other_benefits = new List<string>(), duration = $"{detailPlan.months}个月", sum_amt_desc = $"确认支付 ¥{S(detailPlan.price)}", is_disable = "0" }
                    });
                #endregion

                #region 挂账
                case "StartVipCredit":
                    return Ok();
                case "QueryVipCredit":
                    vip = FindVip(A("vip_no"));
                    if (vip == null) return Fail("会员不存在");
                    var owed = Credits(vip).Where(o => CreditOwed(o) > 0).ToList();
                    return Ok(new QueryVipCreditModel
                    {
                        vip_no = vip.vip_no, amount = S(Debt(vip)), total_amount = S(Debt(vip)),
                        orders = owed.Select(o => new CreditOrderModel { sheet_no = o.order_id, sale_date = o.time, sub_amount = S(o.pays.Where(p => p.pay_no == "90").Sum(p => p.amt)), received_amount = S(o.credit_paid), dibs_amount = S(CreditOwed(o)) }).ToList()
                    });
                case "UpdateVipCredit":
                    vip = FindVip(A("vip_no"));
                    if (vip == null) return Fail("会员不存在");
                    var repay = D(A("amount"));
                    if (repay <= 0) return Fail("请输入回款金额");
                    if (repay > Debt(vip)) return Fail("回款金额超过欠款");
                    db.recharge = new Bill { kind = "recharge", vip_no = vip.vip_no, repay = true, lines = new List<Line> { new Line { code = "credit", name = "挂账回款", price = repay, org_price = repay } } };
                    return Ok();
                #endregion
            }
            return null;
        }

        static List<CategoriesInfo> Categories() => db.vip_categories.Select(c => new CategoriesInfo { no = c.no, name = c.name, name_ext = $"{c.no} {c.name}" }).ToList();
    }
}
