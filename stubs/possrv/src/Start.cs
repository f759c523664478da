// Stand-in for possrv.win32 (see Program.cs): start data, workbench functions, hot keys, about, heartbeat and upgrade, members that only report back.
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
    public partial class Db
    {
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
                    // 外卖单（TakeOut.cs）：待处理与待自提的单数
                    return Ok(new WebSocketInfoModel { now = Now(), untreated_count = TakeUntreated.ToString(), wait_self_shipping_count = TakeWaitSelf.ToString() });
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
                case "UserReInitAuth":
                    return db.users.Any(u => u.account == A("user_no") && u.password == A("password")) ? Ok() : Fail("账号或密码错误");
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
                case "MessageSave":
                case "Init":
                    return Ok();
            }
            return null;
        }
    }
}
