// Stand-in for possrv.win32 (see Program.cs): refund by lines, exchange, order inquiry, reprint, upload.
using K.Model.Requests;
using K.Model.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace PosSrv
{
    /// <summary>单据行：原单行记已退数量；退货行记原单行号（从1起）与退货原因；兑奖换入的行做标记</summary>
    public partial class Line { public decimal returned; public int of_line; public string reason; public bool exchange; }

    /// <summary>单据：是否已上传；购物车是否在按商品退货状态；退货单是否已到退款页</summary>
    public partial class Bill { public bool synced, item_return, paying; }

    /// <summary>一次上传（GetSyncList 的行），status：2 上传中，1 完成，0 失败</summary>
    public class Sync : UploadInfoModel { public string status; }

    public partial class Db
    {
        /// <summary>退货方式：1 直接按单退货，2 先选按单或按商品退货</summary>
        public string return_mode = "2";
        public int return_days_max = 7;
        public List<string> return_reasons = new List<string>();
        /// <summary>订单查询的结果（订单号）、当前页与当前行</summary>
        public List<string> order_query = new List<string>();
        public int order_query_page = 1;
        public string order_query_line;
        public List<Sync> syncs = new List<Sync>();
    }

    internal static partial class Program
    {
        const int QueryPageSize = 8;

        /// <summary>退货、换货、订单查询、补打、上传；不接的成员返回 null</summary>
        static Response<object> Orders(string name, JObject q)
        {
            string A(string key) => Arg(q, key);
            var op = A("operate");
            var draft = db.refund;
            switch (name)
            {
                #region 退货
                case "Return":
                    var sale = Order(A("code"));
                    switch (op)
                    {
                        case "100":
                            return Guard("order_refund") ?? Ok(new RefundDataModel { return_info = new RefundInfoModel { return_mode = db.return_mode, return_days_max = db.return_days_max.ToString(), return_days_max_info = $"支持{db.return_days_max}天内的订单退货" } });
                        case "200":
                            var from = DateTime.Now.Date.AddDays(1 - db.return_days_max).ToString("yyyy-MM-dd");
                            var sales = db.orders.Where(o => o.kind == "sale" && string.CompareOrdinal(o.time, from) >= 0 && (A("code") == "" || o.order_id.Contains(A("code")) || FindVip(A("code"))?.vip_no == o.vip_no && o.vip_no != null)).ToList();
                            if (sales.Count == 0) return Fail("单据不存在");
                            return Ok(new RefundDataModel { order_info = new RefundOrderInfoModel { total_count = sales.Count.ToString(), orders = sales.Select((o, i) => new RefundListOrderModel { line_id = (i + 1).ToString(), row = (i + 1).ToString(), order_id = o.order_id, create_time = o.time, sale_time = o.time, sum_amt = S(o.Total), vip_no = o.vip_no, vip_phone = FindVip(o.vip_no)?.telephone, return_status = o.return_status }).ToList() } });
                        case "300":
                            if (sale == null) return Fail("单据不存在");
                            return Ok(new RefundDataModel
                            {
                                order_bill = new RefundOrderBillModel
                                {
                                    order_id = sale.order_id, oper_no = sale.oper_no, oper_name = sale.oper_name, company_name = C("company_name"), mac_no = C("pos_code"), create_time = sale.time, sale_time = sale.time,
                                    total_qty = Q(sale.lines.Sum(l => l.qty)), wait_amt = S(sale.Total), paid_amt = S(sale.pays.Sum(p => p.amt)),
                                    details = sale.lines.Select((l, i) => new RefundOrderBillDetallsModel { line_id = (i + 1).ToString(), item_id = l.code, code = l.code, name = l.name, unit = l.unit, org_qty = Q(l.qty), org_price = S(l.org_price), org_amt = S(l.org_price * l.qty), qty = Q(l.qty), price = S(l.price * l.discount), amt = S(l.Amt) }).ToList(),
                                    pays = sale.pays.Select((p, i) => new RefundOrderBillPaysModel { order_id = sale.order_id, line_id = (i + 1).ToString(), pay_no = p.pay_no, pay_name = p.pay_name, pay_amt = S(p.amt) }).ToList()
                                }
                            });
                        case "400":
                        case "500":
                            if (sale == null || sale.kind != "sale") return Fail("单据不存在");
                            if (sale.return_status == "2") return Fail("该单已退货");
                            // 400 开一张按行退货的草稿（先不选行），500 整单退回各行的可退数量
                            db.refund = new Bill { kind = "refund", refund_of = sale.order_id, vip_no = sale.vip_no };
                            if (op == "500")
                                for (var i = 0; i < sale.lines.Count; i++)
                                    if (sale.lines[i].qty > sale.lines[i].returned) ReturnLine(db.refund, sale, i, sale.lines[i].qty - sale.lines[i].returned);
                            return Ok(new RefundDataModel { order_detail_info = op == "400" ? DraftInfo(db.refund) : null });
                    }
                    return Fail($"不支持的退货操作 {op}");
                case "ReturnDetail":
                    if (op == "500") { db.refund = null; return Ok(new RefundDetailDataModel()); }
                    if (op == "400") return Ok(new RefundDetailDataModel { reasons = db.return_reasons.Select((r, i) => new RefundDetailReasonsModel { id = (i + 1).ToString(), name = r, is_disabled = "0" }).ToList() });
                    var org = Order(draft?.refund_of);
                    if (draft == null || org == null) return Fail("没有待退货的单据");
                    var index = int.TryParse(A("code"), out var lineId) ? lineId - 1 : -1;
                    switch (op)
                    {
                        case "100":
                            // 扫码或输入编码：原单中第一件还能再退的该商品加 1
                            if (A("code") == "") break;
                            index = org.lines.FindIndex(l => l.code == A("code") && l.qty - l.returned > Chosen(draft, org.lines.IndexOf(l)));
                            if (index < 0) return Fail(org.lines.Any(l => l.code == A("code")) ? "该商品已无可退数量" : $"原单中没有该商品：{A("code")}");
                            return ChangeQty(draft, org, index, Chosen(draft, index) + 1);
                        case "200":
                            if (index < 0 || index >= org.lines.Count) return Fail("行号错误");
                            draft.row = index;
                            var l0 = org.lines[index];
                            var c0 = draft.lines.FirstOrDefault(l => l.of_line == index + 1);
                            return Ok(new RefundDetailDataModel
                            {
                                order_curr_detail = new RefundDetailCurrModel
                                {
                                    line_id = (index + 1).ToString(), item_id = l0.code, code = l0.code, name = l0.name, unit = l0.unit, org_qty = Q(l0.qty - l0.returned), org_price = S(l0.price * l0.discount),
                                    org_amt = S((l0.qty - l0.returned) * l0.price * l0.discount), qty = Q(c0?.qty ?? 0), price = S(l0.price * l0.discount), amt = S(c0?.Amt ?? 0), reason = c0?.reason, qty_flag = QtyFlag(l0), is_default_max_qty = "0"
                                }
                            });
                        case "300":
                            // 详情窗口确认：当前行（200 选中的行）按输入的数量与原因退
                            var set = ChangeQty(draft, org, draft.row, D(A("qty")));
                            if (set.Code == CodeType.Success && draft.lines.FirstOrDefault(l => l.of_line == draft.row + 1) is Line why) why.reason = A("reason");
                            return set;
                        case "301":
                        case "302":
                        case "303":
                            if (index < 0 || index >= org.lines.Count) return Fail("行号错误");
                            return ChangeQty(draft, org, index, op == "301" ? Chosen(draft, index) + 1 : op == "302" ? Chosen(draft, index) - 1 : D(A("qty")));
                        case "600":
                            if (index < 0 || index >= org.lines.Count) return Fail("行号错误");
                            return ChangeQty(draft, org, index, 0);
                        case "700":
                            if (draft.lines.Count == 0) return Fail("请选择退货商品");
                            break;
                        default:
                            return Fail($"不支持的退货操作 {op}");
                    }
                    return Ok(new RefundDetailDataModel { order_detail_info = DraftInfo(draft) });
                case "ReturnItem":
                    // 100 购物车进入按商品退货（无原单），200 退出
                    if (op == "100" && db.cart.lines.Count > 0) return Fail("请先结算或挂起当前单据");
                    db.cart.item_return = op == "100";
                    return Ok();
                case "PreUnionPay":
                    return draft == null ? Fail("没有待退款的单据") : Ok(new PreUnionPayDataModel { order_id = draft.refund_of, amount = S(Math.Max(draft.Owed, 0)) });
                #endregion

                #region 兑奖（换入商品进购物车）
                case "ExChangeOrder":
                    return Ok();
                case "ExChangeGoodsList":
                    var found = db.goods.Where(g => A("code") != "" && GoodsMatch(g, A("code"))).ToList();
                    if (found.Count == 0) return Fail($"没有找到商品：{A("code")}");
                    return Ok(new ExChangeGoodsListDataModel { list = found.Select(g => new ExChangeGoodsListInfoModel { item_code = g.code, name = g.name, item_no = g.code, price = S(g.price) }).ToList() });
                case "ExChangeOrderInput":
                    var parts = A("code").Split('#');
                    var goods = db.goods.FirstOrDefault(g => g.code == parts[0]);
                    if (goods == null) return Fail($"商品不存在：{parts[0]}");
                    var qty = parts.Length > 1 && D(parts[1]) > 0 ? D(parts[1]) : 1;
                    db.cart.lines.Add(new Line { code = goods.code, name = goods.name, unit = goods.unit, price = goods.price, org_price = goods.price, qty = qty, exchange = true });
                    db.cart.row = db.cart.lines.Count - 1;
                    return Ok();
                case "ExChangeOrderDetail":
                    var got = db.cart.lines.Where(l => l.exchange).ToList();
                    return Ok(new ExChangeOrderDetailDataModel
                    {
                        sum_amt = S(got.Sum(l => l.Amt)),
                        detail = got.Select(l => new ExChangeOrderDetailInfoModel { item_type = "1", item_code = l.code, name = l.name, item_no = l.code, price = S(l.price), factor_qty = "1", qty = Q(l.qty), amt = S(l.Amt) }).ToList()
                    });
                #endregion

                #region 订单查询
                case "StartOrderQuery":
                case "GetTimeLine":
                    return Ok(new OrderQueryTimeLineModel { list = Enumerable.Range(0, db.return_days_max).Select(i => DateTime.Now.Date.AddDays(-i).ToString("yyyy-MM-dd")).Select(d => new TimeLineModel { id = d, name = d }).ToList() });
                case "GetOrderQueryList":
                    var type = A("order_type");
                    var key = A("keyword");
                    db.order_query = db.orders.Where(o => (type == "4" ? !o.synced : Account(o) == type) && (A("order_time") == "" || o.time.StartsWith(A("order_time")))
                        && (key == "" || o.order_id.Contains(key) || o.vip_no != null && (o.vip_no == key || FindVip(o.vip_no)?.telephone == key))).Select(o => o.order_id).Reverse().ToList();
                    db.order_query_page = 1;
                    db.order_query_line = null;
                    return Ok(QueryPage());
                case "OrderQueryList_Page":
                    var pages = Math.Max((db.order_query.Count + QueryPageSize - 1) / QueryPageSize, 1);
                    db.order_query_page = Math.Min(Math.Max(db.order_query_page + (op == "0" ? -1 : 1), 1), pages);
                    db.order_query_line = null;
                    return Ok(QueryPage());
                case "OrderQueryList_Row":
                    db.order_query_line = op;
                    return Ok();
                case "QueryOrderDetail":
                case "QueryExChangeOrderInfo":
                    var o1 = Order(A("order_id"));
                    if (o1 == null) return Fail("单据不存在");
                    if (name == "QueryExChangeOrderInfo")
                        return Ok(new QueryExChangeOrderInfoResultModel
                        {
                            brh_no = C("branch_no"), cashier_name = o1.oper_name, pos_no = C("pos_code"), order_time = o1.time, total_num = Q(o1.lines.Sum(l => l.qty)), total_amount = S(o1.Total),
                            total_discounts = S(o1.lines.Sum(l => l.org_price * l.qty) - o1.Total), can_refund = CanRefund(o1), pay_info = PayInfo<QueryExChangeOrderPayInfo>(o1),
                            details = o1.lines.Select((l, i) => new QueryExChangeOrderDetailsInfo { line_id = (i + 1).ToString(), item_type = l.exchange ? "1" : "0", item_code = l.code, item_name = l.name, item_no = l.code, item_id = l.code, unit = l.unit, qty = Q(l.qty), org_price = S(l.org_price), org_amt = S(l.org_price * l.qty), price = S(l.price * l.discount), amt = S(l.Amt) }).ToList()
                        });
                    return Ok(new QueryOrderDetailResultModel
                    {
                        shop_no = C("branch_no"), cashier_name = o1.oper_name, pos_no = C("pos_code"), order_time = o1.time, total_num = Q(o1.lines.Sum(l => l.qty)), total_amount = S(o1.Total),
                        total_discounts = S(o1.lines.Sum(l => l.org_price * l.qty) - o1.Total), can_refund = CanRefund(o1), is_show_gift_coupon = "0", pay_info = PayInfo<QueryOrderDetailPayInfo>(o1),
                        goods = o1.lines.Select((l, i) => new QueryOrderDetailGoodsInfo { line_id = (i + 1).ToString(), code = l.code, item_name = l.name, price = S(l.price * l.discount), org_price = S(l.org_price), quantity = Q(l.qty), total_amount = S(l.Amt), discounts = S(l.org_price * l.qty - l.Amt) }).ToList()
                    });
                case "QueryStoreInfo":
                case "GetCreditDetail":
                    var o2 = Order(A("order_id"));
                    if (o2 == null) return Fail("单据不存在");
                    var vip2 = FindVip(o2.vip_no);
                    // 挂账回款：应收为回款前的欠款，已收、本次为回款额，尚欠为回款后的欠款，明细为所冲的挂账单
                    var due2 = o2.repay ? o2.debt_before : o2.Total;
                    var got2 = o2.repay ? o2.Total : o2.pays.Sum(p => p.amt);
                    var left2 = o2.repay ? due2 - got2 : Math.Max(o2.Owed, 0);
                    return Ok(new QueryStoreInfoResultModel
                    {
                        brh_no = C("branch_no"), branch_name = C("branch_name"), vip_no = o2.vip_no, vip_name = vip2?.name, vip_telephone = vip2?.telephone, cashier_no = o2.oper_no, cashier_name = o2.oper_name, pos_no = C("pos_code"),
                        order_time = o2.time, total_num = Q(o2.lines.Sum(l => l.qty)), total_amount = S(o2.Total), total_discounts = S(o2.lines.Sum(l => l.org_price * l.qty) - o2.Total), can_refund = "0",
                        sub_amount_total = S(due2), received_amount_total = S(got2), current_amount_total = S(got2), dibs_amount_total = S(left2), dibs_amount = S(left2),
                        pay_info = PayInfo<QueryStorePayInfo>(o2),
                        details = o2.repay ? o2.cleared ?? new List<QueryStoredetailsInfo>() : o2.lines.Select((l, i) => new QueryStoredetailsInfo { line_id = (i + 1).ToString(), code = l.code, name = l.name, price = S(l.price * l.discount), qty = Q(l.qty), amount = S(l.Amt) }).ToList()
                    });
                case "GetRechargeDetail":
                case "GetRefundCardDetail":
                    var o3 = Order(A("order_id"));
                    if (o3 == null || Account(o3) != "2") return Fail("单据不存在");
                    var vip3 = FindVip(o3.vip_no);
                    var pays3 = o3.pays.Select(p => new PaysModel { pay_name = p.pay_name, pay_amt = S(p.amt) }).ToList();
                    if (name == "GetRefundCardDetail")
                        return Ok(new OrderRefundCardDetailModel { order_id = o3.order_id, brh_no = C("branch_no"), sale_time = o3.time, cashier_no = o3.oper_no, cashier_name = o3.oper_name, pos_no = C("pos_code"), vip_no = o3.vip_no, vip_name = vip3?.name, vip_telephone = vip3?.telephone, balance = S(vip3?.balance ?? 0), refund_type_name = "退卡", pays = pays3 });
                    return Ok(new OrderQueryRechargeDetailModel
                    {
                        order_id = o3.order_id, brh_no = C("branch_no"), sale_time = o3.time, oper_no = o3.oper_no, oper_name = o3.oper_name, mac_no = C("pos_code"), vip_no = o3.vip_no, vip_name = vip3?.name, vip_phone = vip3?.telephone,
                        amount = S(o3.Total), gift_amount = S(o3.gift), curr_balance = S(vip3?.balance ?? 0), integral = Q(vip3?.integral ?? 0), recharge_type = o3.kind, can_vip_deduct = CanDeduct(o3), pays = pays3,
                        pay_info = PayInfo<QueryOrderDetailPayInfo>(o3)
                    });
                #endregion

                #region 补打
                case "GetRechargeReprint":
                    var o4 = Order(A("id"));
                    if (o4 == null || Account(o4) != "2") return Fail("单据不存在");
                    var slip = PayData(o4);
                    slip.prints = Prints("充值小票（补打）", o4);
                    return Ok(slip);
                case "ReprintStoreOrder":
                case "ReprintExChangeOrder":
                case "ReprintGiftCoupon":
                case "ReprintRefundCardOrder":
                case "ReprintCreditOrder":
                    // 退卡后的补打（reprint_type 1）不带单号：补打最近一张退卡单
                    var o5 = name == "ReprintRefundCardOrder" && A("order_id") == "" && A("reprint_type") == "1" ? db.orders.LastOrDefault(o => o.kind == "refund_card") : Order(A(name == "ReprintGiftCoupon" ? "code" : "order_id"));
                    if (o5 == null) return Fail("单据不存在");
                    var title = name == "ReprintExChangeOrder" ? "兑奖小票" : name == "ReprintGiftCoupon" ? "赠券" : name == "ReprintRefundCardOrder" ? "退卡小票" : name == "ReprintCreditOrder" ? "还款小票" : "门店单";
                    return Ok(new { prints = Prints(title + "（补打）", o5) });
                #endregion

                #region 上传
                case "SyncOrder":
                    var waiting = db.orders.Where(o => !o.synced).ToList();
                    if (waiting.Count == 0) return Fail("没有需要上传的账目");
                    if (db.syncs.Any(s => s.status == "2")) return Fail("正在上传，请稍候");
                    var sync = new Sync { line_id = (db.syncs.Count + 1).ToString(), sync_time = Now(), total_num = waiting.Count.ToString(), count = "0", percent = "0", message = "上传中", status = "2" };
                    db.syncs.Add(sync);
                    new Thread(() => Upload(sync, waiting)) { IsBackground = true }.Start();
                    return Ok();
                case "GetSyncList":
                    return Ok(new OrderQuerySyncListModel { list = db.syncs.Where(s => s.status == A("type")).Reverse().Cast<UploadInfoModel>().ToList() });
                #endregion
            }
            return null;
        }

        #region 退货草稿
        /// <summary>按原单第 index 行退 qty（数量为零时去掉该退货行）</summary>
        static void ReturnLine(Bill draft, Bill sale, int index, decimal qty)
        {
            var l = sale.lines[index];
            draft.lines.RemoveAll(r => r.of_line == index + 1);
            if (qty > 0) draft.lines.Add(new Line { code = l.code, name = l.name, unit = l.unit, sales_no = l.sales_no, price = l.price, org_price = l.org_price, discount = l.discount, qty = qty, of_line = index + 1 });
            draft.lines.Sort((a, b) => a.of_line.CompareTo(b.of_line));
        }

        /// <summary>草稿里原单第 index 行已选的退货数量</summary>
        static decimal Chosen(Bill draft, int index) => draft.lines.FirstOrDefault(l => l.of_line == index + 1)?.qty ?? 0;

        /// <summary>改一行的退货数量：不能小于零，也不能超过该行还能退的数量（已退过的不能再退）</summary>
        static Response<object> ChangeQty(Bill draft, Bill sale, int index, decimal qty)
        {
            var l = sale.lines[index];
            if (qty < 0) return Fail("退货数量不能小于零");
            if (qty > l.qty - l.returned) return Fail(l.qty == l.returned ? "该商品已退完" : $"退货数量不能超过可退数量 {Q(l.qty - l.returned)}");
            if (QtyFlag(l) == "0" && qty != Math.Floor(qty)) return Fail("该商品只能按整数退货");
            ReturnLine(draft, sale, index, qty);
            var info = DraftInfo(draft);
            info.first_match_index = index.ToString();
            info.first_match_line_id = (index + 1).ToString();
            return Ok(new RefundDetailDataModel { order_detail_info = info, first_match_index = index.ToString() });
        }

        static string QtyFlag(Line l) => l.unit == "kg" ? "1" : "0";

        /// <summary>按行退货的界面：原单各行（可退数量与本次退货数量）和本次退货的行</summary>
        static RefundDetailInfoModel DraftInfo(Bill draft)
        {
            var sale = Order(draft.refund_of);
            return new RefundDetailInfoModel
            {
                order_id = sale.order_id, return_status = sale.return_status, total_amt = S(sale.Total), return_total_amt = S(draft.Total), total_qty = Q(draft.lines.Sum(l => l.qty)),
                first_match_index = "0", first_match_line_id = "1",
                details = sale.lines.Select((l, i) => new RefundDetailsModel
                {
                    order_id = sale.order_id, row = (i + 1).ToString(), line_id = (i + 1).ToString(), code = l.code, name = l.name, unit = l.unit, org_qty = Q(l.qty - l.returned), org_price = S(l.org_price),
                    org_spec_price = S(l.price * l.discount), org_amt = S(l.org_price * l.qty), qty = Q(Chosen(draft, i)), price = S(l.price * l.discount), amt = S(Chosen(draft, i) * l.price * l.discount), qty_flag = QtyFlag(l),
                    can_add = l.qty - l.returned > Chosen(draft, i) ? "1" : "0", can_reduce = Chosen(draft, i) > 0 ? "1" : "0", is_default_max_qty = "0"
                }).ToList(),
                curr_details = draft.lines.Select(l => new RefundCurrDetailsModel { line_id = l.of_line.ToString(), item_id = l.code, code = l.code, name = l.name, unit = l.unit, qty = Q(l.qty), price = S(l.price * l.discount), amt = S(l.Amt), org_price = S(l.org_price), org_qty = Q(l.qty), reason = l.reason, is_item_gift = "0" }).ToList()
            };
        }

        /// <summary>退货单付清后（Finish）：原单各行记上已退数量，全部退完的原单为已退货（2），否则部分退货（1）；按商品退货的购物车换新</summary>
        static void Refunded(Bill b)
        {
            if (b == db.cart) db.cart = new Bill();
            var sale = Order(b.refund_of);
            if (sale == null) return;
            // 储值冲减：收回这张充值单的充值、赠送与赠送积分
            if (sale.kind == "recharge") { var v = FindVip(sale.vip_no); v.balance -= sale.Total + sale.gift; v.integral -= sale.give_integral; sale.return_status = "2"; return; }
            foreach (var l in b.lines.Where(l => l.of_line > 0)) sale.lines[l.of_line - 1].returned += l.qty;
            sale.return_status = sale.lines.All(l => l.returned >= l.qty) ? "2" : "1";
        }
        #endregion

        #region 订单查询
        /// <summary>账目：1 零售（销售、退货、兑奖），2 充值类（充值、退卡、还款，详情按 recharge_type 分），3 门店</summary>
        static string Account(Bill o) => o.kind == "sale" || o.kind == "refund" ? "1" : o.kind == "store" ? "3" : o.kind == "recharge" || o.kind == "refund_card" || o.kind == "credit" ? "2" : "";

        static string CanRefund(Bill o) => o.kind == "sale" && o.return_status != "2" ? "1" : "0";

        /// <summary>储值冲减：未冲减过的储值充值单（不是还款、付费会员）</summary>
        static string CanDeduct(Bill o) => o.kind == "recharge" && !o.repay && o.paid_plan == null && o.return_status != "2" ? "1" : "0";

        /// <summary>查询结果的当前页</summary>
        static OrderQueryListModel QueryPage()
        {
            var page = db.order_query.Skip((db.order_query_page - 1) * QueryPageSize).Take(QueryPageSize).Select(Order).Where(o => o != null).ToList();
            var first = (db.order_query_page - 1) * QueryPageSize;
            return new OrderQueryListModel
            {
                current_page = db.order_query_page, total_page = Math.Max((db.order_query.Count + QueryPageSize - 1) / QueryPageSize, 1), total_count = db.order_query.Count,
                current_line_id = db.order_query_line ?? (page.Count > 0 ? (first + 1).ToString() : ""), is_sync = db.orders.Any(o => !o.synced) ? "1" : "0",
                list = page.Select((o, i) => new QueryListModel
                {
                    line_id = (first + i + 1).ToString(), order_id = o.order_id, order_amt = S(o.kind == "refund" || o.select_mode == "1" ? -o.Total : o.Total), oper_date = o.time, vip_no = o.vip_no, vip_show_info = FindVip(o.vip_no)?.telephone ?? "",
                    order_type = o.kind == "sale" && o.lines.Any(l => l.exchange) ? "exchange" : o.kind, recharge_type = Account(o) == "2" ? (o.repay ? "credit" : o.kind) : "",
                    order_type_name = o.kind == "refund" ? "退货" : o.repay ? "挂账回款" : o.kind == "recharge" ? "充值" : o.kind == "store" ? (o.select_mode == "1" ? "门店付款" : "门店收款") : o.lines.Any(l => l.exchange) ? "兑奖" : o.kind == "sale" ? "销售" : o.kind,
                    trans_flag = o.synced ? "1" : "0", can_refund = CanRefund(o), can_vip_deduct = CanDeduct(o), is_light = o.kind == "refund" ? "1" : "0", print_invoice_msg = ""
                }).ToList()
            };
        }

        /// <summary>详情里的付款栏（三种详情各有同样栏目的类）：每行"名称, 金额"，最后是合计与找零</summary>
        static List<List<T>> PayInfo<T>(Bill o)
        {
            object Row(string k, decimal v) => new[] { new { type = "text", text_key = k, text_value = S(v), weight = "1", text_align = "left" } };
            return JToken.FromObject(o.pays.Select(p => Row(p.pay_name, p.amt)).Concat(new[] { Row("合计", o.Total), Row("找零", o.change) })).ToObject<List<List<T>>>();
        }
        #endregion

        /// <summary>上传：逐单标记已上传，每单推送一次进度（0004），完了推送未上传数（0003）</summary>
        static void Upload(Sync sync, List<Bill> waiting)
        {
            for (var i = 0; i < waiting.Count; i++)
            {
                Thread.Sleep(300);
                lock (gate)
                {
                    waiting[i].synced = true;
                    sync.count = (i + 1).ToString();
                    sync.percent = Math.Round(100m * (i + 1) / waiting.Count).ToString();
                    if (i == waiting.Count - 1) { sync.status = "1"; sync.message = "上传完成"; }
                    foreach (var f in new[] { "orders", "syncs" })
                        File.WriteAllText(Path.Combine(dir, f + ".json"), JsonConvert.SerializeObject(typeof(Db).GetField(f).GetValue(db), Formatting.Indented));
                }
                Push("0004", new { Status = int.Parse(sync.status), Total = waiting.Count, Finished = i + 1, Message = sync.message });
            }
            Push("0003", new { wait_sync_count = db.orders.Count(o => !o.synced).ToString() });
        }
    }
}
