// Stand-in for the ChangShi (畅识) service craft_cata_32: http://127.0.0.1:17339/{call}. GET replies are the object itself,
// POST replies {"code":0,"msg":...,"data":...}; errors come as HTTP 400 with {"errorCode":...,"message":...}.
using System.Collections.Specialized;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace AiEngines
{
    public class ChangShiEngine : EngineListener
    {
        public const int Port = 17339;
        private string _passphrase = "CS-STUB-KEY";
        private bool _trial;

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
                        return Json(new { deviceId = _passphrase == null && !_trial ? null : "CS-STUB-0001", deviceSerial = "CS-SERIAL", passphrase = _passphrase, trial = _trial });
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
                        if ((string)req["code"] == _passphrase)
                            return Json(new { errorCode = "10005", message = "code used" }, 400);
                        _passphrase = (string)req["code"];
                        _trial = false;
                        return Ok();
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
                {
                    _trial = true;
                    return Ok();
                }
            }
            return Json(new { errorCode = "404", message = "not found" }, 404);
        }
    }
}
