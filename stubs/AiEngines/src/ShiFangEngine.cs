// Stand-in for the ShiFang (食方) plug-in SFScalePlugin: POST http://127.0.0.1:5567/cmd/api/RequestCommand with
// {"cmd":n,...}, reply {"isSuccess":true,"errCode":0,"errMsg":"","data":...}. The plug-in holds a licence already; binding a
// new licence and the free trial are refused (no licence behind the stand-in).
using System;
using System.Collections.Specialized;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace AiEngines
{
    public class ShiFangEngine : EngineListener
    {
        public const int Port = 5567;
        private string _license = "SF-STUB-KEY";

        public ShiFangEngine(Goods goods) : base(Port, goods) { }

        private static Reply Ok(object data = null) => Json(new { isSuccess = true, errCode = 0, errMsg = "", data });

        protected override Reply Handle(string method, string path, NameValueCollection query, string body)
        {
            if (method != "POST" || path != "/cmd/api/RequestCommand") return Json(new { isSuccess = false, errCode = 404, errMsg = "not found" }, 404);
            var req = JObject.Parse(body);
            switch ((int)req["cmd"])
            {
                case 100: // 初始化
                case 203: // 绑定信息
                    return Ok(new { activated = _license == null ? 0 : 1, license = _license, storeNo = "0001" });
                case 228: // 许可证
                    return Ok(new { msg = "", state = _license == null ? 0 : 2, remainingDays = 365 });
                case 200: // 识别
                    return Ok(Goods.Read().OrderByDescending(x => x.Score).Select(x => new { code = x.Code, confidence = x.Score.ToString() }));
                case 201: // 标注
                    Goods.Add((string)req["data"]?["code"], (string)req["data"]?["name"]);
                    return Ok();
                case 207: // 删除学习数据
                    Goods.Remove((string)req["code"]);
                    return Ok();
                case 202: // 绑定
                    return Json(new { isSuccess = false, errCode = 2, errMsg = "激活码无效" });
                case 229: // 试用
                    return Json(new { isSuccess = false, errCode = 3, errMsg = "设备不可试用" });
                case 208: // 解绑
                    _license = null;
                    return Ok();
                case 204: // 秤盘图片
                    return Ok(Convert.ToBase64String(TrayImage));
                case 103:
                case 219:
                case 220:
                    return Ok();
            }
            return Json(new { isSuccess = false, errCode = 1, errMsg = "unknown cmd" });
        }
    }
}
