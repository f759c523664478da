// Stand-in for the AoShi (傲视) service OSAI_Service_gRPC: GET http://127.0.0.1:47000/grpc/{call}?{params}, reply a JSON
// object with "code" 1 (2002 not activated, 2007 trial not started) and the call's fields; POST calls reply {"code":0,"data":...}.
using System.Collections.Specialized;
using System.Linq;

namespace AiEngines
{
    public class AoShiEngine : EngineListener
    {
        public const int Port = 47000;
        private const string Prefix = "/grpc/";
        private string _cdKey = "AS-STUB-KEY";
        private bool _trialStarted = true;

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
                    _trialStarted = true;
                    return Ok();
                case "activate":
                    _cdKey = query["code"];
                    return Ok();
                case "unbind":
                    _cdKey = null;
                    return Ok();
                case "deviceinfo":
                    if (!_trialStarted) return Json(new { code = 2007, msg = "设备待试用" });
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
