// Stand-in for possrv.win32 (see Program.cs): shift and daily settlement, duty date, pay-in, store revenue and expenditure, batch inventory.
using K.Model.Requests;
using K.Model.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PosSrv
{
    /// <summary>门店收支项目（大类下的 children 为可登记的项目）</summary>
    public class StoreItem { public string code, name, type, is_refund, select_mode, price, qty, amt, mark; public List<StoreItem> children; }

    /// <summary>缴款单的一行：某支付方式本班应缴（due）与实缴（amt、qty，未录入为空）</summary>
    public class PayInLine { public string pay_no, pay_name, amt = "", qty = ""; public decimal due; }

    /// <summary>订单的营业日期；门店收支单的方向（select_mode "1" 为从钱箱付出）；盘点单的批次、状态（"1" 草稿，"2" 已提交）、单号、上传时间、打印次数</summary>
    public partial class Bill { public string trade_date, select_mode, batch_no, state, sheet_no, upload_time; public int print_count; }

    public partial class Db
    {
        /// <summary>营业日期（yyyy-MM-dd）；空为当天。ChangeTradeDate 设，打印日结清空，登录后的 AfterLoginValid 读</summary>
        public string trade_date;
        /// <summary>缴款：正在录入的缴款单、已确认的缴款</summary>
        public List<PayInLine> pay_in;
        public List<Bill> pay_ins = new List<Bill>();
        /// <summary>门店收支：项目与待付的收支单</summary>
        public List<StoreItem> store_items = new List<StoreItem>();
        public Bill store;
        /// <summary>批次盘点：批次、盘点单（各有自己的商品行）、正在盘点的单号</summary>
        public List<BatchListModel> batches = new List<BatchListModel>();
        public List<Bill> counts = new List<Bill>();
        public string counting;
    }

    internal static partial class Program
    {
        static string TradeDate => string.IsNullOrEmpty(db.trade_date) ? DateTime.Now.ToString("yyyy-MM-dd") : db.trade_date;
        static JObject LastShift => db.shifts.LastOrDefault();
        /// <summary>本班（上次交班之后）的单据与缴款</summary>
        static List<Bill> ShiftOrders => db.orders.Skip((int?)LastShift?["order_count"] ?? 0).Where(o => !o.practice).ToList();
        static List<Bill> ShiftPayIns => db.pay_ins.Skip((int?)LastShift?["pay_in_count"] ?? 0).ToList();
        static Bill Counting => db.counts.FirstOrDefault(c => c.order_id == db.counting);

        /// <summary>单据按支付方式的实收：现金减去找零；退货与付出的门店收支为负</summary>
        static IEnumerable<Pay> Takings(Bill o) => o.pays
            .Concat(o.change > 0 ? new[] { new Pay { pay_no = "05", pay_name = o.pays.FirstOrDefault(p => p.pay_no == "05")?.pay_name ?? "现金", amt = -o.change } } : new Pay[0])
            .Select(p => new Pay { pay_no = p.pay_no, pay_name = p.pay_name, amt = o.kind == "refund" || o.select_mode == "1" ? -p.amt : p.amt });

        /// <summary>按支付方式汇总的结算行：pay_amt、detail.sum_amt 为净额，detail.total_amt 为不含退货的总额</summary>
        static List<T> PayLines<T>(IEnumerable<Bill> bills) => JArray.FromObject(bills.SelectMany(o => Takings(o).Select(p => new { p, o }))
            .GroupBy(x => x.p.pay_no).Select(g => new
            {
                pay_no = g.Key, pay_name = g.First().p.pay_name, pay_amt = S(g.Sum(x => x.p.amt)), is_show_detail = "1",
                detail = new { sum_amt = S(g.Sum(x => x.p.amt)), total_amt = S(g.Where(x => x.o.kind != "refund").Sum(x => x.p.amt)), total_qty = g.Select(x => x.o).Distinct().Count().ToString() }
            })).ToObject<List<T>>();

        /// <summary>一个收银员（或本班）的结算：零售、会员充值、门店收支、缴款</summary>
        static SettlementDutyModel Duty(string no, string name, List<Bill> os, List<Bill> ins, string type, string date)
        {
            decimal Sum(IEnumerable<Bill> bills) => bills.SelectMany(Takings).Sum(p => p.amt);
            var sales = os.Where(o => o.kind == "sale" || o.kind == "refund").ToList();
            var charges = os.Where(o => o.kind == "recharge").ToList();
            var stores = os.Where(o => o.kind == "store").ToList();
            return new SettlementDutyModel
            {
                cashier_no = no, cashier_name = name, settle_type = type, title = type == "settle_duty" ? "班结" : "日结", on_date = date, print_time = Now(),
                pos_no = C("pos_code"), branch_no = C("branch_no"), branch_name = C("branch_name"), currency_code = "¥",
                total_amt = S(Sum(os)), total_num = os.Count.ToString(), pay_in_amt = S(Sum(ins)),
                sale = new SettlementSaleModel
                {
                    title = "零售", total_amt = S(Sum(sales)), total_num = sales.Count.ToString(), pay_in_amt = S(Sum(ins)),
                    sale_amt = S(sales.Where(o => o.kind == "sale").Sum(o => o.Total)), sale_num = sales.Count(o => o.kind == "sale").ToString(),
                    return_amt = S(sales.Where(o => o.kind == "refund").Sum(o => o.Total)), return_num = sales.Count(o => o.kind == "refund").ToString(),
                    pays = PayLines<SettlementSalePayModel>(sales), pay_in_pays = PayLines<SettlementSalePayModel>(ins)
                },
                vip_charge = new SettlementVipModel
                {
                    title = "会员充值", total_amt = S(Sum(charges)), total_num = charges.Count.ToString(), recharge_num = charges.Count.ToString(),
                    recharge_amt = S(charges.Sum(o => o.Total)), pays = PayLines<SettlementVipPayModel>(charges)
                },
                extra_income = new SettlementExtraModel { title = "门店收支", total_amt = S(Sum(stores)), total_num = stores.Count.ToString(), pays = PayLines<SettlementExtraPayModel>(stores) }
            };
        }

        /// <summary>结算单的打印行</summary>
        static IEnumerable<string[]> DutyRows(SettlementDutyModel d) => new[]
        {
            new[] { "收银员", $"{d.cashier_no} {d.cashier_name}" }, new[] { "日期", d.on_date },
            new[] { "销售", $"{d.sale.sale_num} / {d.sale.sale_amt}" }, new[] { "退货", $"{d.sale.return_num} / {d.sale.return_amt}" }
        }.Concat(d.sale.pays.Select(p => new[] { p.pay_name, p.pay_amt })).Concat(new[]
        {
            new[] { d.vip_charge.title, $"{d.vip_charge.recharge_num} / {d.vip_charge.recharge_amt}" }, new[] { d.extra_income.title, d.extra_income.total_amt },
            new[] { "已缴款", d.pay_in_amt }, new[] { "合计", d.total_amt }
        });

        /// <summary>交班：记下本班的汇总与到此为止的单据、缴款数，下一班从这里起算</summary>
        static JObject CloseShift()
        {
            var done = ShiftOrders;
            var shift = JObject.FromObject(new
            {
                oper_no = db.session?.account, oper_name = db.session?.name, from = (string)LastShift?["to"] ?? "", to = Now(), order_count = db.orders.Count, pay_in_count = db.pay_ins.Count,
                sale_count = done.Count(o => o.kind == "sale"), sale_amt = S(done.Where(o => o.kind == "sale").Sum(o => o.Total)),
                refund_count = done.Count(o => o.kind == "refund"), refund_amt = S(done.Where(o => o.kind == "refund").Sum(o => o.Total)),
                recharge_amt = S(done.Where(o => o.kind == "recharge").Sum(o => o.Total)),
                pays = done.SelectMany(Takings).GroupBy(p => p.pay_name).Select(g => new { pay_name = g.Key, amt = S(g.Sum(p => p.amt)) }),
                cash = S(done.SelectMany(Takings).Where(p => p.pay_no == "05").Sum(p => p.amt))
            });
            db.shifts.Add(shift);
            return shift;
        }

        /// <summary>缴款单的明细与合计</summary>
        static List<PayInModel> PayInDetails => db.pay_in.Select((l, i) => new PayInModel { line_id = i.ToString(), name = l.pay_name, qty = l.qty, amt = l.amt }).ToList();

        /// <summary>盘点单的快捷菜单：盘点能做的改数量、删除与整单取消（名称取快捷菜单的目录）</summary>
        static List<HotMenuPreview> CountMenu() => db.hot_menu?["item_operate"].Concat(db.hot_menu["other_operate"])
            .Where(i => new[] { "ItemQty", "ItemDelete", "OrderDelete" }.Contains((string)i["no"])).Select(i => MenuItem(i).ToObject<HotMenuPreview>()).ToList();

        /// <summary>盘点单的表头与商品</summary>
        static InventoryInfoModel CountInfo(Bill c) => new InventoryInfoModel
        {
            order_no = c.order_id, batch_no = c.batch_no, sheet_no = c.sheet_no, seq_no = db.batches.FirstOrDefault(b => b.batch_no == c.batch_no)?.seq_no,
            range_name = db.batches.FirstOrDefault(b => b.batch_no == c.batch_no)?.range_name, brh_no = C("branch_no"), brh_name = C("branch_name"),
            brh_info = $"{C("branch_no")} {C("branch_name")}", oper_no = c.oper_no, oper_name = c.oper_name, oper_info = $"{c.oper_no} {c.oper_name}",
            mac_no = C("pos_code"), pos_no = C("pos_code"), save_time = c.time, upload_time = c.upload_time, state = c.state, fail_msg = "",
            print_count = c.print_count.ToString(), total_qty = Q(c.lines.Sum(l => l.qty)), total_amount = S(c.Total),
            list = c.lines.Select((l, i) => new GoodsInfo { seq_no = (i + 1).ToString(), code = l.code, org_code = l.code, name = l.name, unit = l.unit, price = S(l.price), org_price = S(l.org_price), qty = Q(l.qty), amt = S(l.Amt) }).ToList()
        };

        /// <summary>盘点单小票</summary>
        static List<PrintTemplateData> CountPrints(Bill c) => Prints("盘点单", null, new[] { new[] { "单号", c.sheet_no ?? c.order_id }, new[] { "批次", c.batch_no }, new[] { "盘点人", c.oper_name } }
            .Concat(c.lines.Select(l => new[] { l.name, Q(l.qty) })).Concat(new[] { new[] { "合计数量", Q(c.lines.Sum(l => l.qty)) } }).ToArray());

        /// <summary>交班与日结、营业日、缴款、门店收支、批次盘点；不接的成员返回 null</summary>
        static Response<object> Shift(string name, JObject q)
        {
            string A(string key) => Arg(q, key);
            var op = A("operate");
            var count = Counting;
            var row = count?.lines.Count > 0 ? count.lines[Math.Min(count.row, count.lines.Count - 1)] : null;
            switch (name)
            {
                #region 交班、结算、营业日
                case "Shift":
                    return Ok(CloseShift());
                case "Settlement":
                    var duty = op == "settle_duty";
                    var date = A("date") != "" ? A("date") : duty ? "" : TradeDate;
                    var os = (duty ? ShiftOrders : db.orders).Where(o => !o.practice && (date == "" || (o.trade_date ?? o.time).StartsWith(date))).ToList();
                    var ins = (duty ? ShiftPayIns : db.pay_ins).Where(o => date == "" || o.time.StartsWith(date)).ToList();
                    var day = date == "" ? TradeDate : date;
                    var mine = Duty(db.session?.account, db.session?.name, os, ins, op, day);
                    var daily = duty ? new List<SettlementDutyModel>() : os.Select(o => o.oper_no).Concat(ins.Select(o => o.oper_no)).Distinct()
                        .Select(no => Duty(no, db.users.FirstOrDefault(u => u.account == no)?.name, os.Where(o => o.oper_no == no).ToList(), ins.Where(o => o.oper_no == no).ToList(), op, day)).ToList();
                    var settled = new SettlementDataModel
                    {
                        duty_settlement = mine, daily_settlement = daily, open_cash_box = A("is_print") == "1" && os.SelectMany(Takings).Any(p => p.pay_no == "05") ? "1" : "0",
                        prints = Prints(duty ? "班结单" : "日结单", null, (duty ? new List<SettlementDutyModel> { mine } : daily).SelectMany(DutyRows).ToArray())
                    };
                    if (A("is_print") == "1" && duty) CloseShift();
                    // 打印营业日的日结即关账：营业日期清空，下次登录（AfterLoginValid）取当天，不再提示 9005
                    if (A("is_print") == "1" && !duty && day == TradeDate) db.trade_date = null;
                    return Ok(settled);
                case "ChangeTradeDate":
                    if (!DateTime.TryParse(A("trade_date"), out var trade)) return Fail("营业日期格式错误");
                    db.trade_date = trade.ToString("yyyy-MM-dd");
                    return Ok();
                #endregion

                #region 缴款：应缴为本班各支付方式的实收减去本班已缴
                case "PayInStart":
                    var taken = ShiftOrders.SelectMany(Takings).Concat(ShiftPayIns.SelectMany(Takings).Select(p => new Pay { pay_no = p.pay_no, amt = -p.amt })).ToList();
                    db.pay_in = db.pay_ways.Select(w => new PayInLine { pay_no = w.pay_no, pay_name = w.pay_name, due = taken.Where(p => p.pay_no == w.pay_no).Sum(p => p.amt) }).ToList();
                    return Ok();
                case "GetPayInList":
                case "RefreshPayInList":
                    if (db.pay_in == null) return Fail("请先开始缴款");
                    var totalAmt = S(db.pay_in.Sum(l => D(l.amt)));
                    var totalQty = Q(db.pay_in.Sum(l => D(l.qty)));
                    if (name == "RefreshPayInList") return Ok(new PayInRefreshDataModel { total_amt = totalAmt, total_qty = totalQty, details = PayInDetails });
                    return Ok(new PayInDataModel
                    {
                        payable_people = $"{db.session?.account} {db.session?.name}", branch = $"{C("branch_no")} {C("branch_name")} / {C("pos_code")}", time = Now(),
                        trade_date = TradeDate, total_amt = totalAmt, total_qty = totalQty, currency_code = "¥", details = PayInDetails
                    });
                case "EditPayable":
                    if (db.pay_in == null) return Fail("请先开始缴款");
                    if (!int.TryParse(A("line_id"), out var at) || at < 0 || at >= db.pay_in.Count) return Fail("缴款行不存在");
                    if (A("value") != "" && D(A("value")) < 0) return Fail("请输入正确的数值");
                    if (A("type") == "2") db.pay_in[at].qty = A("value") == "" ? "" : Q(Math.Floor(D(A("value"))));
                    else db.pay_in[at].amt = A("value") == "" ? "" : S(D(A("value")));
                    return Ok();
                case "PayInListConfirm":
                    if (db.pay_in == null) return Fail("请先开始缴款");
                    if (db.pay_in.All(l => l.amt == "") && A("is_append") != "1")
                        return Fail("尚未录入缴款金额，是否继续缴款？", CodeType.金额不能为空);
                    var wrong = db.pay_in.Select((l, i) => new { l, i }).Where(x => D(x.l.amt) != x.l.due).ToList();
                    if (wrong.Count > 0)
                        return new Response<object>
                        {
                            Code = CodeType.实缴超出票券交易金额, Data = new PayInConfirmDataModel { line_id = string.Join(",", wrong.Select(x => x.i)) },
                            Message = "实缴与应缴不符：" + string.Join("，", wrong.Select(x => $"{x.l.pay_name} 实缴 {S(D(x.l.amt))} 应缴 {S(x.l.due)}"))
                        };
                    db.pay_ins.Add(new Bill
                    {
                        kind = "pay_in", order_id = $"JK{DateTime.Now:yyyyMMdd}{C("pos_code")}{db.pay_ins.Count + 1:000}", time = Now(), oper_no = db.session?.account, oper_name = db.session?.name,
                        pays = db.pay_in.Where(l => D(l.amt) != 0).Select(l => new Pay { pay_no = l.pay_no, pay_name = l.pay_name, amt = D(l.amt) }).ToList()
                    });
                    db.pay_in = null;
                    return Ok(new PayInConfirmDataModel());
                case "PayInListPrint":
                    var payIn = db.pay_ins.LastOrDefault();
                    if (payIn == null) return Fail("没有缴款记录");
                    return Ok(new PayDataModel
                    {
                        Order_id = payIn.order_id, sale_time = payIn.time, oper_no = payIn.oper_no, oper_name = payIn.oper_name,
                        prints = Prints(A("is_reprint") == "1" ? "缴款单（补打）" : "缴款单", null, new[] { new[] { "单号", payIn.order_id }, new[] { "时间", payIn.time }, new[] { "缴款人", payIn.oper_name } }
                            .Concat(payIn.pays.Select(p => new[] { p.pay_name, S(p.amt) })).Concat(new[] { new[] { "合计", S(payIn.pays.Sum(p => p.amt)) } }).ToArray())
                    });
                case "PayInListExit":
                    db.pay_in = null;
                    return Ok();
                #endregion

                #region 门店收支：登记的项目成为待付的收支单，由支付（scene 2）付清后记为 store 订单
                case "GetStoreOrder":
                    return db.store_items.Count > 0 ? Ok() : Fail("没有门店收支项目");
                case "getStoreItems":
                    return Ok(new getStoreItemsDataModel { list = db.store_items.Select(s => new list { code = s.code, name = s.name }).ToList() });
                case "GetStoreItemChilders":
                    var group = db.store_items.FirstOrDefault(s => s.code == A("code"));
                    if (group == null) return Fail("收支项目不存在");
                    return Ok(new StoreItemModel { list = group.children.Select(s => new StoreItemChilders { code = s.code, name = s.name }).ToList() });
                case "PayStoreItemChilders":
                    var item = db.store_items.SelectMany(s => s.children).FirstOrDefault(s => s.code == A("id"));
                    if (item == null) return Fail("收支项目不存在");
                    return Ok(JObject.FromObject(item).ToObject<PayStoreItemModel>());
                case "PayStoreItem":
                    var regs = JsonConvert.DeserializeObject<List<StoreItem>>(A("json") == "" ? "[]" : A("json"));
                    if (regs.Count == 0 || regs.Any(r => D(r.amt) <= 0 || D(r.qty) <= 0)) return Fail("金额和数量须大于零");
                    db.store = new Bill
                    {
                        kind = "store", select_mode = regs[0].select_mode,
                        lines = regs.Select(r => new Line { code = r.code, name = r.name, qty = D(r.qty), price = D(r.amt) / D(r.qty), org_price = D(r.amt) / D(r.qty) }).ToList()
                    };
                    return Ok();
                #endregion

                #region 批次盘点：盘点单有自己的商品行，不动销售购物车
                case "Inventory_Enabled":
                    return Ok(new InventoryEnabledModel { enabled = db.batches.Count > 0 ? "1" : "0" });
                case "Inventory_GetBatchList":
                    return Ok(db.batches);
                case "Inventory_GetList":
                    var back = new[] { 0, 1, 6, 29 }[Math.Min(Math.Max((int)D(A("date")), 0), 3)];
                    var found = db.counts.Where(c => c.state == A("type") && DateTime.Parse(c.time).Date >= DateTime.Today.AddDays(-back)
                        && DateTime.Parse(c.time).Date <= (A("date") == "1" ? DateTime.Today.AddDays(-1) : DateTime.Today)).Reverse().ToList();
                    return Ok(new InventoryListModel { sub_count = "0", list = found.Select(CountInfo).ToList() });
                case "Inventory_Start":
                    if (A("order_no") != "")
                    {
                        if (!db.counts.Any(c => c.order_id == A("order_no"))) return Fail("盘点单不存在");
                        db.counting = A("order_no");
                        return Ok(CountInfo(Counting));
                    }
                    if (!db.batches.Any(b => b.batch_no == A("batch_no"))) return Fail("盘点批次不存在");
                    var started = new Bill { kind = "count", state = "1", batch_no = A("batch_no"), time = Now(), oper_no = db.session?.account, oper_name = db.session?.name, order_id = $"PD{DateTime.Now:yyyyMMdd}{C("pos_code")}{db.counts.Count + 1:000}" };
                    db.counts.Add(started);
                    db.counting = started.order_id;
                    return Ok(CountInfo(started));
                case "Inventory_GetInfo":
                    return db.counts.FirstOrDefault(c => c.order_id == (A("order_no") == "" ? db.counting : A("order_no"))) is Bill info ? Ok(CountInfo(info)) : Fail("盘点单不存在");
                case "Inventory_GetGoodsList":
                    return count == null ? Fail("请先开始盘点") : Ok(CartData(count));
                case "Inventory_AddGoods":
                    if (count == null) return Fail("请先开始盘点");
                    if (count.state == "2") return Fail("盘点单已提交，不能修改");
                    var parts = A("code").Split(new[] { "{#}" }, StringSplitOptions.None);
                    var goods = db.goods.FirstOrDefault(g => g.code == parts[0].Trim());
                    if (goods == null) return Fail($"商品不存在：{parts[0]}");
                    var counted = count.lines.FirstOrDefault(l => l.code == goods.code);
                    if (counted == null) count.lines.Add(counted = new Line { code = goods.code, name = goods.name, unit = goods.unit, price = goods.price, org_price = goods.price, qty = 0 });
                    counted.qty += parts.Length > 1 && D(parts[1]) > 0 ? D(parts[1]) : 1;
                    count.row = count.lines.IndexOf(counted);
                    return Ok(new InputGoodsDataModel { operate = "1", message = counted.name, item = CartRow(counted, count.row) });
                case "Inventory_GoodsOperate":
                    if (row == null) return Fail("盘点单没有商品");
                    if (count.state == "2") return Fail("盘点单已提交，不能修改");
                    if (op == "2") { count.lines.Remove(row); count.row = Math.Max(Math.Min(count.row, count.lines.Count - 1), 0); }
                    else if (op == "1" && D(A("code")) >= 0 && A("code") != "") row.qty = D(A("code"));
                    else return Fail("数量错误");
                    return Ok();
                case "Inventory_RowGoodsJumpPage":
                    if (row == null) return Fail("盘点单没有商品");
                    if (op == "P") count.row = Math.Max(count.row - 1, 0);
                    else if (op == "N") count.row = Math.Min(count.row + 1, count.lines.Count - 1);
                    else if (int.TryParse(op, out var index) && index >= 1 && index <= count.lines.Count) count.row = index - 1;
                    else return Fail("行号错误");
                    return Ok();
                case "Inventory_PageGoodsJumpPage":
                    // 盘点单只有一页（CartData 的 Page_count 为 1）
                    return count == null ? Fail("请先开始盘点") : Ok();
                case "Inventory_AllDelete":
                    if (count == null || count.state == "2") return Fail("盘点单不能修改");
                    count.lines.Clear();
                    count.row = 0;
                    return Ok();
                case "Inventory_Submit":
                    if (count == null) return Fail("请先开始盘点");
                    if (count.lines.Count == 0 || count.state == "2")
                        return new Response<object> { Code = CodeType.Fail, Message = "提交失败", Data = new CommonMsgModel { Title = "提交失败", Message = count.state == "2" ? "盘点单已提交" : "盘点单没有商品", Ok = "重新提交", Cancel_Text = "取消" } };
                    count.state = "2";
                    count.upload_time = Now();
                    count.sheet_no = "SH" + count.order_id.Substring(2);
                    var submitted = CountInfo(count);
                    submitted.prints = CountPrints(count);
                    return Ok(submitted);
                case "Inventory_Print":
                    if (count == null) return Fail("请先开始盘点");
                    count.print_count++;
                    var printed = CountInfo(count);
                    printed.prints = CountPrints(count);
                    return Ok(printed);
                case "Inventory_Exit":
                    if (count != null && count.state == "1" && count.lines.Count == 0) db.counts.Remove(count);
                    db.counting = null;
                    return Ok(new InventoryExitModel { state = count?.state ?? "" });
                #endregion
            }
            return null;
        }
    }
}
