// Stand-in for the EvdaRen (由由) recognition service; it reports not activated (no licence behind it).
// POST http://127.0.0.1:18085/torrivia/{call}, JSON in, reply {"code":"1","msg":...,"data":...}. It tells its version,
// refuses every activation code, and answers every other call code 2002 (device not activated).
using System.Collections.Specialized;

namespace AiEngines
{
    public class EvdaRenEngine : EngineListener
    {
        public const int Port = 18085;
        private const string Prefix = "/torrivia/";

        public EvdaRenEngine() : base(Port) { }

        protected override Reply Handle(string method, string path, NameValueCollection query, string body)
        {
            if (method != "POST" || !path.StartsWith(Prefix)) return Json(new { code = "404", msg = "not found" }, 404);
            switch (path.Substring(Prefix.Length))
            {
                case "getVersion":
                    return Json(new { code = "1", msg = "成功", data = new { sdkVersion = "stub-1.0", machineVersion = "stub" } });
                case "activate":
                    return Json(new { code = "3003", msg = "激活码无效" });
            }
            return Json(new { code = "2002", msg = "设备未激活" });
        }
    }
}
