// Stand-in for the ShiFang (食方) plug-in SFScalePlugin; it reports not activated (no licence behind it).
// POST http://127.0.0.1:5567/cmd/api/RequestCommand with {"cmd":n,...}, reply {"isSuccess":true,"errCode":0,"errMsg":"","data":...}.
// Initialisation, bind info and the licence query show no licence (activated 0, state 0), binding a licence and the
// free trial are refused, and every other command fails with "设备未激活".
using System.Collections.Specialized;
using Newtonsoft.Json.Linq;

namespace AiEngines
{
    public class ShiFangEngine : EngineListener
    {
        public const int Port = 5567;

        public ShiFangEngine() : base(Port) { }

        private static Reply Ok(object data = null) => Json(new { isSuccess = true, errCode = 0, errMsg = "", data });

        private static Reply Fail(int errCode, string errMsg) => Json(new { isSuccess = false, errCode, errMsg });

        protected override Reply Handle(string method, string path, NameValueCollection query, string body)
        {
            if (method != "POST" || path != "/cmd/api/RequestCommand") return Json(new { isSuccess = false, errCode = 404, errMsg = "not found" }, 404);
            switch ((int)JObject.Parse(body)["cmd"])
            {
                case 100: // 初始化
                case 203: // 绑定信息
                    return Ok(new { activated = 0, license = (string)null, storeNo = "" });
                case 228: // 许可证
                    return Ok(new { msg = "未激活", state = 0, remainingDays = 0 });
                case 219: // 销毁程序
                    return Ok();
                case 202: // 绑定
                    return Fail(2, "激活码无效");
                case 229: // 试用
                    return Fail(3, "试用已到期");
            }
            return Fail(1, "设备未激活");
        }
    }
}
