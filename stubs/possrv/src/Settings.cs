// Stand-in for possrv.win32 (see Program.cs): settings pages: stored and read back.
using K.Model.Requests;
using K.Model.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PosSrv
{
    public partial class Db
    {
        /// <summary>各设置页存下的内容，按成员名（双屏按 scope）</summary>
        public Dictionary<string, JObject> settings = new Dictionary<string, JObject>();
        /// <summary>设置页的默认值与目录（银联、自定义支付的参数目录，仓库），来自 data/settings.json</summary>
        public Dictionary<string, JObject> setting_defaults = new Dictionary<string, JObject>();
        /// <summary>小票模板</summary>
        public List<JObject> printers = new List<JObject>();
        public string printer_current = "1";
        /// <summary>快捷菜单：存下的（item_operate 商品操作、other_operate 其他操作，is_check 为显示在销售界面的），编辑中的草稿，添加功能前的草稿</summary>
        public JObject hot_menu, hot_menu_draft, hot_menu_add_from;
    }

    internal static partial class Program
    {
        static readonly JsonMergeSettings Replace = new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace };

        /// <summary>
        /// 一项设置：saving 时把请求的 req_data（没有时取请求的其他字段）并入 db.settings[key] 的 path 处；
        /// 返回 默认值（defaults，再是 data/settings.json 的）并上已存的
        /// </summary>
        static JObject Keep(string key, JObject q, bool saving, string path = null, JObject defaults = null)
        {
            if (!db.settings.TryGetValue(key, out var kept)) db.settings[key] = kept = new JObject();
            if (saving)
            {
                JToken data = Arg(q, "req_data") != "" ? JToken.Parse(Arg(q, "req_data"))
                    : new JObject(q.Properties().Where(p => p.Name != "token" && p.Name != "operate" && p.Value.Type != JTokenType.Null));
                foreach (var part in (path ?? "").Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Reverse()) data = new JObject(new JProperty(part, data));
                kept.Merge(data, Replace);
            }
            var all = defaults ?? new JObject();
            if (db.setting_defaults.TryGetValue(key.Split(':')[0], out var seeded)) all.Merge(seeded.DeepClone(), Replace);
            all.Merge(kept.DeepClone(), Replace);
            return all;
        }

        /// <summary>把存下的设置写回登录时下发的 config / setting（同名字段）</summary>
        static T Into<T>(T target, JToken data)
        {
            var o = JObject.FromObject(target);
            o.Merge(data, Replace);
            return o.ToObject<T>();
        }

        /// <summary>设置页的 show_data 默认值：config 中同名的字段，加机号与语言</summary>
        static JObject ShowDataDefaults()
        {
            var cfg = JObject.FromObject(db.config);
            var show = new JObject(typeof(ShowData).GetProperties().Where(p => cfg[p.Name] != null && cfg[p.Name].Type != JTokenType.Null).Select(p => new JProperty(p.Name, cfg[p.Name])));
            show["pos_code"] = C("pos_code");
            if (show["lang"] == null) show["lang"] = "zh";
            return new JObject(new JProperty("show_data", show));
        }

        /// <summary>小票模板列表与当前模板（Printer 100 的应答）</summary>
        static JObject PrinterData()
        {
            var data = Keep("Printer", new JObject(), false);
            data["settings"] = new JArray(db.printers);
            data["current_setting"] = db.printers.FirstOrDefault(p => (string)p["id"] == db.printer_current) ?? db.printers.FirstOrDefault();
            return data;
        }

        /// <summary>快捷菜单的预览：两组里选中的操作（销售界面购物车的 Hot_Menu_List 也取它）</summary>
        static List<HotMenuPreview> HotMenuPreview(JObject menu) => menu == null ? null
            : menu["item_operate"].Concat(menu["other_operate"]).Where(i => (string)i["is_check"] == "1").Select(i => MenuItem(i).ToObject<HotMenuPreview>()).ToList();

        static JObject MenuItem(JToken item)
        {
            var o = (JObject)item.DeepClone();
            o["is_enable"] = o["is_open"] = "1";
            o["is_check"] = (string)o["is_check"] ?? "0";
            return o;
        }

        /// <summary>设置：各页 operate 200/300 存，100 读回；小票模板；快捷菜单；上传图片；设置页；不接的成员返回 null</summary>
        static Response<object> Settings(string name, JObject q)
        {
            string A(string key) => Arg(q, key);
            var op = A("operate");
            var saving = op == "200" || op == "300";
            switch (name)
            {
                case "SetPos":
                    var pos = Keep("SetPos", q, saving, op == "300" ? "show_data.xdd_pay_setting" : "show_data", ShowDataDefaults());
                    if (op == "200") db.config = Into(db.config, pos["show_data"]);
                    return Ok(pos);
                case "SetLangs":
                    Keep("SetPos", new JObject(new JProperty("lang", A("lang"))), true, "show_data");
                    return Ok();
                case "SetTheme":
                    var theme = Keep("SetTheme", q, saving, null, new JObject(new JProperty("theme_type", db.setting.theme_type)));
                    db.setting.theme_type = (string)theme["theme_type"];
                    return Ok(theme);
                case "SettingWeight":
                    var weigh = Keep("SettingWeight", q, saving, null, db.setting.Weigh == null ? null : JObject.FromObject(db.setting.Weigh));
                    db.setting.Weigh = weigh.ToObject<SettingWeightInfoModel>();
                    return Ok(weigh);
                case "SetDoubleScreenInfo":
                    // 按 scope 存；读时不带 scope 取上次存的那一份
                    var scope = saving ? (string)JObject.Parse(A("req_data"))["scope"] ?? "0" : A("scope") != "" ? A("scope") : (string)Keep("SetDoubleScreenInfo", q, false)["scope"] ?? "0";
                    if (saving) Keep("SetDoubleScreenInfo", new JObject(new JProperty("scope", scope)), true);
                    var screen = Keep("SetDoubleScreenInfo:" + scope, q, saving, null, new JObject(new JProperty("scope", scope)));
                    db.config.dual_screen_setting = screen.ToObject<DoubleScreenSetModel>();
                    return Ok(screen);
                case "UnionPaySetting":
                    // 存的是选中的银联类型及其参数，读回时放在 setting 里
                    if (saving) Keep("UnionPaySetting", new JObject(new JProperty("setting", JObject.Parse(A("req_data")))), true);
                    var union = Keep("UnionPaySetting", q, false);
                    if (union["setting"] is JObject chosen) chosen["union_pay_data"] = chosen["data"];
                    return Ok(union);
                case "CustomPaySetting":
                    // 存选中的自定义支付及其参数与 local_only；读回时替换目录里的同一项
                    if (saving) Keep("CustomPaySetting", new JObject(new JProperty("local_only", A("local_only")), new JProperty(JObject.Parse(A("req_data"))["no"]?.ToString() ?? "", JObject.Parse(A("req_data")))), true);
                    var custom = Keep("CustomPaySetting", q, false);
                    foreach (var arg in (custom["pay_args"] as JArray ?? new JArray()).OfType<JObject>())
                        if (custom[(string)arg["no"]] is JObject set) arg["data"] = set["data"];
                    return Ok(custom);
                case "PrinterSetting":
                case "OtherDevice":
                case "SettingAIWeigh":
                case "SetPriceTag":
                    return Ok(Keep(name, q, saving));
                case "StoreHouses":
                    if (saving) Keep("StoreHouses", q, true);
                    return Ok(Keep("StoreHouses", q, false)["houses"]);
                case "XddInfo":
                    return Ok(new XddDataModel { merchant_id = C("company_no"), erp_merchant_desc = C("company_name"), erp_shop_id = C("branch_no"), erp_shop_desc = C("branch_name"), pos_id = C("pos_code"), oper_no = db.session?.account, oper_name = db.session?.name });
                case "XddSet":
                    Keep("XddSet", q, true);
                    return Ok();

                #region 快捷菜单：在草稿上勾选、排序、添加功能，400 保存（1）或放弃（0）
                case "SetHotMenu":
                    var menu = db.hot_menu_draft ?? (db.hot_menu_draft = (JObject)db.hot_menu.DeepClone());
                    var key = op == "300" ? (A("operate_type") == "1" ? "other_operate" : "item_operate") : A("operate_type") == "2" ? "other_operate" : "item_operate";
                    if (op == "200")
                    {
                        var item = menu[key].FirstOrDefault(i => (string)i["no"] == A("no"));
                        if (item == null) return Fail("操作不存在");
                        item["is_check"] = (string)item["is_check"] == "1" ? "0" : "1";
                    }
                    else if (op == "300")
                    {
                        var order = JArray.Parse(A("req_data")).Select(n => (string)n).ToList();
                        menu[key] = new JArray(menu[key].OrderBy(i => order.IndexOf((string)i["no"])));
                    }
                    else if (op == "400")
                    {
                        if (A("operate_type") == "1") db.hot_menu = menu;
                        db.hot_menu_draft = null;
                    }
                    return Ok(new
                    {
                        can_add = "1",
                        list = new { hot_menu_list = new { item_operate = menu["item_operate"].Select(MenuItem), other_operate = menu["other_operate"].Select(MenuItem) }, hot_menu_preview = HotMenuPreview(menu) }
                    });
                case "SettingHotMenuAdd":
                    var adding = db.hot_menu_draft ?? (db.hot_menu_draft = (JObject)db.hot_menu.DeepClone());
                    if (db.hot_menu_add_from == null) db.hot_menu_add_from = (JObject)adding.DeepClone();
                    var others = (JArray)adding["other_operate"];
                    var catalogue = db.setting_defaults["HotMenuAdd"]["groups"];
                    if (op == "200")
                    {
                        var had = others.FirstOrDefault(i => (string)i["no"] == A("no"));
                        var func = catalogue.SelectMany(g => g["Children"]).FirstOrDefault(c => (string)c["No"] == A("no"));
                        if (had != null) had.Remove();
                        else if (func == null) return Fail("功能不存在");
                        else others.Add(new JObject { ["no"] = func["No"], ["name"] = func["Name"], ["is_check"] = "1" });
                    }
                    else if (op == "300")
                    {
                        if (A("operate_type") == "0") db.hot_menu_draft = db.hot_menu_add_from;
                        db.hot_menu_add_from = null;
                    }
                    return Ok(new
                    {
                        can_add = "1",
                        list = catalogue.Select(g => new
                        {
                            No = g["No"], Name = g["Name"], Is_open = "1",
                            Children = g["Children"].Select(c => new { No = c["No"], Name = c["Name"], Is_open = "1", is_hot_menu_add_check = others.Any(i => (string)i["no"] == (string)c["No"]) ? "1" : "0" })
                        })
                    });
                #endregion

                #region 小票模板
                case "Printer":
                    if (op == "200")
                    {
                        if (string.IsNullOrWhiteSpace(A("name"))) return Fail("模板名称不能为空");
                        var template = new JObject(q.Properties().Where(p => p.Name != "token" && p.Name != "operate" && p.Value.Type != JTokenType.Null));
                        var same = db.printers.FirstOrDefault(p => (string)p["id"] == A("id"));
                        if (same != null) same.Merge(template, Replace);
                        else
                        {
                            template["id"] = (db.printers.Select(p => (int?)p["id"] ?? 0).DefaultIfEmpty(0).Max() + 1).ToString();
                            db.printers.Add(same = template);
                        }
                        db.printer_current = (string)same["id"];
                    }
                    else if (op == "400" && string.IsNullOrEmpty(A("paper_width")) && string.IsNullOrEmpty(A("type"))) return Fail("请选择纸张宽度");
                    return Ok(PrinterData());
                case "PrinterName":
                    var named = db.printers.FirstOrDefault(p => (string)p["id"] == A("id"));
                    return Ok(new PrinterNameDataModel { name = $"小票模板{db.printers.Count + 1}", template = $"（{(A("type") == "" ? (string)named?["type"] ?? "58" : A("type"))}mm）" });
                case "ApplyPrinter":
                    if (!db.printers.Any(p => (string)p["id"] == A("id"))) return Fail("模板不存在");
                    db.printer_current = A("id");
                    return Ok();
                case "ResetPrinter":
                    var reset = db.printers.FirstOrDefault(p => (string)p["id"] == A("id"));
                    if (reset == null) return Fail("模板不存在");
                    var origin = db.setting_defaults.TryGetValue("Printer", out var d) ? d["template"] as JObject : null;
                    if (origin != null) reset.Merge(new JObject(origin.Properties().Where(p => p.Name != "id" && p.Name != "name")), Replace);
                    return Ok(new PrinterSettingInfo { id = (string)reset["id"], name = (string)reset["name"] });
                case "BillTemplate":
                    // 样张：最近一张销售单，没有时用前两种商品
                    var sample = db.orders.LastOrDefault(o => o.kind == "sale") ?? new Bill
                    {
                        order_id = "00000000", time = Now(), oper_name = db.session?.name,
                        lines = db.goods.Take(2).Select(g => new Line { code = g.code, name = g.name, unit = g.unit, price = g.price, org_price = g.price }).ToList()
                    };
                    return Ok(new PayDataModel { prints = new List<object> { Prints("销售小票", sample) } });
                case "UploadImgFile":
                    var uploads = Directory.CreateDirectory(Path.Combine(dir, "uploads")).FullName;
                    var path = Path.Combine(uploads, Path.GetFileName(A("name")));
                    File.WriteAllBytes(path, Convert.FromBase64String(A("file")));
                    return Ok(path);
                #endregion
            }
            return null;
        }
    }
}
