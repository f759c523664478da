// Stand-in for the LiuXiaoXiang (六小象) SDK service sanqingniaosdk: the session starts it with "-port N -vc .. -vk .." and
// POSTs JSON to http://localhost:N/rpc/{call}; replies {"code":"1","msg":...,"data":...}.
// The device holds an activation already; activation codes and the free trial are refused (no licence behind the stand-in).
using System.Collections.Specialized;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace AiEngines
{
    public class LiuXiaoXiangEngine : EngineListener
    {
        private const string Prefix = "/rpc/";
        private const string ActivateCode = "LXX-STUB-KEY";
        private long _identifyId;
        private string _model = "0";

        public LiuXiaoXiangEngine(int port, Goods goods) : base(port, goods) { }

        private static Reply Ok(object data = null) => Json(new { code = "1", msg = "", data });

        protected override Reply Handle(string method, string path, NameValueCollection query, string body)
        {
            if (!path.StartsWith(Prefix)) return Json(new { code = "404", msg = "not found" }, 404);
            var call = path.Substring(Prefix.Length);
            var req = string.IsNullOrWhiteSpace(body) || body == "null" ? new JObject() : JObject.Parse(body);
            switch (call)
            {
                case "device/activate":
                    return Json(new { code = "1502", msg = "激活码无效" });
                case "device/free/trial":
                    return Json(new { code = "1504", msg = "设备禁止重复试用" });
            }
            switch (call)
            {
                case "device/get/info":
                    return Ok(new { deviceInfo = new { deviceSN = "LXX-STUB-0001", activateInfo = new { activateCode = ActivateCode }, shop = new { code = "0001" } } });
                case "camera/frame":
                    return Bytes(TrayImage);
                case "ai/unsafe/matching":
                    _identifyId++;
                    return Ok(new { id = _identifyId.ToString(), skuList = Goods.Read().OrderByDescending(x => x.Score).Select(x => new { code = x.Code, name = x.Name }) });
                case "ai/learning":
                    Goods.Add((string)req["sku"]?["code"], (string)req["sku"]?["name"]);
                    return Ok();
                case "sku/feat/clear":
                    foreach (var sku in req["skuList"] ?? new JArray())
                        Goods.Remove((string)sku["code"]);
                    return Ok();
                case "learn/data/clear":
                    Goods.Remove(null);
                    return Ok();
                case "algo/model/enum":
                    return Ok(new { model = new { code = _model, name = _model == "0" ? "通用模型" : "零食模型" }, modelList = new[] { new { code = "0", name = "通用模型" }, new { code = "1", name = "零食模型" } } });
                case "algo/model/change":
                    _model = (string)req["model"] ?? _model;
                    return Ok();
                case "advanced/config/set":
                    return Ok();
            }
            return Json(new { code = "404", msg = "not found" }, 404);
        }
    }
}
