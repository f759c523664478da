// Stand-in for the YuanMang (元芒) recognition service wmdigit-aceKG-server: http://127.0.0.1:3000/api/ace-kg/{call},
// POST with JSON or GET, reply {"code":0,"message":...,"data":...}. The device holds an activation already; activation codes,
// code checks and trials are refused (no licence behind the stand-in).
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace AiEngines
{
    public class YuanMangEngine : EngineListener
    {
        public const int Port = 3000;
        private const string Prefix = "/api/ace-kg/";
        private string _snCode = "YM-STUB-KEY";
        private int _sessionId;

        public YuanMangEngine(Goods goods) : base(Port, goods) { }

        private static Reply Ok(object data = null) => Json(new { code = 0, message = "", data });

        protected override Reply Handle(string method, string path, NameValueCollection query, string body)
        {
            if (!path.StartsWith(Prefix)) return Json(new { code = 404, message = "not found" }, 404);
            var req = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
            switch (path.Substring(Prefix.Length))
            {
                case "init":
                case "setCameraId":
                case "reopenCamera":
                case "saveScaleSetting":
                case "close":
                case "preLearning":
                case "openSettings":
                    return Ok();
                case "initPos":
                case "snCodeVerification":
                    return Json(new { code = -1, message = "激活码无效", data = (object)null });
                case "probation":
                    return Json(new { code = -1, message = "设备不可试用", data = (object)null });
                case "unBindPos":
                    _snCode = null;
                    return Ok();
                case "getPosInfo":
                    return Ok(new { tenant = "seltebex", posCode = "POS-STUB", snNo = _snCode });
                case "getScaleSetting":
                    return Ok(new { x = 1, y = 1, width = 600, height = 400 });
                case "getScaleBitmap":
                    var png = Path.Combine(Path.GetTempPath(), "yuanmang-tray.png");
                    File.WriteAllBytes(png, TrayImage);
                    return Ok(new { rawPath = png });
                case "autoDetect":
                    var goods = Goods.Read();
                    _sessionId++;
                    return Ok(new { productcode = goods.Count == 0 ? null : string.Join(",", goods.OrderByDescending(x => x.Score).Select(x => x.Code)), sessionId = _sessionId.ToString() });
                case "setFeedBack":
                    if (!int.TryParse((string)req["sessionId"], out var session) || session < 1 || session > _sessionId)
                        return Json(new { code = -1, message = "sessionId无效" });
                    Goods.Add((string)req["code"], (string)req["productName"]);
                    return Ok();
                case "setNoRecommend":
                    foreach (var code in ((string)req["productNumbers"] ?? "").Split(','))
                        Goods.Remove(code);
                    return Ok();
                case "clearTrainedData":
                    Goods.Remove(null);
                    return Ok();
            }
            return Json(new { code = 404, message = "not found" }, 404);
        }
    }
}
