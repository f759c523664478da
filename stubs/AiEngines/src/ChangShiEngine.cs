// Stand-in for the ChangShi (畅识) service craft_cata_32; it reports not activated (no licence behind it).
// http://127.0.0.1:17339/{call}: GET replies are the object itself, POST replies {"code":0,"msg":...,"data":...}; errors
// come as HTTP 400 with {"errorCode":...,"message":...}. The registration shows no device id and no trial, registering
// a code and the trial are refused, and every other call fails with "设备未激活".
using System.Collections.Specialized;

namespace AiEngines
{
    public class ChangShiEngine : EngineListener
    {
        public const int Port = 17339;

        public ChangShiEngine() : base(Port) { }

        protected override Reply Handle(string method, string path, NameValueCollection query, string body)
        {
            var call = path.TrimStart('/');
            if (call == "register")
                return method == "GET" ? Json(new { deviceId = (string)null, trial = false })
                                       : Json(new { errorCode = "10004", message = "激活码无效" }, 400);
            if (call.StartsWith("trials/"))
                return Json(new { errorCode = "10006", message = "试用已到期" }, 400);
            return Json(new { errorCode = "10002", message = "设备未激活" }, 400);
        }
    }
}
