// Stand-in for the EvdaRen (由由) recognition service: POST http://127.0.0.1:18085/torrivia/{call}, JSON in,
// reply {"code":"1","msg":...,"data":...}; code 2002 while the device is not activated. Activation codes are refused (no
// licence behind the stand-in); a test may take the device's activation away.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace AiEngines
{
    public class EvdaRenEngine : EngineListener
    {
        public const int Port = 18085;
        private const string Prefix = "/torrivia/";
        private long _identifyId;

        /// <summary>Whether the device holds an activation code.</summary>
        public bool Activated { get; set; } = true;

        public EvdaRenEngine(Goods goods) : base(Port, goods) { }

        private static Reply Ok(object data = null) => Json(new { code = "1", msg = "成功", data });

        protected override Reply Handle(string method, string path, NameValueCollection query, string body)
        {
            if (method != "POST" || !path.StartsWith(Prefix)) return Json(new { code = "404", msg = "not found" }, 404);
            var call = path.Substring(Prefix.Length);
            var req = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
            switch (call)
            {
                case "getVersion":
                    return Ok(new { sdkVersion = "stub-1.0", machineVersion = "stub" });
                case "activate":
                    return Json(new { code = "3003", msg = "激活码无效" });
            }
            if (!Activated) return Json(new { code = "2002", msg = "设备未激活" });
            switch (call)
            {
                case "getDeviceInfo":
                    return Ok(new
                    {
                        deviceSn = "YY-STUB-0001",
                        shopCode = "0001",
                        activateInfo = new { cdKey = "YY-STUB-KEY" },
                        activateExpireDate = "2099-12-31"
                    });
                case "getCameraList":
                    return Ok(new { cameraList = new[] { new { } } });
                case "openCamera":
                case "setCameraArea":
                case "pluSync":
                    return Ok();
                case "getCameraStream":
                    return Ok(new { imgData = Convert.ToBase64String(TrayImage) });
                case "aiMatching":
                    _identifyId++;
                    return Ok(new
                    {
                        identifyID = _identifyId.ToString(),
                        matchIndex = 0,
                        pluList = Goods.Read().OrderByDescending(x => x.Score).Select(x => new { code = x.Code, name = x.Name })
                    });
                case "aiMark":
                    if (!long.TryParse((string)req["identifyID"], out var identify) || identify < 1 || identify > _identifyId)
                        return Json(new { code = "3001", msg = "识别ID无效" });
                    Goods.Add((string)req["plu"]?["code"], (string)req["plu"]?["name"]);
                    return Ok();
                case "removePluStudyData":
                    foreach (var plu in req["pluList"] ?? new JArray())
                        Goods.Remove((string)plu["code"]);
                    return Ok();
                case "getStudyData":
                    var data = Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Join("\n", Goods.Read().Select(x => $"{x.Code},{x.Score},{x.Name}"))));
                    return Ok(new { studyData = data, studyDataMd5 = Md5(data), timestamp = DateTime.Now.ToString("yyyyMMddHHmmss") });
                case "setStudyData":
                    var text = (string)req["studyData"] ?? "";
                    if (Md5(text) != (string)req["studyDataMd5"])
                        return Json(new { code = "3002", msg = "学习数据校验失败" });
                    Goods.Remove(null);
                    foreach (var line in Encoding.UTF8.GetString(Convert.FromBase64String(text)).Split('\n').Where(l => l.Length > 0))
                    {
                        var p = line.Split(new[] { ',' }, 3);
                        Goods.Add(p[0], p.Length > 2 ? p[2] : p[0]);
                    }
                    return Ok();
                case "pluMatch":
                    return Ok(new
                    {
                        resultList = (req["pluList"] ?? new JArray()).Select(p => new
                        {
                            pluStatusInfo = new { plu = new { code = (string)p["code"], name = (string)p["name"] }, isSale = true },
                            iconList = new string[0]
                        })
                    });
            }
            return Json(new { code = "404", msg = "not found" }, 404);
        }

        private static string Md5(string text)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }
    }
}
