// Stand-in for the YuanMang (元芒) recognition service wmdigit-aceKG-server; it reports not activated (no licence behind it).
// http://127.0.0.1:3000/api/ace-kg/{call}, POST with JSON or GET, reply {"code":0,"message":...,"data":...}. The service
// starts and shows a device without an activation code, refuses every activation code and the trial (-4009, trial over),
// and answers every other call -2001 (not activated).
using System.Collections.Specialized;

namespace AiEngines
{
    public class YuanMangEngine : EngineListener
    {
        public const int Port = 3000;
        private const string Prefix = "/api/ace-kg/";

        public YuanMangEngine() : base(Port) { }

        private static Reply Ok(object data = null) => Json(new { code = 0, message = "", data });

        protected override Reply Handle(string method, string path, NameValueCollection query, string body)
        {
            if (!path.StartsWith(Prefix)) return Json(new { code = 404, message = "not found" }, 404);
            switch (path.Substring(Prefix.Length))
            {
                case "init":
                case "close":
                    return Ok();
                case "getPosInfo":
                    return Ok(new { tenant = "seltebex", posCode = "POS-STUB", snNo = (string)null });
                case "initPos":
                case "snCodeVerification":
                    return Json(new { code = -1, message = "激活码无效", data = (object)null });
                case "probation":
                    return Json(new { code = -4009, message = "试用已到期", data = (object)null });
            }
            return Json(new { code = -2001, message = "设备未激活", data = (object)null });
        }
    }
}
