// Stand-in for possrv.win32 (see Program.cs): take-out orders from delivery platforms.
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PosSrv
{
    /// <summary>外卖订单的一行商品；back 为退货明细里正要退的数量，change 为换入的商品</summary>
    public class TakeLine
    {
        public string code, name, unit;
        public decimal price, qty = 1, refund_qty, apply_qty, back;
        public List<TakeLine> change;
        [JsonIgnore] public decimal Left => qty - refund_qty;
    }

    /// <summary>
    /// 外卖订单（外卖平台经本地服务送来）。status：1 待备货（新单，未处理），3 备货中，15 已核销，2 待派单，13 备货完成（自提单待取货），
    /// 4 待配送，5 配送中，11 待骑手取货，6 申请退款，7 退款完成，8 部分退款，9 已取消，10 已完成；order_type "4" 为自提单
    /// </summary>
    public partial class Takeout
    {
        public string order_id, order_index, platform_id, order_type = "1", status = "1", prev_status, time, receiver_name, receiver_phone, receiver_address,
            remark, pay_method, pick_up_state = "1", delivery_type, express_code, rider_name, rider_phone, cancel_reason, refund_type, refund_reason, refund_time, is_part_refund = "0";
        public int print_number;
        /// <summary>新单已推送播报过（0002 的 prints、voices），每单只播报一次</summary>
        public bool announced;
        public List<TakeLine> lines = new List<TakeLine>();
        public List<NodeModel> nodes = new List<NodeModel>();
    }

    public partial class Db
    {
        public List<Takeout> takeouts = new List<Takeout>();
        public List<TakePlatform> takeout_platforms = new List<TakePlatform>();
        public TakeoutConfigModel takeout_config = new TakeoutConfigModel();
    }

    internal static partial class Program
    {
        static readonly Dictionary<string, string> TakeStatus = new Dictionary<string, string>
        {
            ["1"] = "待备货", ["3"] = "备货中", ["15"] = "已核销", ["2"] = "待派单", ["13"] = "备货完成", ["4"] = "待配送", ["5"] = "配送中", ["11"] = "待取货",
            ["6"] = "申请退款", ["7"] = "退款完成", ["8"] = "部分退款", ["9"] = "已取消", ["10"] = "已完成"
        };

        /// <summary>订单页签：id → 所含状态（"22" 全部订单，"33" 退款售后，两者按日期查）</summary>
        static readonly Dictionary<string, string[]> TakeTabs = new Dictionary<string, string[]>
        {
            ["0"] = new[] { "1" }, ["1"] = new[] { "13" }, ["2"] = new[] { "3", "15", "2", "4", "5", "11" }, ["33"] = new[] { "6", "7", "8" }, ["22"] = TakeStatus.Keys.ToArray()
        };

        /// <summary>待处理（新到、未接单备货）的外卖单数</summary>
        static int TakeUntreated => db.takeouts.Count(t => t.status == "1");

        /// <summary>备货完成、等顾客自提的外卖单数</summary>
        static int TakeWaitSelf => db.takeouts.Count(t => t.status == "13" && t.pick_up_state == "0");

        /// <summary>外卖单数：待处理与待自提（GetWebSocketInfo 的回复与推送 0002 同用）</summary>
        static WebSocketInfoModel TakeInfo() => new WebSocketInfoModel { now = Now(), untreated_count = TakeUntreated.ToString(), wait_self_shipping_count = TakeWaitSelf.ToString() };

        /// <summary>收银台加载时（GetWebSocketInfo）的登录会话：那时前台已读过自动打印，新单才向它播报</summary>
        static Session takeAsked;

        /// <summary>还没播报过的新单（待备货）：只在这次运行里登录的会话、其收银台加载后才有</summary>
        static List<Takeout> TakeFresh() => db.session == null || db.session != signedIn || takeAsked != signedIn ? new List<Takeout>() : db.takeouts.Where(t => t.status == "1" && !t.announced).ToList();

        /// <summary>
        /// 推送外卖（0002，通道打开、订单状态变动和有新单时的心跳）：单数；新单（TakeFresh）各播报一次：
        /// 单号进 prints（开着自动打印时前台逐单取 TakePrintTemplate 打印），语音进 voices
        /// </summary>
        static void TakePush()
        {
            var info = TakeInfo();
            var fresh = TakeFresh();
            fresh.ForEach(t => t.announced = true);
            info.prints = string.Join(",", fresh.Select(t => t.order_id));
            info.voices = string.Join(",", fresh.Select(t => nameof(VoiceEnum.BroadCast)));
            Push("0002", info);
        }

        static Takeout Take(string id)
        {
            var t = db.takeouts.FirstOrDefault(o => o.order_id == id);
            // 种子订单没有时间：第一次读到时算作刚到
            if (t != null && t.time == null)
            {
                t.time = Now();
                t.nodes.ForEach(n => n.time = n.time ?? t.time);
            }
            return t;
        }

        static void TakeMove(Takeout t, string status, string desc)
        {
            t.status = status;
            t.nodes.Add(new NodeModel { time = Now(), desc = desc });
            TakePush();
        }

        static string TakePlatformName(Takeout t) => db.takeout_platforms.FirstOrDefault(p => p.id == t.platform_id)?.name ?? "";
        static string TakeEstimated(Takeout t) => DateTime.TryParse(t.time, out var d) ? d.AddMinutes(45).ToString("yyyy-MM-dd HH:mm") : "";
        static decimal TakeTotal(Takeout t) => t.lines.Sum(l => l.price * l.qty);

        static TakeOrderModel TakeRow(Takeout t) => new TakeOrderModel
        {
            order_id = t.order_id, show_order_id = $"{TakePlatformName(t)} #{t.order_index}", order_index = t.order_index, takeout_platform_id = t.platform_id, order_type = t.order_type,
            status = t.status, status_name = TakeStatus[t.status], estimated_time = TakeEstimated(t), receiver_name = t.receiver_name, receiver_phone = t.receiver_phone,
            receiver_address = t.receiver_address, remark = t.remark, delivery_name = t.rider_name, delivery_phone = t.rider_phone, goods_total_count = Q(t.lines.Sum(l => l.qty)),
            item_total_money = S(TakeTotal(t)), pay_total_money = S(TakeTotal(t)), is_print = t.print_number > 0 ? "1" : "0", print_number = t.print_number.ToString(),
            is_part_refund = t.is_part_refund, refund_type = t.refund_type, pick_up_state = t.pick_up_state, is_show_redispatch = string.IsNullOrEmpty(t.express_code) ? "0" : "1",
            delivery_type_name = t.order_type == "4" ? "到店自提" : "外卖配送"
        };

        static GoodsInfoModel TakeGoods(TakeLine l, decimal qty, string state) => new GoodsInfoModel
        {
            goods_id = l.code, goods_code = l.code, goods_barcode = l.code, goods_name = l.name, goods_unit = l.unit, goods_count = Q(qty), goods_price = S(l.price), item_state = state
        };

        /// <summary>退货明细：行号从 0 起；org_qty 为还可退的数量，qty 为本次要退的数量</summary>
        static TakeoutReturnDetailsModel TakeReturn(Takeout t, string lineId = null) => new TakeoutReturnDetailsModel
        {
            order_id = t.order_id, line_id = lineId, total_qty = Q(t.lines.Sum(l => l.back)), return_total_amt = S(t.lines.Sum(l => l.back * l.price)),
            details = t.lines.Select((l, i) => new TakeoutGoodsDetailsInfoModel
            {
                line_id = i.ToString(), item_id = l.code, code = l.code, name = l.name, org_qty = Q(l.Left), qty = Q(l.back), refund_qty = Q(l.refund_qty), qty_flag = "0",
                org_price = S(l.price), price = S(l.price), org_spec_price = S(l.price), org_amt = S(l.price * l.qty), total_price = S(l.price * l.back),
                can_add = l.back < l.Left ? "1" : "0", can_reduce = l.back > 0 ? "1" : "0"
            }).ToList(),
            curr_details = t.lines.Select((l, i) => new { l, i }).Where(x => x.l.back > 0).Select(x => new TakeoutGoodsInfoModel
            {
                line_id = x.i.ToString(), item_id = x.l.code, code = x.l.code, name = x.l.name, org_price = S(x.l.price), price = S(x.l.price), qty = Q(x.l.back), total_price = S(x.l.price * x.l.back)
            }).ToList()
        };

        /// <summary>退款落账：qty 取每行要退的数量；全退完为退款完成，否则 partStatus（null 时保持原状态，记为部分退款）</summary>
        static void TakeRefund(Takeout t, Func<TakeLine, decimal> qty, string partStatus, string desc)
        {
            foreach (var l in t.lines) { l.refund_qty += qty(l); l.back = 0; l.apply_qty = 0; }
            t.refund_time = Now();
            t.is_part_refund = "1";
            TakeMove(t, t.lines.All(l => l.Left <= 0) ? "7" : partStatus ?? t.status, desc);
        }

        /// <summary>小票版式的一行：几个文本格（按 weight 分宽）</summary>
        static TaskPrintLayout TakeLayout(params TaskPrintLayoutContent[] cells) => new TaskPrintLayout { name = "row", content = JsonConvert.SerializeObject(cells) };
        static TaskPrintLayoutContent TakeCell(string text, string align = "left", string weight = null, string size = "normal") =>
            new TaskPrintLayoutContent { componentType = "text", content = text, textAlign = align, weight = weight, fontSize = size, hideFieldName = "true" };

        /// <summary>外卖订单；不接的成员返回 null</summary>
        static Response<object> TakeOut(string name, JObject q)
        {
            string A(string key) => Arg(q, key);
            var order = Take(A(name == "TakePrintTemplate" ? "orderid" : "order_id"));
            if (order == null && new[] { "GetOrderDetail", "GetOrderNode", "GetTakeoutOrderChange", "TakePrintTemplate", "RefundPart", "ReturnGoodsDetails", "SearchReturnGoodsDetails", "TakeOrderChangeItemList", "TakeOrderChangeItemAmtScope" }.Contains(name))
                return Fail("外卖订单不存在");
            switch (name)
            {
                case "TakeCatalogue":
                    var all = db.takeouts.Select(t => Take(t.order_id)).ToList();
                    var names = new Dictionary<string, string> { ["0"] = "待处理", ["1"] = "待自提", ["2"] = "进行中", ["33"] = "退款/售后", ["22"] = "全部订单" };
                    return Ok(new TakeCatalogueDataModel
                    {
                        untreated_count = TakeUntreated.ToString(),
                        takeout_platforms = new[] { new TakePlatform { id = "0", name = "全部" } }.Concat(db.takeout_platforms).ToList(),
                        order_status = names.Select(n => new TakeOrderState { id = n.Key, name = n.Value, count = (n.Key == "1" ? TakeWaitSelf : all.Count(t => TakeTabs[n.Key].Contains(t.status))).ToString() }).ToList(),
                        refund_status = TakeTabs["33"].Select(s => new TakeOrderState { id = s, name = TakeStatus[s], count = all.Count(t => t.status == s).ToString() }).ToList(),
                        print_types = new List<TakeOrderPrintType> { new TakeOrderPrintType { id = "0", name = "未打印", count = all.Count(t => t.print_number == 0).ToString() }, new TakeOrderPrintType { id = "1", name = "已打印", count = all.Count(t => t.print_number > 0).ToString() } }
                    });
                case "TakeOrderList":
                    var tab = TakeTabs.ContainsKey(A("order_status_id")) ? A("order_status_id") : "0";
                    var subs = A("search_status").Split(',').Where(s => TakeTabs["33"].Contains(s)).ToList();
                    DateTime.TryParse(A("start_time"), out var since);
                    var to = DateTime.TryParse(A("end_time"), out var end) ? end.AddDays(1) : DateTime.MaxValue;
                    // 按单号/货号查时不分页签（"22"、"33" 除外，它们按日期查）
                    var any = (A("keyword") != "" || A("item_code") != "") && tab != "22" && tab != "33";
                    var found = db.takeouts.Select(t => Take(t.order_id)).Where(t => (any || TakeTabs[tab].Contains(t.status) && (tab != "1" || t.pick_up_state == "0"))
                        && (tab != "33" || subs.Count == 0 || subs.Contains(t.status))
                        && (A("platform_id") == "" || A("platform_id") == "0" || t.platform_id == A("platform_id"))
                        && (A("keyword") == "" || new[] { t.order_id, t.order_index, t.receiver_name, t.receiver_phone }.Any(s => s?.Contains(A("keyword")) == true))
                        && (A("item_code") == "" || t.lines.Any(l => l.code.Contains(A("item_code"))))
                        && (A("start_time") == "" && A("end_time") == "" || DateTime.Parse(t.time) >= since && DateTime.Parse(t.time) < to))
                        .OrderByDescending(t => t.time).ToList();
                    var size = Math.Max((int)D(A("page_size")), 1);
                    var pages = Math.Max((found.Count + size - 1) / size, 1);
                    var page = Math.Min(Math.Max((int)D(A("page")), 1), pages);
                    return Ok(new TakeOrderListDataModel { cur_page = page.ToString(), total_page = pages.ToString(), list = found.Skip((page - 1) * size).Take(size).Select(TakeRow).ToList() });
                case "GetOrderDetail":
                    var applied = order.lines.Any(l => l.apply_qty > 0);
                    var refunds = order.lines.Where(l => (applied ? l.apply_qty : l.refund_qty) > 0).Select(l => TakeGoods(l, applied ? l.apply_qty : l.refund_qty, applied ? "申请退款" : "已退款")).ToList();
                    var detail = JObject.FromObject(TakeRow(order)).ToObject<DeliveryOrderDetailModel>();
                    detail.order_time = order.time;
                    detail.pay_method = order.pay_method;
                    detail.delivery_type = order.delivery_type;
                    detail.express_code = order.express_code;
                    detail.cancel_reason = order.cancel_reason;
                    detail.goods_total_price = S(TakeTotal(order));
                    detail.detail_info = new TakeoutDetailInfoModel
                    {
                        goods_list = order.lines.SelectMany(l => new[] { TakeGoods(l, l.qty, l.refund_qty > 0 ? $"已退{Q(l.refund_qty)}" : l.change != null ? "已换货" : "") }
                            .Concat((l.change ?? new List<TakeLine>()).Select(c => TakeGoods(c, c.qty, "换入")))).ToList(),
                        top_list = new List<NameValueModel>
                        {
                            new NameValueModel { name = "订单来源", value = TakePlatformName(order) }, new NameValueModel { name = "下单时间", value = order.time },
                            new NameValueModel { name = "预计送达", value = TakeEstimated(order) }, new NameValueModel { name = "支付方式", value = order.pay_method }
                        },
                        bottom_list = new List<NameValueModel>
                        {
                            new NameValueModel { name = "商品总额", value = S(TakeTotal(order)) }, new NameValueModel { name = "已退金额", value = S(order.lines.Sum(l => l.refund_qty * l.price)) },
                            new NameValueModel { name = "实付金额", value = S(TakeTotal(order)) }
                        }
                    };
                    detail.refund_info = new TakeoutRefundInfoModel
                    {
                        apply_refund_reason = order.refund_reason, apply_refund_time = order.refund_time, refund_total_count = Q(refunds.Sum(r => D(r.goods_count))),
                        apply_refund_money = S(order.lines.Sum(l => (applied ? l.apply_qty : l.refund_qty) * l.price)), list = refunds
                    };
                    return Ok(detail);
                case "GetOrderNode":
                    return Ok(new OrderNodeModel { rider_name = order.rider_name, rider_phone = order.rider_phone, delivery_type = order.delivery_type, express_code = order.express_code, nodes = order.nodes });
                case "GetTakeoutConfig":
                    return Ok(db.takeout_config);
                case "GetTakeoutOrderChange":
                    bool From(params string[] s) => s.Contains(order.status);
                    var op = A("operate");
                    var deliver = new[] { db.takeout_config.aggregate_delivers, db.takeout_config.owner_delivers, db.takeout_config.platform_delivers }
                        .SelectMany(d => d ?? new List<DeliversModel>()).FirstOrDefault(d => d.id == A("express_code"));
                    if (op == "1" && From("1")) TakeMove(order, "3", "商家已接单，开始备货");
                    else if (op == "2" && From("3", "15")) TakeMove(order, order.order_type == "4" ? "13" : "2", "备货完成");
                    else if (op == "3" && From("2", "5", "11") && deliver != null)
                    {
                        order.express_code = deliver.id;
                        order.delivery_type = A("delivery_type") != "" ? A("delivery_type") : deliver.deliveryType;
                        order.rider_name = order.delivery_type == "3" ? db.session?.name : null;
                        TakeMove(order, "4", $"已派单：{deliver.name}");
                    }
                    else if (op == "4" && From("4", "5", "11")) TakeMove(order, "10", "已妥投，订单完成");
                    else if (op == "5" && From("3", "15", "2")) TakeMove(order, "10", "顾客已自提，订单完成");
                    else if (op == "10" && From("13") && order.pick_up_state == "0") { order.pick_up_state = "1"; TakeMove(order, "10", "顾客已取货，订单完成"); }
                    else if (op == "11" && From("4", "5", "11")) { order.express_code = order.delivery_type = order.rider_name = order.rider_phone = null; TakeMove(order, "2", "已取消配送"); }
                    else if ((op == "6" || op == "9") && From("6")) { order.refund_type = A("refund_type"); TakeRefund(order, l => l.apply_qty, "8", "商家同意退款"); }
                    else if (op == "7" && From("6")) { order.lines.ForEach(l => l.apply_qty = 0); TakeMove(order, order.prev_status ?? "1", "商家拒绝退款"); }
                    else if (op == "8" && From("1", "3", "15", "2", "13"))
                    {
                        order.cancel_reason = db.takeout_config.reasons?.FirstOrDefault(r => r.id == A("express_code"))?.name;
                        TakeMove(order, "9", $"商家取消订单：{order.cancel_reason}");
                    }
                    else return Fail($"订单当前为{TakeStatus[order.status]}，不能进行此操作");
                    return Ok();
                case "TakePrintTemplate":
                    var slip = new List<TaskPrintLayout>
                    {
                        TakeLayout(TakeCell($"{TakePlatformName(order)} #{order.order_index}", "center", null, "big")), TakeLayout(TakeCell(C("branch_name"), "center")),
                        TakeLayout(new TaskPrintLayoutContent { componentType = "splitLine" }), TakeLayout(TakeCell("下单时间：" + order.time)),
                        TakeLayout(TakeCell("预计送达：" + TakeEstimated(order))), TakeLayout(TakeCell("订单号：" + order.order_id)),
                        TakeLayout(TakeCell("备注：" + order.remark)), TakeLayout(new TaskPrintLayoutContent { componentType = "splitLine" })
                    };
                    slip.AddRange(order.lines.Select(l => TakeLayout(TakeCell(l.name, "left", "50"), TakeCell("x" + Q(l.qty), "center", "20"), TakeCell(S(l.price * l.qty), "right", "30"))));
                    slip.Add(TakeLayout(new TaskPrintLayoutContent { componentType = "splitLine" }));
                    slip.Add(TakeLayout(TakeCell("实付", "left", "50"), TakeCell(S(TakeTotal(order)), "right", "50")));
                    slip.Add(TakeLayout(TakeCell($"{order.receiver_name} {order.receiver_phone}")));
                    slip.Add(TakeLayout(TakeCell(order.receiver_address)));
                    slip.Add(TakeLayout(new TaskPrintLayoutContent { componentType = "barcode", content = order.order_id }));
                    var printNo = order.print_number++;
                    return Ok(new TakePrintTemplateDataModel { id = order.order_id, type = "takeout", printNum = "1", printNo = printNo.ToString(), layouts = slip });
                case "TakeOrdernewPrint":
                    // 漏单：到了却没打印过的新单
                    var missed = db.takeouts.Where(t => t.status == "1" && t.print_number == 0).Select(t => t.order_id).ToList();
                    return Ok(new TakeOrdernewDataPrintModel { has_order = missed.Count > 0 ? "1" : "0", orders = missed });
                case "ReturnGoodsDetails":
                    var line = int.TryParse(A("line_id"), out var i) && i >= 0 && i < order.lines.Count ? order.lines[i] : null;
                    var op2 = A("operate");
                    if (op2 == "") order.lines.ForEach(l => l.back = 0);
                    else
                    {
                        if (line == null) return Fail("退货商品不存在");
                        var qty = op2 == "301" ? line.back + 1 : op2 == "302" ? line.back - 1 : D(A("qty"));
                        if (qty < 0 || qty > line.Left) return Fail($"可退数量为 0 到 {Q(line.Left)}");
                        line.back = qty;
                    }
                    return Ok(TakeReturn(order, line == null ? null : A("line_id")));
                case "SearchReturnGoodsDetails":
                    var hit = order.lines.FindIndex(l => l.code == A("keyword") || l.name.Contains(A("keyword")));
                    return hit < 0 ? Fail("订单中没有该商品") : Ok(TakeReturn(order, hit.ToString()));
                case "ClearReturnGoodsDetails":
                    db.takeouts.ForEach(t => t.lines.ForEach(l => l.back = 0));
                    return Ok();
                case "RefundPart":
                    if (!order.lines.Any(l => l.back > 0)) return Fail("请先选择要退的商品");
                    order.refund_reason = A("reason");
                    order.refund_type = A("refund_type");
                    TakeRefund(order, l => l.back, null, $"部分退款：{string.Join("、", order.lines.Where(l => l.back > 0).Select(l => l.name + "x" + Q(l.back)))}");
                    return Ok();
                case "TakeOrderChangeItemList":
                    return Ok(new TakeExchangeGoodsDataModel
                    {
                        item_list = order.lines.Select((l, n) => new TakeExchangeGoods
                        {
                            line_id = n.ToString(), item_id = l.code, order_item_id = l.code, sku_id = l.code, upc_code = l.code, item_name = l.name, sku_Name = l.unit, price = S(l.price), qty = (int)l.Left,
                            change_item_list = (l.change ?? new List<TakeLine>()).Select(c => new TakeExchangeGoodsEntyty { item_id = c.code, sku_id = c.code, upc_code = c.code, item_name = c.name, sku_Name = c.unit, price = S(c.price), qty = (int)c.qty }).ToList()
                        }).Where(g => g.qty > 0).ToList()
                    });
                case "TakeOrderChangeItemAmtScope":
                    var from2 = order.lines.FirstOrDefault(l => l.code == A("item_id"));
                    if (from2 == null) return Fail("订单中没有该商品");
                    // 换入商品的总价须在原商品金额的 80%~120% 之间
                    return Ok(new TakeExchangeAmtScope { min_total_price = S(from2.price * from2.Left * 0.8m), max_total_price = S(from2.price * from2.Left * 1.2m) });
                case "TakeOrderSearchItem":
                    var goods = db.goods.Where(g => A("code") != "" && GoodsMatch(g, A("code"))).ToList();
                    if (goods.Count == 0) return Fail("商品不存在");
                    return Ok(new TakeSearchGoods { item_list = goods.Select(g => new TakeExchangeGoodsEntyty { item_id = g.code, sku_id = g.code, upc_code = g.code, item_name = g.name, sku_Name = g.unit, price = S(g.price), qty = 1 }).ToList() });
                case "TakeOrderChangeItem":
                    var change = JsonConvert.DeserializeObject<ExchageData>(A("data"));
                    var target = Take(change?.order_id);
                    if (target == null) return Fail("外卖订单不存在");
                    foreach (var item in change.item_list)
                    {
                        var old = target.lines.FirstOrDefault(l => l.code == item.item_id);
                        var news = item.change_item_list.Select(c => db.goods.FirstOrDefault(g => g.code == c.item_id) is Goods g ? new TakeLine { code = g.code, name = g.name, unit = g.unit, price = g.price, qty = D(c.qty) } : null).ToList();
                        if (old == null || news.Contains(null)) return Fail("换货商品不存在");
                        var sum = news.Sum(n => n.price * n.qty);
                        if (sum < old.price * old.Left * 0.8m || sum > old.price * old.Left * 1.2m) return Fail("换入商品总价超出可换范围");
                        old.change = news;
                        target.nodes.Add(new NodeModel { time = Now(), desc = $"换货：{old.name} 换为 {string.Join("、", news.Select(n => n.name + "x" + Q(n.qty)))}" });
                    }
                    return Ok();
            }
            return null;
        }
    }
}
