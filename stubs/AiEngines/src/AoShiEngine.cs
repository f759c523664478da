// Stand-in for the AoShi (傲视) service OSAI_Service_gRPC: GET http://127.0.0.1:47000/grpc/{call}?{params}, reply a JSON
// object with "code" 1 (other codes are errors) and the call's fields; POST calls reply {"code":0,"data":...}.
// The device holds an activation already; activation codes and trials are refused (no licence behind the stand-in).
using System.Collections.Specialized;
using System.Linq;

namespace AiEngines
{
    public class AoShiEngine : EngineListener
    {
        public const int Port = 47000;
        private const string Prefix = "/grpc/";
        private string _cdKey = "AS-STUB-KEY";

        public AoShiEngine(Goods goods) : base(Port, goods) { }

        private static Reply Ok(object fields = null)
        {
            var o = fields == null ? new Newtonsoft.Json.Linq.JObject() : Newtonsoft.Json.Linq.JObject.FromObject(fields);
            o["code"] = 1;
            o["msg"] = "";
            return new Reply { Body = System.Text.Encoding.UTF8.GetBytes(o.ToString()) };
        }

        protected override Reply Handle(string method, string path, NameValueCollection query, string body)
        {
            if (!path.StartsWith(Prefix)) return Json(new { code = 404, msg = "not found" }, 404);
            var call = path.Substring(Prefix.Length);
            if (method == "POST")
                return call == "ai/prelearn" ? Json(new { code = 0, message = "", data = (object)null }) : Json(new { code = 404, msg = "not found" }, 404);
            switch (call)
            {
                case "init":
                case "uninit":
                case "camera/open":
                case "camera/setarea":
                    return Ok();
                case "ai/trialpermission":
                    return Json(new { code = 2008, msg = "设备不可试用" });
                case "activate":
                    return Json(new { code = 2003, msg = "激活码无效" });
                case "unbind":
                    _cdKey = null;
                    return Ok();
                case "deviceinfo":
                    return Ok(new { deviceInfo = new { deviceId = "AS-STUB-0001", cdKey = _cdKey } });
                case "camera/stream":
                    return Bytes(TrayImage);
                case "camera/area":
                    return Ok(new { x = 0, y = 0, w = 640, h = 480 });
                case "ai/matching":
                    return Ok(new { skuIds = Goods.Read().OrderByDescending(x => x.Score).Select(x => x.Code) });
                case "ai/mark":
                    Goods.Add(query["skuId"], query["productName"]);
                    return Ok();
                case "ai/delete":
                    Goods.Remove(query["skuId"] == "*" ? null : query["skuId"]);
                    return Ok();
                case "plu/match":
                    return Ok(new { data = new string[0] });
            }
            return Json(new { code = 404, msg = "not found" }, 404);
        }
    }
}
