// Stand-in for the LiuXiaoXiang (六小象) SDK service sanqingniaosdk; it reports not activated (no licence behind it).
// The session starts it with "-port N -vc .. -vk .." and POSTs JSON to http://localhost:N/rpc/{call}; replies
// {"code":"1","msg":...,"data":...}. Every activation code is refused, the free trial answers 1504 (no repeated trial),
// and every other call answers 1500 (device not activated); the camera frame, read as raw bytes, is refused with HTTP 403.
using System.Collections.Specialized;

namespace AiEngines
{
    public class LiuXiaoXiangEngine : EngineListener
    {
        private const string Prefix = "/rpc/";

        public LiuXiaoXiangEngine(int port) : base(port) { }

        protected override Reply Handle(string method, string path, NameValueCollection query, string body)
        {
            if (!path.StartsWith(Prefix)) return Json(new { code = "404", msg = "not found" }, 404);
            switch (path.Substring(Prefix.Length))
            {
                case "device/activate":
                    return Json(new { code = "1502", msg = "激活码无效" });
                case "device/free/trial":
                    return Json(new { code = "1504", msg = "设备禁止重复试用" });
                case "camera/frame":
                    return Json(new { code = "1500", msg = "设备未激活" }, 403);
            }
            return Json(new { code = "1500", msg = "设备未激活" });
        }
    }
}
