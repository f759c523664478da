// Stand-in for possrv.win32 (see Program.cs): the sale screen: goods tabs, preset and hot goods, cart rows, whole-order discount, weighing, AI, gives.
using K.Model.Requests;
using K.Model.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PosSrv
{
    /// <summary>称重商品（取秤上的重量为数量）</summary>
    public partial class Goods { public bool weighed; }

    /// <summary>整单折让金额、整单折扣（百分数）</summary>
    public partial class Bill { public decimal allowance, whole_discount = 100; }

    /// <summary>预设商品分类：tab_no 为 pos_ai 的是 AI 识别分类</summary>
    public class Tab { public string tab_no, tab_name; public List<string> codes = new List<string>(); }

    public partial class Db
    {
        public List<Tab> tabs = new List<Tab>();
        public List<string> hot = new List<string>();
        public SettingWeightModel ai_weigh = new SettingWeightModel();
    }

    internal static partial class Program
    {
        const int PresetPageSize = 24;

        /// <summary>预设、热销或 AI 商品的一页；qty 为 AI 识别时的重量（给出金额）</summary>
        static QueryPresetItemResultModel PresetPage(IEnumerable<string> codes, string key, int page, decimal qty = 0)
        {
            var goods = codes.Select(c => db.goods.FirstOrDefault(g => g.code == c)).Where(g => g != null && (key == "" || g.code.Contains(key) || g.name.Contains(key))).ToList();
            var total = Math.Max((goods.Count + PresetPageSize - 1) / PresetPageSize, 1);
            page = Math.Min(Math.Max(page, 1), total);
            return new QueryPresetItemResultModel
            {
                Page = page.ToString(), Page_Total = total.ToString(), board_page = page.ToString(), Has_Prev = page > 1 ? "1" : "0", Has_Next = page < total ? "1" : "0",
                List = goods.Skip((page - 1) * PresetPageSize).Take(PresetPageSize).Select(g => new QueryPresetItemDetails
                {
                    key = g.code, Code = g.code, Name = g.name, Sale_Price = S(g.price), Unit = g.unit, ai_code_new = g.code,
                    Select = db.cart.lines.Any(l => l.code == g.code) ? "1" : "0", amount = qty > 0 && g.weighed ? S(g.price * qty) : null
                }).ToList()
            };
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
                    // AI 识别：key 为识别出的商品码（逗号分隔），qty 为重量；否则在分类里按关键字找
                    if (A("is_ai") == "1") return Ok(PresetPage(A("key").Split(','), "", page, D(A("qty"))));
                    return Ok(PresetPage(db.tabs.FirstOrDefault(t => t.tab_no == A("tab"))?.codes ?? db.tabs.SelectMany(t => t.codes), A("key"), page));
                case "GetHotList":
                    return Ok(PresetPage(A("key") == "" ? db.hot : db.goods.Select(g => g.code), A("key"), page));
                case "OrderBuyInput":
                    return Call("OrderInput", q);
                case "OrderReWeight":
                    var parts = A("code").Split(new[] { "{#}" }, StringSplitOptions.None);
                    var line = cart.lines.LastOrDefault(l => l.code == parts[0]);
                    if (line == null) return Fail("请选择要重新称重的商品");
                    if (db.goods.FirstOrDefault(g => g.code == line.code)?.weighed != true) return Fail("非称重商品不能重新称重");
                    if (parts.Length < 2 || D(parts[1]) <= 0) return Ok(new InputDataModel { Operate = "0", Assist = "0.7", key = line.code });
                    line.qty = D(parts[1]);
                    return Ok(new InputDataModel { Operate = "0", message = line.name });
                case "QueryItemPromote":
                    var asked = JArray.Parse(A("json") == "" ? "[]" : A("json"));
                    return Ok(asked.Select(a => db.goods.FirstOrDefault(g => g.code == (string)a["key"] || g.code == (string)a["code"])).Where(g => g != null)
                        .Select(g => new QueryItemListModel { key = g.code, Code = g.code, Name = g.name, Sale_Price = S(g.price), Unit = g.unit, discount_info = "", is_query = "1" }).ToList());
                case "WholeAllowance":
                    // 100 读出，200 设定折让金额
                    var before = cart.lines.Sum(l => l.Amt);
                    if (op == "200")
                    {
                        var allowance = D(A("allowance"));
                        if (cart.lines.Count == 0) return Fail("购物车为空");
                        if (allowance < 0 || allowance >= before) return Fail("折让金额须小于应付金额");
                        cart.allowance = allowance;
                    }
                    return Ok(new WholeAllowanceDataModel { allowance_info = new WholeAllowanceInfo { sum_amt = S(before), sum_paid_amt = S(cart.Total), sum_allowance_amt = S(cart.allowance) } });
                case "WholeDiscount":
                    // 100 读出，200 试算，300 执行；折扣为百分数，100 即取消整单折扣
                    var org = cart.lines.Sum(l => l.price * l.qty);
                    var rate = op == "100" ? cart.whole_discount : D(A("discount"));
                    if (rate <= 0 || rate > 100) return Fail("折扣须在 0 到 100 之间");
                    if (cart.lines.Count == 0) return Fail("购物车为空");
                    if (op == "300")
                    {
                        cart.whole_discount = rate;
                        cart.lines.ForEach(l => l.discount = rate / 100);
                    }
                    return Ok(new WholeOrderDiscountResultModel
                    {
                        promote_name = "整单折扣", discount = Q(rate), sum_amt = S(org), sum_discount_amt = S(org - cart.lines.Sum(l => Math.Round(l.price * l.qty * rate / 100, 2)))
                    });
                case "SettingAIWeigh":
                    // 读出 AI 设置（保存由设置页的成员负责）
                    return op == "100" ? Ok(db.ai_weigh) : null;
            }
            return null;
        }
    }
}
