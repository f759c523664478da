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
        /// <summary>预设商品编辑：分类的草稿、设置的草稿（501 保存为 tabs，502 放弃），可加入预设的商品类别</summary>
        public List<Tab> preset_draft;
        public JObject preset_setting_draft;
        public List<Tab> preset_classes = new List<Tab>();
        /// <summary>各机上传的分享设置（分享码为 id，7 天有效）</summary>
        public List<ShareSettingDataModel> shares = new List<ShareSettingDataModel>();
        /// <summary>改过须重新登录的设置时，Restart 答的提示；练习模式</summary>
        public string restart_message, practice = "0";
        /// <summary>练习模式下录入商品时不再提醒</summary>
        public bool practice_quiet;
    }

    /// <summary>授权卡号（有则可刷卡授权）</summary>
    public partial class User { public string auth_card; }

    /// <summary>预包装（价签打印）单</summary>
    public partial class Bill { public bool pre_pack, practice; }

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
                    : Fields(q);
                foreach (var part in (path ?? "").Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Reverse()) data = new JObject(new JProperty(part, data));
                kept.Merge(data, Replace);
            }
            var all = defaults ?? new JObject();
            if (db.setting_defaults.TryGetValue(key.Split(':')[0], out var seeded)) all.Merge(seeded.DeepClone(), Replace);
            all.Merge(kept.DeepClone(), Replace);
            return all;
        }

        /// <summary>请求里除 token、operate 外有值的字段</summary>
        static JObject Fields(JObject q) => new JObject(q.Properties().Where(p => p.Name != "token" && p.Name != "operate" && p.Value.Type != JTokenType.Null));

        /// <summary>把存下的设置写回登录时下发的 config / setting（同名字段）</summary>
        static T Into<T>(T target, JToken data)
        {
            var o = JObject.FromObject(target);
            o.Merge(data, Replace);
            return o.ToObject<T>();
        }

        /// <summary>本机的仓库：设置页存下的（StoreHouses 200 的 code），否则第一个</summary>
        static HouseDataModel House()
        {
            var kept = Keep("StoreHouses", new JObject(), false);
            var houses = kept["houses"].ToObject<List<HouseDataModel>>();
            return houses.FirstOrDefault(h => h.store_house_no == (string)kept["code"]) ?? houses[0];
        }

        /// <summary>设置页的 show_data 默认值：config 中同名的字段，加机号、语言、页上的开关与收银模式</summary>
        static JObject ShowDataDefaults()
        {
            var cfg = JObject.FromObject(db.config);
            var show = new JObject(typeof(ShowData).GetProperties().Where(p => cfg[p.Name] != null && cfg[p.Name].Type != JTokenType.Null).Select(p => new JProperty(p.Name, cfg[p.Name])));
            show["pos_code"] = C("pos_code");
            if (show["lang"] == null) show["lang"] = "zh";
            // 设置页写回的开关未存过时为 "0"，收银模式取登录下发的 setting（设置页的 HasChanged 按同样的值比较）
            foreach (var k in new[] { "is_proxy", "is_show_preset_item", "is_xdd_pay_open", "is_cashier_animation", "is_merge_same_rows", "is_plu_code_valid", "is_voice_broadcast", "is_show_sale_man_name", "is_show_sale_man_name_switch" })
                if (show[k] == null) show[k] = "0";
            if (show["operation_mode"] == null) show["operation_mode"] = db.setting.operation_mode;
            return new JObject(new JProperty("show_data", show));
        }

        /// <summary>小票模板列表与当前模板（Printer 100 的应答）</summary>
        static JObject PrinterData()
        {
            var data = Keep("Printer", new JObject(), false);
            // 本服务支持自定义页眉页脚：每个模板都带这一栏的显示开关（页面按它载入各行）
            foreach (var p in db.printers) p["is_show_custom_header_footer"] = data["is_show_custom_header_footer"];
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

        /// <summary>自定义预设分类的编号（预设商品编辑里直接加商品的分类）</summary>
        const string CustomPreset = "pos_preset";

        static List<Tab> PresetDraft => db.preset_draft ?? (db.preset_draft = JsonConvert.DeserializeObject<List<Tab>>(JsonConvert.SerializeObject(db.tabs)));

        /// <summary>预设商品的设置：已存的并上草稿</summary>
        static JObject PresetSetting()
        {
            var setting = Keep("PresetSetting", new JObject(), false, null, new JObject { ["label_column"] = db.config.label_column, ["is_input_search"] = db.config.is_input_search });
            setting.Merge(db.preset_setting_draft ?? new JObject(), Replace);
            return setting;
        }

        /// <summary>编辑中的分类（AI 识别分类不在其中）</summary>
        static IEnumerable<Tab> PresetTabs => PresetDraft.Where(t => t.tab_no != "pos_ai");

        /// <summary>
        /// 支付宝碰一碰插件包：本程序旁有控制盒库（bpaas_api.dll）与其安装程序（bpaas_setup.exe）时，按库的生成时间打成
        /// bpaas_api_{时间}.zip 放进插件目录（服务端下载插件的替身）；已有该版本的包则不动
        /// </summary>
        static void PackNfc(string folder)
        {
            var files = new[] { "bpaas_api.dll", "bpaas_setup.exe" }.Select(f => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, f)).ToList();
            if (!files.All(File.Exists)) return;
            var package = Path.Combine(folder, $"bpaas_api_{File.GetLastWriteTime(files[0]):yyyyMMddHHmmss}.zip");
            if (File.Exists(package)) return;
            Directory.CreateDirectory(folder);
            using (var zip = System.IO.Compression.ZipFile.Open(package, System.IO.Compression.ZipArchiveMode.Create))
                files.ForEach(f => System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(zip, f, Path.GetFileName(f)));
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
                    var before = Keep("SetPos", q, false, null, ShowDataDefaults());
                    var pos = Keep("SetPos", q, saving, op == "300" ? "show_data.xdd_pay_setting" : "show_data", ShowDataDefaults());
                    if (op == "200" && new[] { "lang", "pos_code", "operation_mode" }.Any(k => (string)pos["show_data"][k] != (string)before["show_data"]?[k])) db.restart_message = "语言、机号或收银模式已修改，请重新登录";
                    if (op == "200") db.config = Into(db.config, pos["show_data"]);
                    if (op == "200") db.setting = Into(db.setting, pos["show_data"]);
                    pos["preset_item_count"] = db.tabs.Where(t => t.tab_no != "pos_ai").Sum(t => t.codes.Count).ToString();
                    pos["preset_item_exist"] = (string)pos["preset_item_count"] == "0" ? "0" : "1";
                    return Ok(pos);
                case "SetLangs":
                    Keep("SetPos", new JObject(new JProperty("lang", A("lang"))), true, "show_data");
                    return Ok();
                case "SetTheme":
                    var oldUi = db.setting.theme_type == "0" || db.setting.theme_type == "1";
                    var theme = Keep("SetTheme", q, saving, null, new JObject(new JProperty("theme_type", db.setting.theme_type)));
                    db.setting.theme_type = (string)theme["theme_type"];
                    // 主题 0、1 为旧收银界面，其余为新界面：换了界面要重新登录（关闭设置时 Restart 提示）
                    if (saving && oldUi != (db.setting.theme_type == "0" || db.setting.theme_type == "1")) db.restart_message = "收银界面已切换，请重新登录";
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
                case "SettingAIWeigh":
                    // 读由销售区答（db.ai_weigh）；保存的字段并入它（引擎列表 ai_list 由服务端给出，请求里的空表不并入）
                    var aiFields = Fields(q);
                    aiFields.Remove("ai_list");
                    db.ai_weigh = Into(db.ai_weigh, aiFields);
                    return Ok(db.ai_weigh);
                case "PrinterSetting":
                case "SetPriceTag":
                    return Ok(Keep(name, q, saving));
                case "StoreHouses":
                    if (saving) Keep("StoreHouses", q, true);
                    return Ok(Keep("StoreHouses", q, false)["houses"]);
                case "XddInfo":
                    // 享钱支付随机器设置的 is_xdd_pay_open 开关：未开启时答失败
                    if ((string)Keep("SetPos", q, false, null, ShowDataDefaults())["show_data"]?["is_xdd_pay_open"] != "1") return Fail("享钱支付未开启");
                    return Ok(new XddDataModel { merchant_id = C("company_no"), erp_merchant_desc = C("company_name"), erp_shop_id = C("branch_no"), erp_shop_desc = C("branch_name"), pos_id = C("pos_code"), oper_no = db.session?.account, oper_name = db.session?.name });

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

                #region 预设商品编辑：分类与商品在草稿上增删、排序，501 保存
                case "GetPresetItemPreviewSetting":
                    return Ok(PresetSetting());
                case "GetPresetItemPreviewTabList":
                    return Ok(new { current_tab = PresetTabs.FirstOrDefault()?.tab_no, Tabs = PresetTabs.Select(t => new TabInfo { tab_no = t.tab_no, tab_name = t.tab_name, can_edit = "1" }) });
                case "GetPresetItemPreviewEndtab":
                    return Ok(new PresetItemEndTabs { Tabs = new List<TabInfo>() });
                case "GetPresetItemPreviewItemList":
                    var shown = PresetTabs.FirstOrDefault(t => t.tab_no == A("tab"))?.codes ?? new List<string>();
                    return Ok(new QueryPresetItemResultModel { Page = "1", Page_Total = "1", List = shown.Select(c => db.goods.FirstOrDefault(g => g.code == c)).Where(g => g != null).Select(g => new QueryPresetItemDetails { key = g.code, Code = g.code, Name = g.name, Sale_Price = S(g.price), Unit = g.unit }).ToList() });
                case "GetPresetItemPreviewOperate":
                    var fields = new Dictionary<string, string> { ["101"] = "label_column", ["102"] = "is_fresh_preset", ["103"] = "is_input_search", ["104"] = "preset_item_scope", ["105"] = "is_sale_preset", ["106"] = "is_preset_item_secondary", ["107"] = "is_preset_item_secondary", ["108"] = "is_preset_item_keyboard", ["109"] = "is_show_item_image", ["110"] = "is_show_small_font" };
                    var lists = op == "200" || op == "300" || op == "400" ? JArray.Parse(A("value")) : new JArray();
                    if (fields.TryGetValue(op, out var field)) (db.preset_setting_draft ?? (db.preset_setting_draft = new JObject()))[field] = A("value");
                    else if (op == "200")
                        foreach (var l in lists) { var tab = PresetDraft.FirstOrDefault(t => t.tab_no == (string)l["tab_no"]); if (tab != null) tab.codes = ((string)l["codes"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList(); }
                    else if (op == "300")
                    {
                        var order = lists.Select(l => (string)l["tab_no"]).ToList();
                        db.preset_draft = PresetDraft.OrderBy(t => order.IndexOf(t.tab_no)).ToList();
                    }
                    else if (op == "400")
                        foreach (var l in lists)
                        {
                            var codes = ((string)l["codes"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if (codes.Length == 0) PresetDraft.RemoveAll(t => t.tab_no == (string)l["tab_no"]);
                            else PresetDraft.FirstOrDefault(t => t.tab_no == (string)l["tab_no"])?.codes.RemoveAll(codes.Contains);
                        }
                    else if (op == "501")
                    {
                        var saved = PresetSetting();
                        db.settings["PresetSetting"] = saved;
                        db.tabs = PresetDraft;
                        db.config.label_column = (string)saved["label_column"];
                        db.config.is_input_search = (string)saved["is_input_search"];
                        // POS 页存下的副本一并更新，重开 POS 页不会带回旧的列数
                        Keep("SetPos", new JObject { ["label_column"] = saved["label_column"], ["is_input_search"] = saved["is_input_search"] }, true, "show_data");
                    }
                    else if (op == "503" && (db.preset_setting_draft != null || JsonConvert.SerializeObject(PresetDraft) != JsonConvert.SerializeObject(db.tabs)))
                        return Ok(new PreOperateModel { change_msg = "预设商品已修改，是否保存？" });
                    if (op == "501" || op == "502" || op == "600") db.preset_draft = null;
                    if (op == "501" || op == "502" || op == "600") db.preset_setting_draft = null;
                    return Ok(new PreOperateModel());
                case "GetPresetItemPreviewAddOperate":
                    // 101/102 把一个类别加为预设分类或移出，103/104 二级分类（本替身没有）
                    var cls = db.preset_classes.FirstOrDefault(c => c.tab_no == A("value"));
                    if (op == "101" && cls != null && !PresetDraft.Any(t => t.tab_no == cls.tab_no)) PresetDraft.Add(new Tab { tab_no = cls.tab_no, tab_name = cls.tab_name, codes = cls.codes.ToList() });
                    if (op == "102") PresetDraft.RemoveAll(t => t.tab_no == A("value"));
                    return Ok(new PresetItemPreviewAddDataModel { is_preset_item_secondary = (string)PresetSetting()["is_preset_item_secondary"] ?? "0", preset_item_no = CustomPreset, max_level = "1", current_level = "1" });
                case "GetPresetItemPreviewAddFirstTab":
                    return Ok(db.preset_classes.Select(c => new LevelInfo { cls_no = c.tab_no, cls_name = c.tab_name, is_select = PresetDraft.Any(t => t.tab_no == c.tab_no) ? "1" : "0", can_edit = "0" }));
                case "GetPresetItemPreviewAddEndTab":
                    return Ok(new List<LevelInfo>());
                case "GetPresetItemPreviewAddItem":
                    var listed = (A("cls_no") == CustomPreset ? PresetDraft.FirstOrDefault(t => t.tab_no == CustomPreset) : db.preset_classes.FirstOrDefault(c => c.tab_no == A("cls_no")))?.codes ?? new List<string>();
                    return Ok(listed.Select(c => db.goods.FirstOrDefault(g => g.code == c)).Where(g => g != null).Select((g, i) => new PresetPriviewItemInfo { row = (i + 1).ToString(), key = g.code, code = g.code, item_no = g.code, name = g.name, sale_price = S(g.price), unit = g.unit }));
                case "QueryKindPresetItem":
                    // 按商品（kind 0）或按类别查；is_preset_item 为是否已在该预设分类里
                    var into = PresetDraft.FirstOrDefault(t => t.tab_no == A("item_clsno"))?.codes ?? new List<string>();
                    if (A("kind") != "0")
                        return Ok(new QueryKindPreItemDataModel { item_cls = db.preset_classes.Where(c => c.tab_name.Contains(A("code")) || c.tab_no == A("code")).Select((c, i) => new QueryItemClsListModel { row = (i + 1).ToString(), item_clsno = c.tab_no, item_clsname = c.tab_name, is_preset_item = PresetDraft.Any(t => t.tab_no == c.tab_no) ? "1" : "0" }).ToList() });
                    var matched = db.goods.Where(g => GoodsMatch(g, A("code"))).ToList();
                    if (matched.Count == 0) return Fail("商品不存在");
                    return Ok(new QueryKindPreItemDataModel { list = matched.Select((g, i) => new QueryItemListModel { Row = i.ToString(), key = g.code, Code = g.code, Item_No = g.code, Name = g.name, Unit = g.unit, Sale_Price = S(g.price), Sale_Status = "1", is_preset_item = into.Contains(g.code) ? "1" : "0" }).ToList() });
                case "PreItemAdd":
                    // 按商品：把商品加入（0）或移出（1）预设分类；按类别：把类别加为预设分类或移出
                    if (A("kind") != "0")
                        return Settings("GetPresetItemPreviewAddOperate", new JObject { ["operate"] = A("operate") == "0" ? "101" : "102", ["value"] = A("item_clsno") }) is Response<object> done && done.Code == CodeType.Success ? Ok(new PreItemAddResultModel { changed = "1" }) : Fail("类别不存在");
                    if (!db.goods.Any(g => g.code == A("code"))) return Fail("商品不存在");
                    var target = PresetDraft.FirstOrDefault(t => t.tab_no == A("item_clsno"));
                    if (target == null && A("item_clsno") == CustomPreset) PresetDraft.Add(target = new Tab { tab_no = CustomPreset, tab_name = "自定义" });
                    if (target == null) return Fail("预设分类不存在");
                    target.codes.Remove(A("code"));
                    if (A("operate") == "0") target.codes.Add(A("code"));
                    return Ok(new PreItemAddResultModel { changed = "1" });
                #endregion

                #region 分享设置：本机上传（100 读、200 传），按分享码列出与取用
                case "ShareSetting":
                    if (op == "200")
                    {
                        db.shares.RemoveAll(x => x.mac_no == C("pos_code"));
                        db.shares.Add(new ShareSettingDataModel
                        {
                            id = (100000 + db.shares.Select(x => int.Parse(x.id) - 100000).DefaultIfEmpty(0).Max() + 1).ToString(), parent_company_no = C("company_no"), brh_no = C("branch_no"),
                            mac_no = C("pos_code"), server_type = C("server_type"), server_name = C("server_name"), operation_mode = (string)Keep("SetPos", q, false, null, ShowDataDefaults())["show_data"]?["operation_mode"], device_type = "Windows POS", upload_time = Now(), valid_days = "7", expire_time = DateTime.Now.AddDays(7).ToString("yyyy-MM-dd HH:mm:ss"),
                            windows_setting = A("req_data"), front_common_setting = A("req_common_data"), desc = A("req_err_msg"), theme_type = db.setting.theme_type, lang = (string)Keep("SetPos", q, false, null, ShowDataDefaults())["show_data"]?["lang"]
                        });
                    }
                    var mine = db.shares.FirstOrDefault(x => x.mac_no == C("pos_code"));
                    if (mine != null) mine.qr_code = mine.id;
                    if (mine != null) mine.is_expire = string.CompareOrdinal(mine.expire_time, Now()) < 0 ? "1" : "0";
                    return Ok(mine ?? new ShareSettingDataModel());
                case "ShareSettingList":
                    return Ok(db.shares.Where(x => x.parent_company_no == C("company_no") && string.CompareOrdinal(x.expire_time, Now()) >= 0 && (A("code") == "" || x.id == A("code")))
                        .Select(x => new ShareSettingListModel { id = x.id, upload_time = x.upload_time, setting = x }));
                case "ShareSettingDetail":
                case "ShareQrcodeScan":
                    return db.shares.FirstOrDefault(x => x.id == A("code") && string.CompareOrdinal(x.expire_time, Now()) >= 0) is ShareSettingDataModel shared ? Ok(shared) : Fail("分享码不存在或已过期");
                #endregion

                #region 授权、重新登录、机号、收银员密码、练习模式、四舍五入、预包装、AI 学习商品
                case "Auth":
                case "AuthCode":
                case "UserReInitAuth":
                    // 授权人须有该权限（auth_type 为权限名）；刷卡授权按授权卡号找人；重新初始化（登录前）同账号密码授权；通过后随后要该权限的一次请求放行（Guard）
                    var grantor = name != "AuthCode" ? db.users.FirstOrDefault(u => u.account == A("user_no") && u.password == A("password")) : db.users.FirstOrDefault(u => !string.IsNullOrEmpty(u.auth_card) && u.auth_card == A("code"));
                    if (grantor == null) return Fail(name != "AuthCode" ? "授权人账号或密码错误" : "授权卡无效");
                    if (!grantor.powers.Any(p => p == "*" || p == A("auth_type"))) return Fail($"{grantor.name}没有该权限");
                    granted = A("auth_type");
                    return Ok();
                case "Restart":
                    var restart = db.restart_message;
                    db.restart_message = null;
                    return restart == null ? Ok(new RestartDataModel()) : new Response<object> { Code = CodeType.Fail, Message = restart, Data = new RestartDataModel { title = "重新登录", message = restart } };
                case "SavePosCodeEx":
                    if (A("code").Trim() == "") return Fail("请输入机号");
                    db.company["pos_code"] = A("code").Trim();
                    return Ok(new PosCodeDataModel { pos_code = C("pos_code"), is_proxy = db.config.is_proxy_show });
                case "ChangeCashierPassword":
                    if (CurrentUser == null) return Fail("请先登录", CodeType.Auth);
                    // 收银员改密码：old_pwd / new_pwd / repeat_pwd（会员改密码为 old_password 等）
                    if (CurrentUser.password != A("old_pwd")) return Fail("原密码错误", CodeType.OldPassswordIncorrect);
                    if (A("new_pwd") == "") return Fail("请输入新密码", CodeType.NewPasswordLength);
                    if (A("new_pwd") != A("repeat_pwd")) return Fail("两次输入的新密码不一致", CodeType.NewPasswordNotEqual);
                    CurrentUser.password = A("new_pwd");
                    return Ok();
                case "ChangePractice":
                    if (db.cart.lines.Count > 0) return Fail("请先结算或挂起当前单据");
                    db.practice = db.practice == "1" ? "0" : "1";
                    db.practice_quiet = false;
                    return Ok(new PracticeResultModel { Is_Practice = db.practice });
                case "ChangeRoundUp":
                    db.setting.order = db.setting.order ?? new OrderInfoModel();
                    db.setting.order.is_open_round_up = A("is_open_round_up");
                    return Ok();
                case "ChangePriceTag":
                    // 预包装：100 进入（购物车为预包装单），200 退出，300 取价签数据，400 清空
                    var packing = db.cart;
                    if (op == "100" && packing.lines.Count > 0 && !packing.pre_pack) return Fail("请先结算或挂起当前单据");
                    if (op == "100") packing.pre_pack = true;
                    if (op == "200" || op == "400") db.cart = new Bill { pre_pack = op == "400" };
                    if (op != "300") return Ok(new ChangePriceTagDataModel());
                    if (packing.lines.Count == 0) return Fail("没有要打印价签的商品");
                    return Ok(new ChangePriceTagDataModel
                    {
                        is_print_stick = (string)Keep("SetPriceTag", q, false)["is_print_stick"] ?? "0",
                        print_stick_column_data = "条码\t品名\t单位\t单价\t数量\t金额",
                        print_stick_txt_data = string.Join("\r\n", packing.lines.Select(l => string.Join("\t", l.code, l.name, l.unit, S(l.price), Q(l.qty), S(l.Amt))))
                    });
                case "OrderInputPracticePrompt":
                    // 练习模式的提醒已答：0 不再提醒；然后照常录入
                    if (op == "0") db.practice_quiet = true;
                    db.cart.practice = true;
                    return Call("OrderInput", q);
                case "SettingAIItem":
                    return Ok(db.goods.Select(g => new AiItem { key = g.code, code = g.code, name = g.name, ai_code = g.code }).ToList());
                case "ExternalPath":
                    // 外部程序包（如 AI 服务）：数据目录 external/{Category}/{Type} 下最新的 zip，文件名末段为版本；没有时不带路径
                    var folder = Path.Combine(dir, "external", A("Category"), A("Type"));
                    if (A("Category") == "nfc") PackNfc(folder);
                    var package = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.zip").OrderBy(f => f).LastOrDefault() : null;
                    return Ok(new ExternalPathData { FilePath = package, FileVersion = package == null ? null : Path.GetFileNameWithoutExtension(package).Split('_').Last() });
                case "UploadPreItem":
                    // 预设商品已存在本服务，上传即确认有可上传的预设
                    return db.tabs.Any(t => t.tab_no != "pos_ai" && t.codes.Count > 0) ? Ok() : Fail("没有可上传的预设商品");
                #endregion

                #region 小票模板
                case "Printer":
                    if (op == "200")
                    {
                        if (string.IsNullOrWhiteSpace(A("name"))) return Fail("模板名称不能为空");
                        var template = Fields(q);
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
                case "GetDelPrintList":
                    return Ok(db.printers.Where(p => (string)p["id"] != db.printer_current).Select(p => new TemlateDataModel { no = (string)p["id"], id = (string)p["id"], name = (string)p["name"] }).ToList());
                case "DelPrintTemlate":
                    var ids = A("nos").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (op == "100") return db.printers.Any(p => (string)p["id"] != db.printer_current) ? Ok() : Fail("没有可删除的模板（正在使用的模板不能删除）");
                    if (ids.Length == 0) return Fail("请选择要删除的模板");
                    if (ids.Contains(db.printer_current)) return Fail("正在使用的模板不能删除");
                    db.printers.RemoveAll(p => ids.Contains((string)p["id"]));
                    return Ok();
                case "BillTemplate":
                    // 样张：最近一张销售单，没有时用前两种商品
                    var sample = db.orders.LastOrDefault(o => o.kind == "sale") ?? new Bill
                    {
                        order_id = "00000000", time = Now(), oper_name = db.session?.name,
                        lines = db.goods.Take(2).Select(g => new Line { code = g.code, name = g.name, unit = g.unit, price = g.price, org_price = g.price }).ToList()
                    };
                    var slip = Prints("销售小票", sample);
                    // 设置页的预览（is_preview 1）显示文字格的 preview_text_value
                    if (A("is_preview") == "1") slip.SelectMany(r => r.print_infos).Where(c => c.type == "text").ToList().ForEach(c => c.preview_text_value = c.text_value);
                    return Ok(new PayDataModel { prints = new List<object> { slip } });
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
