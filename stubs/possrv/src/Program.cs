// Stand-in for possrv.win32, the local POS server behind K.DataService (the real one is a separate program that also talks to the back office).
// Start: possrv.win32.exe "<RunModel JSON>" (mono possrv.win32.exe '{"Port":"9090","Data_Path":"/tmp/pos"}'); listens on 127.0.0.1:Port only.
// Rule: POST /{IDataService member} with the arguments as JSON, reply a JSON Response<T>; GET /StartService is the push channel (one SocketData JSON a line).
// Data: JSON files under {Data_Path}/possrv/, seeded from data/*.json beside the program (seed.json and one file per area).
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace PosSrv
{
    /// <summary>商品；control_price、control_discount、control_qty 为购物车行的改价、折扣、改数量控制（"0" 不许改；数量 "1" 只许整数，其他值可带小数）</summary>
    public partial class Goods { public string code, name, unit, control_price = "1", control_discount = "1", control_qty = "1"; public decimal price; }

    /// <summary>收银员</summary>
    public partial class User { public string account, password, name; public List<string> powers = new List<string>(); }

    /// <summary>会员</summary>
    public partial class Vip { public string vip_no, name, telephone, password, category_no, category_name; public decimal balance, integral; }

    /// <summary>单据行</summary>
    public partial class Line
    {
        public string code, name, unit, sales_no;
        public decimal price, org_price, qty = 1, discount = 1;
        [JsonIgnore] public decimal Amt => Math.Round(price * qty * discount, 2);
    }

    /// <summary>付款行</summary>
    public partial class Pay { public string pay_no, pay_name; public decimal amt; }

    /// <summary>单据：购物车、挂单、退货、充值和已完成的订单都用它</summary>
    public partial class Bill
    {
        public string order_id, kind = "sale", time, oper_no, oper_name, vip_no, refund_of, return_status = "0";
        public int row;
        public decimal change, gift;
        public List<Line> lines = new List<Line>();
        public List<Pay> pays = new List<Pay>();
        [JsonIgnore] public decimal Total => lines.Sum(l => l.Amt) - allowance;
        [JsonIgnore] public decimal Owed => Total - pays.Sum(p => p.amt);
    }

    /// <summary>当前登录</summary>
    public class Session { public string token, account, name, time; }

    /// <summary>全部数据；每个字段存为 {字段名}.json</summary>
    public partial class Db
    {
        public Dictionary<string, string> company = new Dictionary<string, string>();
        public List<User> users = new List<User>();
        public List<Goods> goods = new List<Goods>();
        public List<Vip> vips = new List<Vip>();
        public List<PayWayModel> pay_ways = new List<PayWayModel>();
        public ConfigModel config = new ConfigModel();
        public SettingModel setting = new SettingModel();
        public Session session;
        public Bill cart = new Bill();
        public List<Bill> hung = new List<Bill>();
        public Bill refund, recharge;
        public List<Bill> orders = new List<Bill>();
        public List<JObject> shifts = new List<JObject>();
    }

    internal static partial class Program
    {
        static Db db;
        static string dir;
        static readonly object gate = new object();
        static readonly List<StreamWriter> channels = new List<StreamWriter>();
        /// <summary>这次运行里登录的会话（存下的上次会话不算）：外卖新单只在它的收银台加载后播报（TakeFresh）</summary>
        static Session signedIn;
        /// <summary>心跳定时器（存在字段里，免得被回收后停跳）</summary>
        static Timer beat;

        static void Main(string[] args)
        {
            run = JsonConvert.DeserializeObject<RunModel>(args.Length > 0 ? args[0] : "{}") ?? new RunModel();
            dir = Path.Combine(string.IsNullOrEmpty(run.Data_Path) ? AppDomain.CurrentDomain.BaseDirectory : run.Data_Path, "possrv");
            Directory.CreateDirectory(dir);
            // 初始数据：data 下各区域的 JSON 合在一起（seed.json 与各区域文件）
            var seed = new JObject();
            foreach (var file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"), "*.json"))
                seed.Merge(JObject.Parse(File.ReadAllText(file)));
            db = new Db();
            foreach (var f in typeof(Db).GetFields())
            {
                var file = Path.Combine(dir, f.Name + ".json");
                var token = File.Exists(file) ? JToken.Parse(File.ReadAllText(file)) : seed[f.Name];
                if (token != null && token.Type != JTokenType.Null) f.SetValue(db, token.ToObject(f.FieldType));
            }
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{(string.IsNullOrEmpty(run.Port) ? "9090" : run.Port)}/");
            listener.Start();
            Console.WriteLine($"possrv stand-in on {listener.Prefixes.First()} data {dir}");
            // 心跳：每 10 秒推送一次，有新单时随后推送外卖（0002）
            beat = new Timer(_ => { Push("0000", Heartbeat()); lock (gate) if (TakeFresh().Any()) TakePush(); }, null, 10000, 10000);
            while (true)
            {
                var ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        static void Serve(HttpListenerContext ctx)
        {
            var name = ctx.Request.Url.AbsolutePath.Trim('/');
            var res = ctx.Response;
            res.ContentType = "application/json; charset=utf-8";
            if (name == "StartService")
            {
                res.SendChunked = true;
                var w = new StreamWriter(res.OutputStream, new UTF8Encoding(false)) { AutoFlush = true };
                lock (channels) channels.Add(w);
                Push("0000", Heartbeat());
                lock (gate) TakePush();
                return;
            }
            object reply;
            try
            {
                string body;
                using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
                var q = JObject.Parse(string.IsNullOrWhiteSpace(body) ? "{}" : body);
                lock (gate)
                {
                    reply = Call(name, q);
                    foreach (var f in typeof(Db).GetFields())
                        File.WriteAllText(Path.Combine(dir, f.Name + ".json"), JsonConvert.SerializeObject(f.GetValue(db), Formatting.Indented));
                }
            }
            catch (Exception e)
            {
                reply = Fail(e.Message);
            }
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
            res.ContentLength64 = bytes.Length;
            res.OutputStream.Write(bytes, 0, bytes.Length);
            res.Close();
        }

        /// <summary>向所有推送通道发一条 SocketData</summary>
        static void Push(string cmd, object data)
        {
            var line = JsonConvert.SerializeObject(new { id = Guid.NewGuid().ToString("N"), type = "push", cmd, data });
            lock (channels)
                foreach (var w in channels.ToList())
                    try { w.WriteLine(line); } catch (Exception) { channels.Remove(w); }
        }

        /// <summary>视频叠加器（外设设置存了设备编号时）：推送 0006 的一行销售文字，status "1" 先清屏（每单第一件商品）</summary>
        static void Overlay(string message, bool clear)
        {
            if (!string.IsNullOrEmpty(db.other_device?.video_device?.video_device_no)) Push("0006", new VideoSupModel { message = message, status = clear ? "1" : "0" });
        }

        static HeartbeatDataModel Heartbeat() => new HeartbeatDataModel { Online_status = "1", Vip_Online_Status = "1", Notify_count = Unread, Notify_new = Unread, Order_count = "0", Login_Rate = 100, Now = Now(), Upgrade_file_path = UpgradePackage() };

        #region 工具
        static Response<object> Ok(object data = null, string message = "成功") => new Response<object> { Code = CodeType.Success, Message = message, Data = data };
        static Response<object> Fail(string message, CodeType code = CodeType.Fail) => new Response<object> { Code = code, Message = message };
        static string S(decimal d) => d.ToString("0.00", CultureInfo.InvariantCulture);
        static string Q(decimal d) => d.ToString("0.###", CultureInfo.InvariantCulture);
        static decimal D(string s) => decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out var d) ? d : 0;
        static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        static User CurrentUser => db.users.FirstOrDefault(u => u.account == db.session?.account);
        static Bill Order(string id) => db.orders.FirstOrDefault(o => o.order_id == id);
        static Vip FindVip(string code) => db.vips.FirstOrDefault(v => !string.IsNullOrEmpty(code) && (v.vip_no == code || v.telephone == code));
        static string C(string key) => db.company.TryGetValue(key, out var v) ? v : "";

        /// <summary>收银员须有权限才能做的操作：权限名与授权框显示的名称</summary>
        static readonly Dictionary<string, string> Powers = new Dictionary<string, string>
        {
            ["item_qty"] = "修改数量", ["item_delete"] = "删除商品", ["item_price"] = "改价", ["item_discount"] = "折扣", ["item_gift"] = "赠送", ["order_discount"] = "整单优惠", ["order_hang"] = "挂单", ["order_refund"] = "退货"
        };

        /// <summary>授权（Auth）通过的权限：其后第一个要它的请求放行一次</summary>
        static string granted;

        /// <summary>登录的收银员没有该权限、也未经授权时答须授权（Data 带 auth_type、auth_name，调用方打开授权框，授权后重发）；可以做时为 null</summary>
        static Response<object> Guard(string power)
        {
            if (power == null || CurrentUser?.powers.Any(p => p == "*" || p == power) == true) return null;
            if (granted == power) { granted = null; return null; }
            return new Response<object> { Code = CodeType.RequestAuthorize, Message = $"没有{Powers[power]}权限，请授权", Data = new Dictionary<string, string> { ["auth_type"] = power, ["auth_name"] = Powers[power] } };
        }
        #endregion

        #region 模型转换
        static OrderCartListModel CartRow(Line l, int i) => CartRow(l, i, db.goods.FirstOrDefault(g => g.code == l.code) ?? new Goods());

        static OrderCartListModel CartRow(Line l, int i, Goods g) => new OrderCartListModel
        {
            Row = (i + 1).ToString(), line_id = (i + 1).ToString(), Code = l.code, key = l.code, Name = l.name, Unit = l.unit, Qty = Q(l.qty),
            Price = S(l.price * l.discount), Org_price = S(l.org_price), Amt = S(l.Amt), Org_Amt = S(l.org_price * l.qty),
            Promote_amt = S(l.org_price * l.qty - l.Amt), Sales_no = l.sales_no, animation_price = S(l.price),
            customer_display_price = S(l.price * l.discount), customer_display_org_price = S(l.org_price), customer_display_unit = l.unit,
            Control_price = g.control_price, Control_discount = g.control_discount, Control_qty = g.control_qty
        };

        /// <summary>购物车：size 为每页行数（0 为不分页），给出当前行所在的一页，Row_current 为该页里的位置</summary>
        static CartDataModel CartData(Bill b, int size = 0) => CartData(b, size > 0 ? size : Math.Max(b.lines.Count, 1), Math.Min(b.row, Math.Max(b.lines.Count - 1, 0)));

        static CartDataModel CartData(Bill b, int size, int row) => new CartDataModel
        {
            order_id = b.order_id, Total_amount = S(b.Total), Tatal_amount = S(b.Total), Total_qty = Q(b.lines.Sum(l => l.qty)), Total_Weight = ScaleLoad(b),
            Total_promote_amt = S(b.lines.Sum(l => l.org_price * l.qty) - b.Total),
            is_show_total_promote_amt = b.lines.Sum(l => l.org_price * l.qty) > b.Total ? "1" : "0", Page_count = Math.Max((b.lines.Count + size - 1) / size, 1).ToString(), Page_current = (row / size).ToString(),
            Row_current = b.lines.Count > 0 ? (row % size).ToString() : "", item_stock_message = b == db.cart ? StockMessage(b) : null, Hang_Count = db.hung.Count.ToString(), sale_way = b.item_return ? "2" : "0", cart_type = b.pre_pack ? "1" : "0",
            Trade_date = TradeDate, item_rows = db.config.Item_rows, List = b.lines.Select(CartRow).Skip(row / size * size).Take(size).ToList(),
            Has_Preset_Item = db.tabs.Count > 0 ? "1" : "0", Itemlist = string.Join(";", b.lines.Select(l => l.code)), Hot_Menu_List = b.kind == "count" ? CountMenu() : HotMenuPreview(db.hot_menu), vip = CartVip(b), dual_screen = Screen(b),
            Previous_info = b == db.cart && b.lines.Count == 0 ? LastOrderInfo() : null
        };

        /// <summary>上单信息（空购物车时显示）：最近一张销售或退货单的应收、实收与找零；sale_way 1 为付款、2 为退款</summary>
        static PreviousInfo LastOrderInfo() => db.orders.LastOrDefault(o => o.kind == "sale" || o.kind == "refund") is Bill o
            ? new PreviousInfo { sum_amt = S(o.Total), total_amt = S(o.pays.Sum(p => p.amt)), dibs_amt = S(o.change), total_qty = Q(o.lines.Sum(l => l.qty)), sale_way = o.kind == "refund" ? "2" : "1" }
            : null;

        static PayDataModel PayData(Bill b) => new PayDataModel
        {
            Order_id = b.order_id, Finished = b.time != null ? "1" : "0", open_cash_box = b.time != null && b.pays.Any(p => p.pay_no == "05") ? "1" : "0", Wait_amt = S(b.Total), paid_amt = S(b.pays.Sum(p => p.amt)),
            Dibs_amt = S(Math.Max(b.Owed, 0)), curr_amt = S(Math.Max(b.Owed, 0)), change_amt = S(b.change), change_amount = S(b.change), cash_mode = "0",
            Total_qty = Q(b.lines.Sum(l => l.qty)), sale_time = b.time, oper_no = b.oper_no, oper_name = b.oper_name, vip_no = b.vip_no,
            company_name = C("company_name"), brh_no = C("branch_no"), brh_name = C("branch_name"), mac_no = C("pos_code"), pay_ways = db.pay_ways,
            List = b.pays.Select((p, i) => new PayListModel { Row = (i + 1).ToString(), Pay_name = p.pay_name, Pay_amt = S(p.amt) }).ToList(),
            vip = RechargePayVip(b), order_discounts = b == db.cart && b.lines.Count > 0 ? OrderDiscounts(b) : null,
            Item = b.lines.Select(CartRow).ToList(), prints = b.time != null ? Prints(b.kind == "recharge" ? "充值小票" : b.kind == "store" ? "门店单" : "销售小票", b) : null, dual_screen = Screen(b),
            voice_pay_name = b.time != null ? VoicePayName(b) : null, voice_pay_amt = b.time != null ? S(b.Total) : null
        };

        /// <summary>客显（副屏）：单据的商品、金额、付款（付清后加"找零"行）、会员与客显设置的图片；刚付清后的空购物车带 sleep，副屏先留着付款与找零几秒</summary>
        static DaulScreenModel Screen(Bill b) => new DaulScreenModel
        {
            sleep = b.lines.Count == 0 && DateTime.TryParseExact(db.orders.LastOrDefault()?.time, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var paid) && DateTime.Now - paid < TimeSpan.FromSeconds(3) ? "3" : null,
            goods = b.lines.Count == 0 ? null : new ScreenGoodsInfo
            {
                list = b.lines.Select(l => new GoodsDetail { name = l.name, price = S(l.price * l.discount), qty = Q(l.qty), unit = l.unit, amt = S(l.Amt) }).ToList(),
                total_qty = Q(b.lines.Sum(l => l.qty)), row_index = b.row.ToString()
            },
            amount = new ScreenAmountInfo { amt = S(b.Total), prom_amt = S(b.lines.Sum(l => l.org_price * l.qty) - b.Total), wait_amt = S(Math.Max(b.Owed, 0)) },
            pay = b.pays.Select(p => new ScreenPayInfo { pay_type = p.pay_name, amt = S(p.amt) })
                .Concat(b.time != null ? new[] { new ScreenPayInfo { pay_type = "找零", amt = S(b.change) } } : new ScreenPayInfo[0]).ToList(),
            vip = FindVip(b.vip_no) is Vip v ? new ScreenVIPInfo { code = string.IsNullOrEmpty(v.telephone) ? v.vip_no : v.telephone, integral = Q(v.integral), balance = S(v.balance) } : null,
            // 客显设置（SetDoubleScreenInfo）里的轮播图与小程序码
            images_local = db.config.dual_screen_setting?.is_loop_play == "1" ? db.config.dual_screen_setting.images : null,
            mini_pro = db.config.dual_screen_setting?.is_show_mini_pro == "1" ? new ScreenMiniproInfo { image_local = db.config.dual_screen_setting.mini_pro_image } : null
        };

        static QueryVipMDetailModel VipDetail(Vip v) => VipMore(new QueryVipMDetailModel
        {
            vip_no = v.vip_no, name = v.name, telephone = v.telephone, category_no = v.category_no, category_name = v.category_name,
            balance = S(v.balance), account_balance = S(v.balance), integral = Q(v.integral)
        }, v);

        static RechargeVipInfoModel RechargeVip(Vip v) => new RechargeVipInfoModel
        {
            vip_no = v.vip_no, name = v.name, telephone = v.telephone, category_no = v.category_no, category_name = v.category_name,
            balance = S(v.balance), integral = Q(v.integral), sum_amt = S(db.recharge?.Total ?? 0)
        };

        static ReprintOrderModel ReprintOrder(Bill o) => new ReprintOrderModel
        {
            order_id = o.order_id, oper_no = o.oper_no, oper_name = o.oper_name, brh_no = C("branch_no"), brh_name = C("branch_name"), mac_no = C("pos_code"),
            company_name = C("company_name"), create_time = o.time, sale_time = o.time, total_qty = Q(o.lines.Sum(l => l.qty)), wait_amt = S(o.Total),
            paid_amt = S(o.pays.Sum(p => p.amt)), curr_change = S(o.change), vip_no = o.vip_no, scene = o.kind == "refund" ? "1" : "0",
            item = o.lines.Select((l, i) => new ReprintOrderItemModel { row = (i + 1).ToString(), code = l.code, name = l.name, unit = l.unit, price = S(l.price * l.discount), org_price = S(l.org_price), qty = Q(l.qty), amt = S(l.Amt) }).ToList(),
            list = o.pays.Select((p, i) => new ReprintOrderPayModel { row = (i + 1).ToString(), pay_name = p.pay_name, pay_amt = S(p.amt) }).ToList(),
            prints = Prints((o.kind == "refund" ? "退货小票" : o.kind == "store" ? "门店单" : "销售小票") + "（补打）", o)
        };
        #endregion

        /// <summary>单据付清：记为订单，并做单据类别的后续（退货标记原单，充值加余额）</summary>
        static void Finish(Bill b, string kind)
        {
            if (b.item_return) kind = "refund";
            b.kind = kind;
            b.change = -b.Owed;
            b.time = Now();
            b.oper_no = db.session?.account;
            b.oper_name = db.session?.name;
            b.order_id = $"{DateTime.Now:yyyyMMdd}{C("pos_code")}{db.orders.Count + 1:00000}";
            db.orders.Add(b);
            if (kind == "refund") Refunded(b);
            if (kind == "sale") PointsSpent(b);
            if (kind == "sale") Overlay($"合计 {S(b.Total)} 实收 {S(b.pays.Sum(p => p.amt))} 找零 {S(b.change)}", false);
            if (kind == "recharge") Recharged(b);
            if (kind == "sale") db.cart = new Bill();
            if (kind == "refund") db.refund = null;
            if (kind == "recharge") db.recharge = null;
            if (kind == "store") db.store = null;
            b.trade_date = TradeDate;
        }

        /// <summary>记一笔付款；会员卡付款从会员余额里扣（退货时退回）；付清即完成（会员卡付清的销售、充值待 op 99）</summary>
        static Response<object> AddPay(Bill b, string kind, string payNo, decimal amount)
        {
            var way = db.pay_ways.FirstOrDefault(p => p.pay_no == payNo);
            if (way == null) return Fail($"不支持的支付方式 {payNo}");
            if (amount <= 0) return Fail("请输入付款金额");
            if (amount > b.Owed && way.pay_no != "05") return Fail("付款金额超过应付金额");
            if (way.is_vip == "1")
            {
                var vip = FindVip(b.vip_no);
                if (vip == null) return Fail("请先选择会员");
                if (kind != "refund" && vip.balance < amount) return Fail("会员余额不足", CodeType.VipFail);
                vip.balance += kind == "refund" ? amount : -amount;
            }
            b.pays.Add(new Pay { pay_no = way.pay_no, pay_name = way.pay_name, amt = amount });
            // 会员卡付清后由随后的 op 99（退款为 RefundPay op 300）结单
            if (b.Owed <= 0 && way.is_vip != "1") Finish(b, kind);
            return null;
        }

        /// <summary>按 scene 取待付的单据：1 充值（含付费会员），2 门店收支单或会员还款单（记在 recharge），其他为销售购物车</summary>
        static Bill Paying(string scene) => scene == "1" ? db.recharge : scene == "2" ? db.store ?? db.recharge : db.cart;

        /// <summary>会员支付（PayVip、PayVipEnter）按 scene 取待付的单据：2 同 Paying；其他（结算页打开时为 1）为退款页正在退的单据，否则为销售购物车</summary>
        static Bill VipPaying(string scene) => scene != "2" && db.refund?.paying == true ? db.refund : Paying(scene == "2" ? "2" : "0");

        /// <summary>待付单据的类别（Finish 按它做后续）</summary>
        static string KindOf(Bill b) => b != null && b == db.store ? "store" : b != null && b == db.recharge ? "recharge" : b != null && (b == db.refund || b.item_return) ? "refund" : "sale";

        /// <summary>本替身所代表的内核服务版本：与本版程序（K.Core 的 VersionManager）相配</summary>
        const string ServeVersion = "2.0.5.0.24092401";

        /// <summary>各区域的成员；不接的成员返回 null</summary>
        static readonly Func<string, JObject, Response<object>>[] Areas = { Start, Sale, Payment, Members, Orders, TakeOut, Shift, Settings, Reported };

        /// <summary>请求里的一个参数（没有时为空串）</summary>
        static string Arg(JObject q, string key) => q[key]?.Type == JTokenType.Null ? "" : (string)q[key] ?? "";

        /// <summary>
        /// 小票：按 PrintBase.ResolvePrint 读的栏排出单据（抬头、自定义页眉、单号、商品栏 goods、合计、付款、找零），rows 为其后的"名称, 值"行，再是自定义页脚；
        /// 销售、退货、补打、充值、结算、缴款的应答都用它带 prints
        /// </summary>
        static List<PrintTemplateData> Prints(string title, Bill b, params string[][] rows)
        {
            var slip = new List<PrintTemplateData>();
            void Row(params PrintTemplate[] cells) => slip.Add(new PrintTemplateData { print_infos = cells.ToList() });
            PrintTemplate T(string text, string align = "left") => new PrintTemplate { type = "text", text_value = text, text_align = align, weight = "1" };
            Row(new PrintTemplate { type = "text", text_value = C("branch_name"), text_align = "center", text_font = "big" });
            Row(T(title, "center"));
            // 当前模板开了自定义页眉页脚时，页眉（ticket_type 1）排在抬头下，页脚（2）排在末行之前；size 2 为放大
            var printer = db.printers.FirstOrDefault(p => (string)p["id"] == db.printer_current) ?? db.printers.FirstOrDefault();
            var custom = (string)printer?["is_custom_ticket_header_footer"] == "1" && !string.IsNullOrEmpty((string)printer["header_footer_info"])
                ? JsonConvert.DeserializeObject<HeaderFooterInfo>((string)printer["header_footer_info"]).header_footer : new List<CustomTicket>();
            void Custom(string type) { foreach (var c in custom.Where(c => c.ticket_type == type)) Row(new PrintTemplate { type = "text", text_value = c.content, text_align = "center", text_font = c.size == "2" ? "big" : null }); }
            Custom("1");
            if (b != null)
            {
                Row(T("单号：" + b.order_id));
                Row(T("时间：" + b.time));
                Row(T("收银员：" + b.oper_name));
                Row(new PrintTemplate { type = "line" });
                Row(new PrintTemplate { type = "goods", text_value = JsonConvert.SerializeObject(b.lines.Select(CartRow)) });
                Row(new PrintTemplate { type = "line" });
                Row(T("合计"), T(S(b.Total), "right"));
                foreach (var p in b.pays) Row(T(p.pay_name), T(S(p.amt), "right"));
                Row(T("找零"), T(S(b.change), "right"));
            }
            foreach (var r in rows) Row(r.Select((v, i) => T(v, i == 0 ? "left" : "right")).ToArray());
            Custom("2");
            Row(new PrintTemplate { type = "line" });
            Row(T(C("company_name"), "center"));
            return slip;
        }

        /// <summary>按成员名分派</summary>
        static Response<object> Call(string name, JObject q)
        {
            string A(string key) => Arg(q, key);
            var token = A("token");
            if (token != "" && token != db.session?.token) return Fail("登录已失效，请重新登录", CodeType.Auth);
            var op = A("operate");
            var cart = db.cart;
            var line = cart.lines.Count > 0 ? cart.lines[Math.Min(cart.row, cart.lines.Count - 1)] : null;
            switch (name)
            {
                #region 启动、登录、注册
                case "UserRun":
                    return Ok(new { pid = Process.GetCurrentProcess().Id });
                case "UserLogin":
                    if (A("Scene") == "0") { db.session = null; return Ok(); }
                    var user = db.users.FirstOrDefault(u => u.account == A("Account"));
                    if (user == null || user.password != A("Password")) return Fail("账号或密码错误");
                    db.session = signedIn = new Session { token = Guid.NewGuid().ToString("N"), account = user.account, name = user.name, time = Now() };
                    // 本机的收银模式与主题（初始化所选、设置页所存，登录时带来）记下，在 setting 里下发
                    if (A("operation_mode") != "") db.setting.operation_mode = A("operation_mode");
                    if (A("theme_type") != "") db.setting.theme_type = A("theme_type");
                    // 初始化时扫了分享码：前台此时不带模式，本机设置页未存过模式时取分享的设置
                    if (db.shares.FirstOrDefault(x => x.id == A("share_setting_id"))?.operation_mode is string shared && shared != "" && Keep("SetPos", new JObject(), false)["show_data"]?["operation_mode"] == null) db.setting.operation_mode = shared;
                    var power = new PowerModel();
                    foreach (var p in typeof(PowerModel).GetProperties())
                        p.SetValue(power, user.powers.Contains("*") || user.powers.Contains(p.Name, StringComparer.OrdinalIgnoreCase) ? "1" : "0");
                    return Ok(new LoginDataModel
                    {
                        company_no = C("company_no"), version = "1.0", currency_symbol = "¥", log_save_days = "30", now = Now(), Is_Practice = db.practice, pos_vip_type = "1",
                        pos_pay_vip_fast = db.pos_pay_vip_fast, pos_pay_vip_fast_key = db.pos_pay_vip_fast_key,
                        User = new UserModel
                        {
                            Token = db.session.token, User_Code = user.account, User_Name = user.name, user_id = user.account, Company_Code = C("company_no"), Company_Name = C("company_name"),
                            Branch_Code = C("branch_no"), Branch_Name = C("branch_name"), Pos_Id = C("pos_code"), store_house_no = House().store_house_no, store_house_name = House().store_house_name, erp_no = C("erp_no"), erp_name = C("erp_name")
                        },
                        Power = power, Config = db.config, Setting = db.setting, Funcs = new FuncsModel()
                    });
                case "UserStop":
                    db.session = null;
                    return Ok();
                case "GetUserPower":
                    var has = CurrentUser?.powers.Any(p => p == "*" || p == A("operate_type")) == true;
                    return Ok(new UserPowerModel { operate = has ? "1" : "0", auth_name = A("operate_type"), auth_type = has ? "" : "1" });
                case "ValidPassword":
                    return CurrentUser?.password == A("password") ? Ok() : Fail("密码错误");
                case "Register":
                    foreach (var k in new[] { "Company_Code:company_no", "Branch_Code:branch_no", "Pos_Code:pos_code", "Server_Type:server_type", "Server_Name:server_name" }.Select(s => s.Split(':')))
                        if (A(k[0]) != "") db.company[k[1]] = A(k[0]);
                    db.company["registered"] = "1";
                    return Ok(new RegisterDataModel { Pos_Code = C("pos_code"), erp_no = C("erp_no"), erp_name = C("erp_name") });
                case "GetRegisterModel":
                    return Ok(new RegisterData { brh_no = C("branch_no"), pos_code = C("pos_code"), auto = "0" });
                case "UserHeartbeat":
                    return Ok(Heartbeat());
                case "About":
                    return Ok(new AboutDataModel
                    {
                        company_no = C("company_no"), company_name = C("company_name"), branch_no = C("branch_no"), branch_name = C("branch_name"), mac_no = C("pos_code"),
                        oper_no = db.session?.account, oper_name = db.session?.name, erp_no = C("erp_no"), erp_name = C("erp_name"), version = "1.0", serve_version = ServeVersion,
                        server_addr = "127.0.0.1", server_online = "1", store_house_no = House().store_house_no, store_house_name = House().store_house_name, front_version = run.Product_Version
                    });
                #endregion

                #region 商品、购物车
                case "OrderInput":
                    if (A("scene") == "2" || A("scene") == "5" || A("scene") == "6")
                        return PayInput(A("code"), A("scene"));
                    // 练习模式：单据不计入营业数据，每单第一次录入时提醒（可选不再提醒）
                    if (db.practice == "1" && !cart.practice && !db.practice_quiet) return Fail("当前为练习模式，本单不计入营业数据", CodeType.PracticeFail);
                    cart.practice = db.practice == "1";
                    var parts = A("code").Split(new[] { "{#}" }, StringSplitOptions.None);
                    var goods = db.goods.FirstOrDefault(g => g.code == parts[0].Trim());
                    if (goods == null) return Fail($"商品不存在：{parts[0]}");
                    // 称重商品取秤上的重量，重量为零时让前台等稳定重量（0.7）；其他商品数量为 1
                    var qty = goods.weighed ? (parts.Length > 1 ? D(parts[1]) : 0) : 1;
                    if (qty <= 0) return Ok(new InputDataModel { Operate = "0", Assist = "0.7", key = goods.code, message = goods.name });
                    var same = !goods.weighed ? cart.lines.FirstOrDefault(l => l.code == goods.code && l.price == goods.price && l.discount == 1) : null;
                    if (same != null) same.qty += qty;
                    else cart.lines.Add(same = new Line { code = goods.code, name = goods.name, unit = goods.unit, price = goods.price, org_price = goods.price, qty = qty });
                    cart.row = cart.lines.IndexOf(same);
                    Overlay($"{same.name} {S(same.qty)} x {S(same.price)}", cart.lines.Count == 1 && same.qty == qty);
                    return Ok(new InputDataModel { Operate = "0", message = same.name, Item = CartRow(same, cart.row) });
                case "QueryItem":
                case "InventoryItem":
                    var list = db.goods.Where(g => GoodsMatch(g, A("code"))).ToList();
                    return Ok(new QueryItemDataModel
                    {
                        list = list.Select((g, i) => new QueryItemListModel { Row = (i + 1).ToString(), Code = g.code, Item_No = g.code, key = g.code, Name = g.name, Unit = g.unit, Sale_Price = S(g.price), Org_Price = S(g.price) }).ToList()
                    });
                case "OrderCart":
                    return Ok(CartData(cart, PageRows));
                case "OrderRow":
                    if (cart.lines.Count == 0) return Fail("购物车为空");
                    if (op == "P") cart.row = Math.Max(cart.row - 1, 0);
                    else if (op == "N") cart.row = Math.Min(cart.row + 1, cart.lines.Count - 1);
                    else if (int.TryParse(op, out var index) && index >= 1 && index <= cart.lines.Count) cart.row = index - 1;
                    else return Fail("行号错误");
                    return Ok();
                case "OrderOperate":
                    if (line == null) return Fail("购物车为空");
                    if (Guard(op == "1" ? "item_qty" : op == "2" ? "item_delete" : op == "3" || op == "9" ? "item_price" : op == "4" ? "item_discount" : op == "5" ? "item_gift" : null) is Response<object> ask) return ask;
                    var value = D(A("code"));
                    switch (op)
                    {
                        case "1": if (value <= 0) return Fail("数量错误"); line.qty = value; break;
                        case "2": cart.lines.Remove(line); cart.row = Math.Max(Math.Min(cart.row, cart.lines.Count - 1), 0); break;
                        case "3": if (value < 0) return Fail("价格错误"); line.price = value; break;
                        case "9": if (value < 0) return Fail("金额错误"); line.price = value / line.qty / line.discount; break;
                        case "4": if (value <= 0 || value > 1) return Fail("折扣错误"); line.discount = value; break;
                        case "5": line.price = 0; break;
                        case "6": line.sales_no = A("code"); break;
                        case "8": if (PointsExchange(cart, line, value) is Response<object> refused) return refused; break;
                    }
                    return Ok();
                case "OrderDetete":
                    db.cart = new Bill();
                    return Ok();
                case "OrderHang":
                    if (cart.lines.Count == 0) return Fail("购物车为空");
                    if (Guard("order_hang") is Response<object> askHang) return askHang;
                    cart.order_id = cart.order_id ?? DateTime.Now.ToString("HHmmssfff");
                    cart.time = Now();
                    db.hung.Add(cart);
                    db.cart = new Bill();
                    return Ok(new HangDataModel { Hang_Id = cart.order_id });
                case "OrderList":
                    return Ok(new ListDataModel { List = db.hung.Select(h => new OrderListModel { id = h.order_id, time = h.time, vip_name = FindVip(h.vip_no)?.name, total_amount = S(h.Total) }).ToList() });
                case "OrderDetail":
                    var held = db.hung.FirstOrDefault(h => h.order_id == A("id"));
                    if (held == null) return Fail("挂单不存在");
                    return Ok(new OrderDetailDataModel { list = held.lines.Select(l => new OrderDetailListModel { code = l.code, name = l.name, unit = l.unit, price = S(l.price * l.discount), qty = Q(l.qty), amt = S(l.Amt) }).ToList() });
                case "OrderRestore":
                case "RestoreOrderOne":
                    var take = name == "RestoreOrderOne" ? db.hung.LastOrDefault() : db.hung.FirstOrDefault(h => h.order_id == A("id"));
                    if (take == null) return Fail("没有挂单");
                    if (cart.lines.Count > 0) return Fail("请先结算或挂起当前单据");
                    db.hung.Remove(take);
                    take.time = null;
                    db.cart = take;
                    return Ok();
                #endregion

                #region 支付
                case "PayInfo":
                case "PayPreInfo":
                    var bill = Paying(A("scene"));
                    if (bill == null || bill.Total <= 0 && bill.lines.Count == 0) return Fail("没有待支付的单据");
                    return Ok(name == "PayInfo" ? new OrderPayInfoModel { is_quick_pay = "0", has_gift = bill == cart && HasGift(bill) ? "1" : "0" }
                        : new PayPreInfoModel { result = "1", total_qty = Q(bill.lines.Sum(l => l.qty)), payable_amount = S(bill.Owed), discount_amount = "0.00", exchange_amount = "0.00" });
                case "OrderPay":
                    var paying = Paying(A("scene"));
                    var kind = KindOf(paying);
                    if (paying == null || paying.lines.Count == 0) return Fail("没有待支付的单据");
                    if (op == "300") paying.pays.RemoveAt(Math.Min(Math.Max((int)D(A("code")) - 1, 0), paying.pays.Count - 1));
                    else if (op == "99" && paying.Owed <= 0) Finish(paying, kind);
                    else if (op == "90") return Credit(paying, kind, A("code"), D(A("amount"))) ?? Ok(PayData(paying));
                    else if (A("is_batch_coupon_pay") == "1") return GiftCouponPay(paying, kind, op, D(A("amount")));
                    else if (PayWith(paying, kind, op, q) is Response<object> coded) return coded;
                    else if (op == "99" || op == "5" || db.pay_ways.Any(p => p.pay_no == op))
                        return AddPay(paying, kind, op == "99" || op == "5" ? "05" : op, D(A("amount"))) ?? Ok(PayData(paying));
                    return Ok(PayData(paying));
                case "OrderFullPay":
                case "WholeOrderPay":
                    if (cart.lines.Count == 0) return Fail("没有待支付的单据");
                    return (cart.Owed > 0 ? AddPay(cart, "sale", "05", cart.Owed) : null) ?? Ok(PayData(cart));
                #endregion

                #region 补打、退款
                case "Reprint":
                    if (op == "200")
                        return Order(A("code")) is Bill one ? Ok(new ReprintDataModel { order = ReprintOrder(one) }) : Fail("单据不存在");
                    var found = db.orders.Where(o => Account(o) != "2" && (op == "300" ? o.time.StartsWith(DateTime.Now.ToString("yyyy-MM-dd")) : o.order_id.Contains(A("code")) || FindVip(A("code"))?.vip_no == o.vip_no && o.vip_no != null)).ToList();
                    if (op == "100" && found.Count == 0) return Fail("单据不存在");
                    return Ok(new ReprintDataModel { reprint_max_days = "7", orders = found.Select((o, i) => new ReprintOrdersModel { line_id = (i + 1).ToString(), order_id = o.order_id, sale_time = o.time, sum_amt = S(o.kind == "refund" ? -o.Total : o.Total), vip_phone = FindVip(o.vip_no)?.telephone }).ToList() });
                case "RefundPay":
                    var back = db.refund;
                    if (back == null) return Fail("没有待退款的单据");
                    // 200：离开退款页，退货单（按行退货时仍在编辑）留着，已记的退款撤回
                    back.paying = op != "200";
                    if (op == "200" && FindVip(back.vip_no) is Vip refunded) refunded.balance -= back.pays.Where(p => p.pay_no == "40").Sum(p => p.amt);
                    if (op == "200") back.pays.Clear();
                    else if (op == "300" && back.Owed <= 0 && back.pays.Count > 0) Finish(back, "refund");
                    else if (op == "500") back.pays.RemoveAt(Math.Min(Math.Max((int)D(A("code")) - 1, 0), back.pays.Count - 1));
                    else if (op == "300" && AddPay(back, "refund", A("code"), D(A("amount"))) is Response<object> failed) return failed;
                    // 600：选了退款方式，按尚欠金额退
                    var way = op == "600" ? new RefundPayPayWayInfoModel { org_pay_amt = S(Math.Max(back.Owed, 0)), is_pay = "1", order_id = back.refund_of, return_order_id = back.order_id } : null;
                    return Ok(new RefundPayDataModel
                    {
                        is_refund_default_pay = "0", order_id = back.order_id ?? back.refund_of, finished = back.time != null ? "1" : "0", wait_amt = S(back.Total), paid_amt = S(back.pays.Sum(p => p.amt)),
                        dibs_amt = S(Math.Max(back.Owed, 0)), curr_amt = S(Math.Max(back.Owed, 0)), change_amt = S(back.change), total_qty = Q(back.lines.Sum(l => l.qty)), sale_time = back.time,
                        oper_no = back.oper_no, oper_name = back.oper_name, company_name = C("company_name"), brh_no = C("branch_no"), brh_name = C("branch_name"), mac_no = C("pos_code"), pay_ways = db.pay_ways,
                        list = back.pays.Select((p, i) => new RefundPayBillPayModel { row = (i + 1).ToString(), pay_name = p.pay_name, pay_amt = S(p.amt) }).ToList(),
                        pay_way_info = way, vip = Order(back.refund_of) is Bill charged ? RechargePayVip(charged) : null,
                        prints = back.time != null ? Prints(back.lines.Any(l => l.code == "recharge") ? "储值冲减小票" : "退货小票", back) : null, open_cash_box = back.time != null && back.pays.Any(p => p.pay_no == "05") ? "1" : "0"
                    });
                #endregion

                #region 会员：查询、充值、会员支付
                case "PayVip":
                    var payer = FindVip(A("vip_no"));
                    if (payer == null) return Fail("会员不存在");
                    // 300、310：选用、取消会员券（coupon_id）；320：重置，一张不用
                    var chosen = db.gift_coupons.FirstOrDefault(c => c.vip_no == payer.vip_no && c.code == A("coupon_id") && !c.used);
                    if ((op == "300" || op == "310") && chosen == null) return Fail("会员券不存在或已使用");
                    if (op == "300" || op == "310") chosen.selected = op == "300";
                    if (op == "320") db.gift_coupons.Where(c => c.vip_no == payer.vip_no).ToList().ForEach(c => c.selected = false);
                    var due = VipPaying(A("scene"))?.Owed ?? 0;
                    var refunding = VipPaying(A("scene")) == db.refund;
                    var ticketAmt = refunding ? 0 : Math.Min(SelectedCouponAmt(payer.vip_no), due);
                    var offered = VipDetail(payer);
                    offered.coupons = VipCoupons(payer.vip_no);
                    // 400：改会员卡这一行的金额，不超过可用金额（余额与券抵后待付的较小者）
                    var usable = refunding ? due : Math.Min(payer.balance, due - ticketAmt);
                    var edited = op == "400" ? D(A("amount")) : usable;
                    if (edited > usable) return Fail("修改金额不能大于可用金额");
                    var vipPays = new List<PayResultDetailModel> { new PayResultDetailModel { row = "1", pay_no = "40", pay_name = "会员卡", pay_amt = S(edited), pay_balance = S(payer.balance) } };
                    if (ticketAmt > 0) vipPays.Add(new PayResultDetailModel { row = "2", pay_no = "60", pay_name = CouponWayName, pay_amt = S(ticketAmt) });
                    return Ok(new PayVipResultModel
                    {
                        vip = offered, coupons = offered.coupons, total_amt = S(due), sum_amt = S(edited + ticketAmt), pays = vipPays
                    });
                case "PayVipEnter":
                    var target = VipPaying(A("scene"));
                    if (target == null || target.lines.Count == 0) return Fail("没有待支付的单据");
                    // 有支付密码的会员：先答 100 让前台验密（VipPayPassword），再带 is_verified_password "1" 重发
                    var holder = FindVip(A("vip_no"));
                    if (!string.IsNullOrEmpty(holder?.password) && !(A("is_verified_password") == "1" && db.pwd_checked == holder.vip_no)) return Fail("请输入会员支付密码", CodeType.Auth);
                    db.pwd_checked = null;
                    target.vip_no = A("vip_no");
                    var vipPaid = (JObject.Parse(A("param") == "" ? "{}" : A("param"))["pays"] as JArray)?.ToList() ?? new List<JToken>();
                    var amount = vipPaid.Where(p => (string)p["pay_no"] != "60").Sum(p => D((string)p["pay_amt"]));
                    // 带了会员券这一行：先扣会员卡，再按选中的券记礼券付款并核销（会员卡付款由随后的 op 99 结单）
                    var ticketPaid = vipPaid.Any(p => (string)p["pay_no"] == "60") ? Math.Min(SelectedCouponAmt(target.vip_no), target.Owed - amount) : 0;
                    if (amount > 0 && AddPay(target, KindOf(target), "40", amount) is Response<object> cardFailed) return cardFailed;
                    if (ticketPaid > 0)
                    {
                        target.pays.Add(new Pay { pay_no = "60", pay_name = CouponWayName, amt = ticketPaid });
                        db.gift_coupons.Where(c => c.vip_no == target.vip_no && c.selected).ToList().ForEach(c => { c.used = true; c.selected = false; });
                    }
                    return amount > 0 || ticketPaid > 0 ? Ok(PayData(target)) : Fail("请输入付款金额");
                #endregion
            }
            // 其他成员：按区域的文件（Start、Sale、Payment、Members、Orders、TakeOut、Shift、Settings，最后是只回报的成员）依次问，都不接的答失败
            foreach (var area in Areas)
                if (area(name, q) is Response<object> reply) return reply;
            return Fail($"本地服务替身未实现 {name}");
        }
    }
}
