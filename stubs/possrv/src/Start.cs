// Stand-in for possrv.win32 (see Program.cs): start data, workbench functions, hot keys, about, heartbeat and upgrade, messages, packing boxes, members that only report back.
using K.Model.Requests;
using K.Model.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;

namespace PosSrv
{
    /// <summary>包装箱：称重商品连箱放秤，箱子按其售价作为一件商品记入购物车；weight 为箱重（克），codes 为可用此箱的商品</summary>
    public class Box { public string box_no, name, unit, specs; public decimal weight, price; public List<string> codes = new List<string>(); }

    public partial class Db
    {
        public List<Box> boxes = new List<Box>();
        /// <summary>消息中心：status 0 未读，1 已读（消息页查出过即已读）</summary>
        public List<MessageInfo> messages = new List<MessageInfo>();
        /// <summary>工作台：功能分组，下级功能的 No 为程序 WorkplaceMap 的值</summary>
        public List<HotKeyClsInfo> workplace = new List<HotKeyClsInfo>();
        /// <summary>快捷键模板与当前应用的模板号</summary>
        public List<HotKeyFuncsModel> hotkeys = new List<HotKeyFuncsModel>();
        public string hotkey_no;
        public ICCardPwdInfoModel ic_card = new ICCardPwdInfoModel();
    }

    internal static partial class Program
    {
        /// <summary>程序启动本服务时的运行参数（Product_Version 为程序的版本）</summary>
        static RunModel run;

        /// <summary>未读消息数（心跳的 Notify_count）</summary>
        static string Unread { get { lock (gate) return db.messages.Count(m => m.status == "0").ToString(); } }

        /// <summary>
        /// 数据目录 upgrade 下的升级包（zip，文件名为包内程序的版本号）；程序已运行在该版本时没有
        /// </summary>
        static string UpgradePackage()
        {
            var place = Path.Combine(dir, "upgrade");
            var zip = Directory.Exists(place) ? Directory.GetFiles(place, "*.zip").OrderBy(File.GetLastWriteTime).LastOrDefault() : null;
            return zip == null || Path.GetFileNameWithoutExtension(zip) == run?.Product_Version ? null : Path.GetFullPath(zip).Replace('\\', '/');
        }

        /// <summary>启动、工作台、热键、关于、升级；不接的成员返回 null</summary>
        static Response<object> Start(string name, JObject q)
        {
            string A(string key) => Arg(q, key);
            switch (name)
            {
                case "GetWorkplaceHotkey":
                    return Ok(db.workplace);
                case "GetHotkey":
                    var no = A("no") == "" ? db.hotkey_no : A("no");
                    return db.hotkeys.FirstOrDefault(h => h.No == no) is HotKeyFuncsModel template ? Ok(template) : Fail("快捷键模板不存在");
                case "GetHotkeyList":
                    // 当前应用的模板排在最前（设置页默认选中第一个）
                    return Ok(new HotKeySetting { Data = db.hotkeys.OrderBy(h => h.No != db.hotkey_no).Select(h => new HotKeyBase { No = h.No, Name = h.Name, Code = h.No }).ToList() });
                case "ApplyHotkey":
                    if (db.hotkeys.All(h => h.No != A("no"))) return Fail("快捷键模板不存在");
                    db.hotkey_no = A("no");
                    return Ok();
                case "SaveHotkey":
                    // 同名模板覆盖，否则新增；保存的模板即为当前模板
                    var saved = JsonConvert.DeserializeObject<HotKeyFuncsModel>(A("Setting"));
                    if (string.IsNullOrWhiteSpace(saved?.Name)) return Fail("模板名称不能为空");
                    var old = db.hotkeys.FirstOrDefault(h => h.Name == saved.Name);
                    saved.No = old?.No ?? (db.hotkeys.Select(h => int.TryParse(h.No, out var n) ? n : 0).DefaultIfEmpty().Max() + 1).ToString();
                    saved.Created_at = old?.Created_at ?? Now();
                    saved.Updated_at = Now();
                    if (old != null) db.hotkeys[db.hotkeys.IndexOf(old)] = saved;
                    else db.hotkeys.Add(saved);
                    db.hotkey_no = saved.No;
                    return Ok(new HotKeyClsInfo { No = saved.No, Name = saved.Name });
                case "GetDelList":
                    return Ok(db.hotkeys.Where(h => h.No != db.hotkey_no).Select(h => new TemlateDataModel { no = h.No, id = h.No, name = h.Name }).ToList());
                case "DelTemlate":
                    var nos = A("nos").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (A("operate") == "100") return db.hotkeys.Any(h => h.No != db.hotkey_no) ? Ok() : Fail("没有可删除的模板（正在使用的模板不能删除）");
                    if (nos.Length == 0) return Fail("请选择要删除的模板");
                    if (nos.Contains(db.hotkey_no)) return Fail("正在使用的模板不能删除");
                    db.hotkeys.RemoveAll(h => nos.Contains(h.No));
                    return Ok();
                case "GetIcCardPassword":
                    return Ok(db.ic_card);
                case "AfterLoginValid":
                    // 当班日期早于今天（未日结）：9005，程序提示校正日期
                    var today = DateTime.Now.ToString("yyyy-MM-dd");
                    if (string.IsNullOrEmpty(db.trade_date)) db.trade_date = today;
                    if (string.CompareOrdinal(db.trade_date, today) < 0)
                        return new Response<object> { Code = CodeType.TradeTip, Message = $"当班日期 {db.trade_date} 早于今天 {today}", Data = new RestartDataModel { title = "当班日期异常", trade_date = db.trade_date } };
                    return Ok(new RestartDataModel { trade_date = db.trade_date });
                case "GetWebSocketInfo":
                    // 外卖单（TakeOut.cs）：待处理与待自提的单数；收银台已加载，此后的心跳播报新单
                    takeAsked = signedIn;
                    return Ok(TakeInfo());
                case "Ping":
                    // server_name 为 host:port 或 http://host:port；连上即成功
                    var server = A("server_name");
                    if (!Uri.TryCreate(server.Contains("://") ? server : "tcp://" + server, UriKind.Absolute, out var uri) || uri.Port <= 0) return Fail("服务器地址错误");
                    using (var client = new TcpClient())
                        try
                        {
                            if (client.ConnectAsync(uri.Host, uri.Port).Wait(D(A("timeout")) > 0 ? (int)D(A("timeout")) : 3000)) return Ok();
                        }
                        catch (Exception) { }
                    return Fail($"无法连接 {uri.Host}:{uri.Port}");
                case "ErpUrl":
                    // 本替身没有后台系统，没有可打开的地址
                    return Fail("本地服务替身没有后台（ERP）系统，无法打开");
                case "MessageSave":
                    // 程序记下的消息（如秤打不开），未读
                    db.messages.Add(new MessageInfo { id = (db.messages.Count + 1).ToString(), msg_type = A("msg_type"), msg_sub_type = A("msg_sub_type"), content = A("content"), time = Now(), status = "0" });
                    return Ok();
                case "MessageQuerry":
                    // 新的在前，pageSize 不大于 0 时一页全给；查出的这一页即为已读（应答里是读前的状态）
                    var newest = Enumerable.Reverse(db.messages).ToList();
                    var size = D(A("pageSize")) > 0 ? (int)D(A("pageSize")) : Math.Max(newest.Count, 1);
                    var shown = newest.Skip((Math.Max((int)D(A("pageIndex")), 1) - 1) * size).Take(size).ToList();
                    var messages = JsonConvert.DeserializeObject<List<MessageInfo>>(JsonConvert.SerializeObject(shown));
                    shown.ForEach(m => m.status = "1");
                    return Ok(new MessageInfoModel { current_page = A("pageIndex"), total_page = Math.Max((newest.Count + size - 1) / size, 1).ToString(), list = messages });
                #region 装箱模式
                case "GetBoxList":
                    // 可装此商品的包装箱
                    return Ok(new GoodsBoxModel { box_list = db.boxes.Where(b => b.codes.Contains(A("code"))).Select(b => new BoxModel { box_no = b.box_no, name = b.name, weight = Q(b.weight), specs = b.specs }).ToList() });
                case "AddBoxGoods":
                    // 连箱称得的重量（千克）减去箱重（克）为商品的重量；商品与包装箱（按箱的售价）一起记入购物车。
                    // box_no 为空（选箱页按了返回）：不装箱，只记商品
                    var goods = db.goods.FirstOrDefault(g => g.code == A("code"));
                    var box = db.boxes.FirstOrDefault(b => b.box_no == A("box_no") && b.codes.Contains(A("code")));
                    if (goods == null) return Fail($"商品不存在：{A("code")}");
                    if (box == null && A("box_no") != "") return Fail("请选择此商品可用的包装箱");
                    var net = goods.weighed ? D(A("qty")) - (box?.weight ?? 0) / 1000 : 1;
                    if (net <= 0) return Fail(box == null ? "请把商品放到秤上" : $"重量不足：须超过箱重 {Q(box.weight)} 克");
                    var cart = db.cart;
                    cart.lines.Add(new Line { code = goods.code, name = goods.name, unit = goods.unit, price = goods.price, org_price = goods.price, qty = net, box_no = box?.box_no });
                    cart.row = cart.lines.Count - 1;
                    if (box == null) return Ok(new PackBoxModel { box_weight = "0" });
                    var boxLine = cart.lines.FirstOrDefault(l => l.code == box.box_no && l.price == box.price && l.discount == 1);
                    if (boxLine != null) boxLine.qty += 1;
                    else cart.lines.Add(new Line { code = box.box_no, name = box.name, unit = box.unit, price = box.price, org_price = box.price });
                    return Ok(new PackBoxModel { box_weight = Q(box.weight) });
                #endregion
                case "Upgrade":
                    // 主程序的升级包；没有时报告程序当前的版本
                    var package = A("is_main") == "1" ? UpgradePackage() : null;
                    var version = package != null ? Path.GetFileNameWithoutExtension(package) : run?.Product_Version ?? ServeVersion;
                    return Ok(new UpgradeData { upgrade_file = package, download_url = package == null ? null : new Uri(package).AbsoluteUri, release_version = version.Substring(version.LastIndexOf('.') + 1) });
            }
            return null;
        }

        /// <summary>只回报、调用方只看 Code 的成员：各区域都不接时答成功</summary>
        static Response<object> Reported(string name, JObject q)
        {
            switch (name)
            {
                case "Upload":
                    return File.Exists(Arg(q, "filePath")) ? Ok() : Fail("文件不存在：" + Arg(q, "filePath"));
                case "Init":
                    return Ok();
            }
            return null;
        }
    }
}
