// Stand-in for the ChangShi (畅识) service craft_cata_32: http://127.0.0.1:17339/{call}. GET replies are the object itself,
// POST replies {"code":0,"msg":...,"data":...}; errors come as HTTP 400 with {"errorCode":...,"message":...}. The device is
// registered already; registering a code and the trial are refused (no licence behind the stand-in).
using System.Collections.Specialized;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace AiEngines
{
    public class ChangShiEngine : EngineListener
    {
        public const int Port = 17339;
        private const string Passphrase = "CS-STUB-KEY";

        public ChangShiEngine(Goods goods) : base(Port, goods) { }

        private static Reply Ok(object data = null) => Json(new { code = 0, msg = "", data });

        protected override Reply Handle(string method, string path, NameValueCollection query, string body)
        {
            var call = path.TrimStart('/');
            var req = method == "POST" && body.TrimStart().StartsWith("{") ? JObject.Parse(body) : new JObject();
            if (method == "GET")
            {
                switch (call)
                {
                    case "register":
                        return Json(new { deviceId = "CS-STUB-0001", deviceSerial = "CS-SERIAL", passphrase = Passphrase, trial = false });
                    case "predict-product-simple":
                        return Json(new { products = Goods.Read().OrderByDescending(x => x.Score).Select(x => new { sku = x.Code, name = x.Name }) });
                    case "camera-images":
                        return Bytes(TrayImage);
                    case "config/image-crop-window":
                        return Json(new { });
                }
            }
            else if (method == "POST")
            {
                switch (call)
                {
                    case "register":
                        return Json(new { errorCode = "10004", message = "激活码无效" }, 400);
                    case "prediction-feedback-simple":
                        Goods.Add((string)req["sku"], (string)req["name"]);
                        return Ok();
                    case "delete-dynamic-mapping":
                        Goods.Remove((string)req["code"]);
                        return Ok();
                    case "reset-dynamic-mapping":
                        Goods.Remove(null);
                        return Ok();
                    case "download-match-images":
                        return Ok();
                }
                if (call.StartsWith("trials/"))
                    return Json(new { errorCode = "10006", message = "设备不可试用" }, 400);
            }
            return Json(new { errorCode = "404", message = "not found" }, 404);
        }
    }
}
