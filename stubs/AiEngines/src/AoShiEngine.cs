// Stand-in for the AoShi (傲视) service OSAI_Service_gRPC; it reports not activated (no licence behind it).
// GET http://127.0.0.1:47000/grpc/{call}?{params}, reply a JSON object with "code" 1 (other codes are errors); POST calls
// reply {"code":0,...}. It starts and stops, refuses every activation code, and answers every other call, the trial
// included, code 2002 (device not activated); the camera picture, read as raw bytes, is refused with HTTP 403.
using System.Collections.Specialized;

namespace AiEngines
{
    public class AoShiEngine : EngineListener
    {
        public const int Port = 47000;
        private const string Prefix = "/grpc/";

        public AoShiEngine() : base(Port) { }

        protected override Reply Handle(string method, string path, NameValueCollection query, string body)
        {
            if (!path.StartsWith(Prefix)) return Json(new { code = 404, msg = "not found" }, 404);
            switch (path.Substring(Prefix.Length))
            {
                case "init":
                case "uninit":
                    return Json(new { code = 1, msg = "" });
                case "activate":
                    return Json(new { code = 2003, msg = "激活码无效" });
                case "camera/stream":
                    return Json(new { code = 2002, msg = "设备未激活" }, 403);
            }
            return Json(new { code = 2002, msg = "设备未激活" });
        }
    }
}
