// Stand-in for possrv.win32 (see Program.cs): the sale screen: goods tabs, preset and hot goods, cart rows and pages, whole-order discount, allowance and bargain,
// discount details, points exchange, goods details and stock, weighing, AI, gives.
using K.Model.Requests;
using K.Model.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PosSrv
{
    /// <summary>称重商品（取秤上的重量为数量）；助记码（名称拼音首字母，大写）</summary>
    public partial class Goods { public bool weighed; public string short_code; }

    /// <summary>整单折让金额、整单折扣（百分数）；赠品：当前赠品组、选中行（从 1 起）、是否已确认；开单备注</summary>
    public partial class Bill { public decimal allowance, whole_discount = 100; public string give_group, memo; public int give_row = 1; public bool give_done; }

    /// <summary>折让金额是否由整单议价定出；已提示过库存不足（OrderResetItemStockMessage）的商品</summary>
    public partial class Bill { public bool bargain; public List<string> stock_told = new List<string>(); }

    /// <summary>赠品行所属的赠送规则（价格为 0）；积分兑换行（结单时扣会员积分）</summary>
    public partial class Line { public string give_group, box_no; public bool points; }

    /// <summary>积分兑换商品：每件所需积分 integral 与加价 amt，每单限兑 limit 件，可兑库存 stock，截止日期</summary>
    public class PointsGoods { public string code, end_date; public decimal integral, amt, limit, stock; }

    /// <summary>赠送规则：单据（赠品以外）满 min_amt，可从 codes 里挑 count 件赠品</summary>
    public class GiveRule { public string group_id, group_name; public decimal min_amt; public int count; public List<string> codes = new List<string>(); }

    /// <summary>预设商品分类：tab_no 为 pos_ai 的是 AI 识别分类</summary>
    public class Tab { public string tab_no, tab_name; public List<string> codes = new List<string>(); }

    public partial class Db
    {
        public List<Tab> tabs = new List<Tab>();
        public List<string> hot = new List<string>();
        public SettingWeightModel ai_weigh = new SettingWeightModel();
        public List<GiveRule> gives = new List<GiveRule>();
        public List<PointsGoods> points_goods = new List<PointsGoods>();
    }

    internal static partial class Program
    {
        const int PresetPageSize = 24;

        /// <summary>商品查询：编码、名称或助记码（不分大小写）含有 key</summary>
        static bool GoodsMatch(Goods g, string key) => g.code.Contains(key) || g.name.Contains(key) || (g.short_code ?? "").IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>预设、热销或 AI 商品的一页；qty 为 AI 识别时的重量（给出金额）</summary>
        static QueryPresetItemResultModel PresetPage(IEnumerable<string> codes, string key, int page, decimal qty = 0)
        {
            var goods = codes.Select(c => db.goods.FirstOrDefault(g => g.code == c)).Where(g => g != null && (key == "" || GoodsMatch(g, key))).ToList();
            var total = Math.Max((goods.Count + PresetPageSize - 1) / PresetPageSize, 1);
            page = Math.Min(Math.Max(page, 1), total);
            return new QueryPresetItemResultModel
            {
                Page = page.ToString(), Page_Total = total.ToString(), board_page = page.ToString(), Has_Prev = page > 1 ? "1" : "0", Has_Next = page < total ? "1" : "0",
                List = goods.Skip((page - 1) * PresetPageSize).Take(PresetPageSize).Select(g => new QueryPresetItemDetails
                {
                    key = g.code, Code = g.code, Short_Code = g.short_code, Name = g.name, Sale_Price = S(g.price), Unit = g.unit, ai_code_new = g.code,
                    Select = db.cart.lines.Any(l => l.code == g.code) ? "1" : "0", amount = qty > 0 && g.weighed ? S(g.price * qty) : null
                }).ToList()
            };
        }

        /// <summary>单据够条件的赠送规则</summary>
        static List<GiveRule> GiveRules(Bill b) => db.gives.Where(r => b.lines.Where(l => l.give_group == null).Sum(l => l.Amt) >= r.min_amt).ToList();

        /// <summary>某规则已赠出的件数</summary>
        static decimal Given(Bill b, GiveRule r) => b.lines.Where(l => l.give_group == r.group_id).Sum(l => l.qty);

        /// <summary>结算时是否还要弹出赠品选择</summary>
        static bool HasGift(Bill b) => !b.give_done && GiveRules(b).Any(r => Given(b, r) < r.count);

        /// <summary>改当前赠品组第 row 行的赠品数量（qty 为调整后的数量）</summary>
        static Response<object> SetGift(Bill b, int row, Func<decimal, decimal> qty)
        {
            var rule = GiveRules(b).FirstOrDefault(r => r.group_id == b.give_group);
            if (rule == null || row < 1 || row > rule.codes.Count) return Fail("请选择赠品");
            var goods = db.goods.First(g => g.code == rule.codes[row - 1]);
            var line = b.lines.FirstOrDefault(l => l.give_group == rule.group_id && l.code == goods.code);
            var now = Math.Max(qty(line?.qty ?? 0), 0);
            if (Given(b, rule) - (line?.qty ?? 0) + now > rule.count) return Fail($"最多可赠 {rule.count} 件");
            if (line == null) b.lines.Add(line = new Line { code = goods.code, name = goods.name, unit = goods.unit, org_price = goods.price, price = 0, give_group = rule.group_id });
            line.qty = now;
            if (now == 0) b.lines.Remove(line);
            b.give_row = row;
            return Ok(new ExchangeGiftItemDataModel());
        }

        /// <summary>购物车每页的行数（设置的 Item_rows）</summary>
        static int PageRows => int.TryParse(db.config.Item_rows, out var n) && n > 0 ? n : 0;

        /// <summary>商品库存：最近一次提交的盘点单所盘的数量，减去其后卖出、加上其后退回的数量；没有盘点过的商品不记库存（null）</summary>
        static decimal? StockOf(string code)
        {
            var count = db.counts.Where(c => c.state == "2" && c.lines.Any(l => l.code == code)).OrderBy(c => c.upload_time).LastOrDefault();
            if (count == null) return null;
            var since = db.orders.Where(o => (o.kind == "sale" || o.kind == "refund") && string.CompareOrdinal(o.time, count.upload_time) >= 0);
            return count.lines.Where(l => l.code == code).Sum(l => l.qty) - since.Sum(o => o.lines.Where(l => l.code == code).Sum(l => o.kind == "refund" ? -l.qty : l.qty));
        }

        /// <summary>购物车里超出库存、尚未提示过的商品；没有时为 null</summary>
        static string StockMessage(Bill b)
        {
            var shortOf = b.lines.GroupBy(l => l.code).Where(g => !b.stock_told.Contains(g.Key) && StockOf(g.Key) < g.Sum(l => l.qty))
                .Select(g => $"{g.First().name}（库存 {Q(StockOf(g.Key).Value)}{g.First().unit}）").ToList();
            return shortOf.Count > 0 ? string.Join("、", shortOf) + " 库存不足" : null;
        }

        /// <summary>秤上已有的重量（连续称重时前台从读数里减去它）：称重商品的重量加上它们包装箱的箱重（克）</summary>
        static string ScaleLoad(Bill b) => Q(b.lines.Where(l => db.goods.FirstOrDefault(g => g.code == l.code)?.weighed == true).Sum(l => l.qty)
            + b.lines.Sum(l => (db.boxes.FirstOrDefault(x => x.box_no == l.code)?.weight ?? 0) / 1000 * l.qty));

        /// <summary>结算页的整单优惠栏：整单折让、整单折扣、整单议价及其现有金额（discount_no 为 OrderDiscount 的参数；快捷键避开付款方式的 F1–F8 与结算页的 F11）</summary>
        static List<OrderDiscountInfo> OrderDiscounts(Bill b)
        {
            var off = b.whole_discount < 100 ? b.lines.Sum(l => l.price * l.qty) - b.lines.Sum(l => l.Amt) : 0;
            return new[] { ("OrderAllowance", "整单折让", b.bargain ? 0 : b.allowance, "F9"), ("OrderDiscount", "整单折扣", off, "F12"), ("OrderBargain", "整单议价", b.bargain ? b.allowance : 0, "") }
                .Select((d, i) => new OrderDiscountInfo { discount_no = d.Item1, discount_name = d.Item2, short_discount_name = d.Item2, show_discount_name = d.Item3 > 0 ? $"{d.Item2} -{S(d.Item3)}" : d.Item2, discount_amt = S(d.Item3), quick_key = d.Item4, sort = (i + 1).ToString() }).ToList();
        }

        /// <summary>优惠明细：商品优惠（原价与成交价之差，含整单折扣）、赠品、整单折让或议价</summary>
        static OrderDiscountDetailModel DiscountDetail(Bill b)
        {
            var sums = new List<DiscountSum>();
            void Sum(string name, IEnumerable<DiscountDetail> details)
            {
                var list = details.Where(d => D(d.detail_amount) != 0).ToList();
                if (list.Count > 0) sums.Add(new DiscountSum { sum_name = name, sum_amount = S(list.Sum(d => D(d.detail_amount))), discount_detail = list });
            }
            Sum("商品优惠", b.lines.Where(l => l.give_group == null).Select(l => new DiscountDetail { detail_name = l.name, detail_amount = S(l.org_price * l.qty - l.Amt) }));
            Sum("赠品", b.lines.Where(l => l.give_group != null).Select(l => new DiscountDetail { detail_name = l.name, detail_amount = S(l.org_price * l.qty) }));
            Sum(b.bargain ? "整单议价" : "整单折让", new[] { new DiscountDetail { detail_name = b.bargain ? "整单议价" : "整单折让", detail_amount = S(b.allowance) } });
            return new OrderDiscountDetailModel { discount_sum = sums };
        }

        /// <summary>积分兑换规则（未过期的）</summary>
        static PointsGoods PointsRule(string code) => db.points_goods.FirstOrDefault(r => r.code == code && string.CompareOrdinal(r.end_date ?? "9999", DateTime.Now.ToString("yyyy-MM-dd")) >= 0);

        /// <summary>会员还可用于兑换的积分（减去单据里其他兑换行占用的）</summary>
        static decimal PointsLeft(Bill b, Vip vip, Line except) => vip.integral - b.lines.Where(l => l.points && l != except).Sum(l => l.qty * (PointsRule(l.code)?.integral ?? 0));

        /// <summary>把当前行按 qty 件换成积分兑换（OrderOperate 8）；成功时为 null</summary>
        static Response<object> PointsExchange(Bill b, Line line, decimal qty)
        {
            var vip = FindVip(b.vip_no);
            var rule = PointsRule(line.code);
            if (vip == null) return Fail("请先录入会员");
            if (rule == null) return Fail("该商品不参与积分兑换");
            if (qty <= 0 || qty > rule.limit || qty > rule.stock) return Fail($"兑换数量须在 1 到 {Q(Math.Min(rule.limit, rule.stock))} 之间");
            if (qty * rule.integral > PointsLeft(b, vip, line)) return Fail("会员积分不足");
            line.qty = qty;
            line.price = rule.amt;
            line.discount = 1;
            line.points = true;
            return null;
        }

        /// <summary>销售结单：兑换行扣会员积分与兑换库存</summary>
        static void PointsSpent(Bill b)
        {
            foreach (var l in b.lines.Where(l => l.points))
            {
                var rule = PointsRule(l.code) ?? db.points_goods.First(r => r.code == l.code);
                if (FindVip(b.vip_no) is Vip vip) vip.integral -= l.qty * rule.integral;
                rule.stock -= l.qty;
            }
        }

        /// <summary>销售：商品分类、预设与热销商品、购物车行、整单折扣、称重、AI、赠品；不接的成员返回 null</summary>
        static Response<object> Sale(string name, JObject q)
        {
            string A(string key) => Arg(q, key);
            var op = A("operate");
            var cart = db.cart;
            var page = (int)D(A("page"));
            switch (name)
            {
                case "GetTabsInfoList":
                case "GetPresetItemTabs":
                    // 分类类型 2（末级分类）本替身没有
                    var tabs = A("tab_type") == "2" ? new List<Tab>() : db.tabs;
                    return Ok(new PresetItemTabsResultModel { Page = "1", Page_Total = "1", Has_Prev = "0", Has_Next = "0", Tabs = tabs.Select(t => new TabInfo { tab_no = t.tab_no, tab_name = t.tab_name, can_edit = "0" }).ToList() });
                case "GetEndTabsInfoList":
                    return Ok(new PresetItemTabsResultModel { Page = "1", Page_Total = "1", Tabs = new List<TabInfo>() });
                case "GetTabItems":
                    return Ok(PresetPage(db.tabs.FirstOrDefault(t => t.tab_no == A("tab"))?.codes ?? new List<string>(), "", page));
                case "GetPresetList":
                    // AI 识别：key 为识别出的商品码（逗号分隔），qty 为重量；键盘查询（show_mode 1）在全部商品里找；否则在分类里按关键字找
                    if (A("is_ai") == "1") return Ok(PresetPage(A("key").Split(','), "", page, D(A("qty"))));
                    if (A("show_mode") == "1" && A("key") != "") return Ok(PresetPage(db.goods.Select(g => g.code), A("key"), page));
                    return Ok(PresetPage(db.tabs.FirstOrDefault(t => t.tab_no == A("tab"))?.codes ?? db.tabs.SelectMany(t => t.codes), A("key"), page));
                case "GetHotList":
                    return Ok(PresetPage(A("key") == "" ? db.hot : db.goods.Select(g => g.code), A("key"), page));
                case "OrderBuyInput":
                    // 点选有包装箱可选的称重商品：让前台选箱（0.10），由 AddBoxGoods 记入商品（去箱重）与箱子
                    var boxed = A("code").Split(new[] { "{#}" }, StringSplitOptions.None)[0];
                    if (db.goods.Any(g => g.code == boxed && g.weighed) && db.boxes.Any(b => b.codes.Contains(boxed))) return Ok(new InputDataModel { Operate = "0", Assist = "0.10", key = boxed });
                    return Call("OrderInput", q);
                case "OrderOperateItemAdd":
                    // 按键入的数量加一行：code 为 商品{#}数量
                    var typed = A("code").Split(new[] { "{#}" }, StringSplitOptions.None);
                    var item = db.goods.FirstOrDefault(g => g.code == typed[0]);
                    if (item == null) return Fail($"商品不存在：{typed[0]}");
                    if (typed.Length < 2 || D(typed[1]) <= 0) return Fail("数量错误");
                    cart.lines.Add(new Line { code = item.code, name = item.name, unit = item.unit, price = item.price, org_price = item.price, qty = D(typed[1]) });
                    cart.row = cart.lines.Count - 1;
                    return Ok();
                case "OrderReWeight":
                    // 重称当前行
                    var parts = A("code").Split(new[] { "{#}" }, StringSplitOptions.None);
                    var line = cart.lines.Count > 0 ? cart.lines[cart.row] : null;
                    if (line == null || line.code != parts[0]) return Fail("请选择要重新称重的商品");
                    if (db.goods.FirstOrDefault(g => g.code == line.code)?.weighed != true) return Fail("非称重商品不能重新称重");
                    if (parts.Length < 2 || D(parts[1]) <= 0) return Fail("请把商品放到秤上");
                    // 有包装箱可选：这一行连同它的箱子交给选箱后的 AddBoxGoods 重新记入
                    if (db.boxes.Any(b => b.codes.Contains(line.code)))
                    {
                        var boxLine = cart.lines.FirstOrDefault(l => l.code == line.box_no);
                        if (boxLine != null && (boxLine.qty -= 1) <= 0) cart.lines.Remove(boxLine);
                        cart.lines.Remove(line);
                        cart.row = Math.Max(Math.Min(cart.row, cart.lines.Count - 1), 0);
                        return Ok(new InputDataModel { Operate = "0", Assist = "0.10", key = line.code });
                    }
                    line.qty = D(parts[1]);
                    return Ok(new InputDataModel { Operate = "0", message = line.name });
                case "QueryItemPromote":
                    var asked = JArray.Parse(A("json") == "" ? "[]" : A("json"));
                    return Ok(asked.Select(a => db.goods.FirstOrDefault(g => g.code == (string)a["key"] || g.code == (string)a["code"])).Where(g => g != null)
                        .Select(g => new QueryItemListModel { key = g.code, Code = g.code, Name = g.name, Sale_Price = S(g.price), Unit = g.unit, discount_info = "", is_query = "1" }).ToList());
                case "QuerySaleman":
                    // 营业员：本店的收银员（code 为商品码，本替身不按商品分营业员）；OrderOperate 6 记到当前行
                    return Ok(new SalemanDataModel { list = db.users.Select(u => new Saleman { no = u.account, name = u.name }).ToList() });
                case "OrderRemark":
                    // 开单备注：100 读出，200 保存到当前单据
                    if (op == "200") cart.memo = A("remark");
                    return Ok(new OrderQueryRechargeDetailModel { order_id = cart.order_id, memo = cart.memo });
                case "WholeAllowance":
                    // 100 读出，200 设定折让金额
                    var before = cart.lines.Sum(l => l.Amt);
                    if (op == "200")
                    {
                        var allowance = D(A("allowance"));
                        if (cart.lines.Count == 0) return Fail("购物车为空");
                        if (Guard("order_discount") is Response<object> askAllowance) return askAllowance;
                        if (allowance < 0 || allowance >= before) return Fail("折让金额须小于应付金额");
                        cart.allowance = allowance;
                        cart.bargain = false;
                    }
                    return Ok(new WholeAllowanceDataModel { allowance_info = new WholeAllowanceInfo { sum_amt = S(before), sum_paid_amt = S(cart.Total), sum_allowance_amt = S(cart.allowance) } });
                case "WholeDiscount":
                    // 100 读出，200 试算，300 执行；折扣为百分数，100 即取消整单折扣
                    var org = cart.lines.Sum(l => l.price * l.qty);
                    var rate = op == "100" ? cart.whole_discount : D(A("discount"));
                    if (rate <= 0 || rate > 100) return Fail("折扣须在 0 到 100 之间");
                    if (cart.lines.Count == 0) return Fail("购物车为空");
                    if (op == "200" && rate < 100 && Guard("order_discount") is Response<object> askDiscount) return askDiscount;
                    if (op == "300")
                    {
                        cart.whole_discount = rate;
                        cart.lines.ForEach(l => l.discount = rate / 100);
                    }
                    return Ok(new WholeOrderDiscountResultModel
                    {
                        promote_name = "整单折扣", discount = Q(rate), sum_amt = S(org), sum_discount_amt = S(org - cart.lines.Sum(l => Math.Round(l.price * l.qty * rate / 100, 2)))
                    });
                case "GiveGroup":
                    return Ok(new GiveGroupDataModel { list = GiveRules(cart).Select((r, i) => new GiveGroupInfo { line_id = (i + 1).ToString(), group_id = r.group_id, group_name = r.group_name, count = Q(r.count - Given(cart, r)) }).ToList() });
                case "GiveListItem":
                    var rule = GiveRules(cart).FirstOrDefault(r => r.group_id == A("group_id")) ?? GiveRules(cart).FirstOrDefault();
                    if (rule == null) return Fail("没有可选的赠品");
                    cart.give_group = rule.group_id;
                    var gifts = rule.codes.Select(c => db.goods.First(g => g.code == c)).ToList();
                    return Ok(new GiveListItemDataModel
                    {
                        title = $"{rule.group_name}，还可选 {Q(rule.count - Given(cart, rule))} 件", current_page = "1", total_page = "1", total_count = gifts.Count.ToString(),
                        current_line_id = cart.give_row.ToString(), total_qty = Q(Given(cart, rule)), total_amt = "0.00",
                        item_list = gifts.Select((g, i) =>
                        {
                            var given = cart.lines.Where(l => l.give_group == rule.group_id && l.code == g.code).Sum(l => l.qty);
                            return new GiveListItemInfo
                            {
                                line_id = (i + 1).ToString(), key = g.code, item_id = g.code, code = g.code, name = g.name, unit = g.unit, org_price = S(g.price), price = "0.00", page = "1",
                                rebate = "", fresh_type = "0", discount_amt = S(g.price), qty = Q(given), max_qty = Q(rule.count - Given(cart, rule) + given)
                            };
                        }).ToList()
                    });
                case "GiveRow":
                    cart.give_row = (int)D(op);
                    return Ok();
                case "ExchangeGive":
                    var row = (int)D(A("line_id"));
                    return SetGift(cart, row, old => op == "301" ? old + 1 : op == "302" ? old - 1 : D(A("qty")));
                case "GiveSearch":
                    var group = db.gives.FirstOrDefault(r => r.group_id == cart.give_group);
                    var hit = group?.codes.FindIndex(c => c == A("keyword") || db.goods.Any(g => g.code == c && A("keyword") != "" && GoodsMatch(g, A("keyword")))) ?? -1;
                    if (hit < 0) return Fail("赠品中没有该商品");
                    return SetGift(cart, hit + 1, old => old + 1);
                case "ExchangeGivePage":
                    return Ok();
                case "ExchangeGiveConfirm":
                case "ManualGiveConfirm":
                    cart.give_done = true;
                    return Ok(new ExchangeGiveConfirmDataModel { has_exchange = "0", has_gift = "0", is_quick_pay = "0", member_code_pay = "0" });
                case "WholeBargain":
                    // 100 读出，200 议定整单成交价（记为折让）
                    var sum = cart.lines.Sum(l => l.Amt);
                    if (op == "200")
                    {
                        var price = D(A("bargain"));
                        if (cart.lines.Count == 0) return Fail("购物车为空");
                        if (Guard("order_discount") is Response<object> askBargain) return askBargain;
                        if (price <= 0 || price > sum) return Fail("议价金额须大于 0 且不超过应付金额");
                        cart.allowance = sum - price;
                        cart.bargain = true;
                    }
                    return Ok(new WholeBargainDataModel { bargain_info = new WholeBargainInfo { sum_amt = S(sum), sum_paid_amt = S(cart.Total), sum_bargain_amt = S(cart.bargain ? cart.allowance : 0) } });
                case "OrderDiscount":
                    // 只带 token：优惠明细；带 discount_no：结算页整单优惠栏，100 去设定（由前台打开对应功能），200 取消
                    if (q["discount_no"] == null) return Ok(DiscountDetail(cart));
                    if (cart.lines.Count == 0) return Fail("购物车为空");
                    var no = A("discount_no");
                    if (!OrderDiscounts(cart).Any(d => d.discount_no == no) || op != "100" && op != "200") return Fail($"不支持的整单优惠 {no}");
                    if (op == "200" && no == "OrderDiscount")
                    {
                        cart.lines.Where(l => l.discount == cart.whole_discount / 100).ToList().ForEach(l => l.discount = 1);
                        cart.whole_discount = 100;
                    }
                    else if (op == "200" && cart.bargain == (no == "OrderBargain")) cart.allowance = 0;
                    return Ok();
                case "OrderPage":
                    // 购物车翻页：P 上一页、N 下一页，当前行移到该页第一行
                    var size = PageRows;
                    if (cart.lines.Count == 0 || size == 0) return Fail("购物车为空");
                    var at = Math.Min(cart.row, cart.lines.Count - 1) / size;
                    if (op == "P") at = Math.Max(at - 1, 0);
                    else if (op == "N") at = Math.Min(at + 1, (cart.lines.Count - 1) / size);
                    else return Fail("翻页参数错误");
                    cart.row = at * size;
                    return Ok();
                case "GetExchangeInfo":
                    // 当前行的积分兑换条件
                    var current = cart.lines.Count > 0 ? cart.lines[Math.Min(cart.row, cart.lines.Count - 1)] : null;
                    if (current == null) return Fail("购物车为空");
                    var member = FindVip(cart.vip_no);
                    var points = PointsRule(current.code);
                    if (member == null) return Fail("请先录入会员");
                    if (points == null) return Fail("该商品不参与积分兑换");
                    return Ok(new ExchangeInfoModel
                    {
                        can_exchange_integral = Q(PointsLeft(cart, member, current)), exchange_need_integral = Q(points.integral), exchange_limit = Q(points.limit),
                        exchange_stock = Q(points.stock), exchange_enddate = points.end_date, exchange_need_amt = points.amt > 0 ? S(points.amt) : ""
                    });
                case "QueryItemOther":
                case "ItemPlu":
                case "Stock":
                    var code = A("code").Split(new[] { "{#}" }, StringSplitOptions.None)[0].Trim();
                    var goods = db.goods.FirstOrDefault(g => g.code == code);
                    if (goods == null) return Fail($"商品不存在：{code}");
                    var tab = db.tabs.FirstOrDefault(t => t.tab_no != "pos_ai" && t.codes.Contains(goods.code));
                    var stock = StockOf(goods.code);
                    if (name == "Stock")
                        return Ok(new StockDataModel { stock_qty = stock.HasValue ? Q(stock.Value) : "", item_unit = goods.unit, stock_info = stock.HasValue ? Q(stock.Value) + goods.unit : "未盘点，无库存记录" });
                    if (name == "ItemPlu")
                        return Ok(new QueryItemPluResultModel { Code = goods.code, Name = goods.name, Sale_Price = S(goods.price), Qty = goods.weighed ? "0" : "1", Amt = goods.weighed ? "0.00" : S(goods.price) });
                    return Ok(new ItemOtherDataModel
                    {
                        item_id = goods.code, item_no = goods.code, code = goods.code, name = goods.name, short_name = goods.name, unit = goods.unit, sale_price = S(goods.price), org_price = S(goods.price),
                        item_clsno = tab?.tab_no, item_clsname = tab?.tab_name, fresh_type = goods.weighed ? "1" : "0", status = "1", can_input_saleman = "1",
                        sale_no = cart.lines.FirstOrDefault(l => l.code == goods.code)?.sales_no
                    });
                case "LableClass":
                    // 标签分类：预设商品分类（AI 识别分类除外）与其商品
                    return Ok(new LableClassDataModel
                    {
                        list = db.tabs.Where(t => t.tab_no != "pos_ai").Select(t => new LableClassListModel
                        {
                            cls_name = t.tab_name,
                            Item = t.codes.Select(c => db.goods.FirstOrDefault(g => g.code == c)).Where(g => g != null)
                                .Select((g, i) => new LableItemListModel { Cls_no = t.tab_no, Row = (i + 1).ToString(), Code = g.code, Short_Code = g.code, Name = g.name, Unit = g.unit, Fresh_type = g.weighed ? "1" : "0", Sale_Price = S(g.price), Org_Price = S(g.price) }).ToList()
                        }).ToList()
                    });
                case "OrderResetItemStockMessage":
                    // 库存不足已提示：这些商品不再提示
                    var told = StockMessage(cart);
                    cart.stock_told.AddRange(cart.lines.Select(l => l.code).Where(c => StockOf(c) < cart.lines.Where(l => l.code == c).Sum(l => l.qty)).Distinct());
                    return Ok(new Dictionary<string, string> { ["title"] = "库存不足", ["message"] = told ?? "", ["ok"] = "我知道了" });
                case "SettingAIWeigh":
                    // 读出 AI 设置（保存由设置页的成员负责）
                    return op == "100" ? Ok(db.ai_weigh) : null;
            }
            return null;
        }
    }
}
