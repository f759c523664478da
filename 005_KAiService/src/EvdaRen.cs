/*
 * Adapts a recognition service running on the local machine to the ISession interface. Every call
 * goes through Post, which sends a JSON POST to the service, waits with a timeout chosen per
 * endpoint, checks the response envelope and returns its data. InitAi must succeed before
 * AutoDetect returns anything. AutoDetect stores the identify id that SetFeedBack later sends, so
 * a feedback call refers to the most recent detection. Image matching writes a task file and hands
 * it to AiDownLoadHelper together with the AdaptorAfter callback. Operations the service does not
 * offer throw with a message for the user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using EvdaRen.TorriVia.Model;
using K.AiService.dtos;
using K.AiService.helpers;
using K.Core.Common;
using K.Service;
using K.Service.Dtos.Ai;
using Newtonsoft.Json;
using AiItem = K.Model.Responses.AiItem;

namespace K.AiService
{
    /// <summary>
    /// 由由AI（本机服务，请求与返回见 EvdaRen.TorriVia.Model 及 dtos\EvdaRen*）
    /// </summary>
    internal class EvdaRen : ISession
    {
        #region 公共参数
        /// <summary>
        /// 设备id
        /// </summary>
        private const string DeviceType = "2";

        /// <summary>
        /// 设备名称
        /// </summary>
        private const string DeviceName = "由由";

        /// <summary>
        /// url前缀
        /// </summary>
        private const string UrlPrefix = "http://127.0.0.1:18085/torrivia/";

        private readonly IDataService _dataService;

        /// <summary>
        /// Set only after getVersion succeeds. After that, InitAi does nothing, and before it,
        /// AutoDetect returns an empty result.
        /// </summary>
        private bool _isInit;

        /// <summary>
        /// 最近一次识别的ID，标注时回传
        /// </summary>
        private string _identifyId;

        /// <summary>
        /// The callback passed to AiDownLoadHelper when images are downloaded. AIImagesAdaptor sets
        /// it, and the startup image load clears it.
        /// </summary>
        private Action AdaptorAfter;

        /// <summary>
        /// Timeouts in milliseconds, keyed by the bare endpoint name. Endpoints not listed here
        /// fall back to 5000 in Post.
        /// </summary>
        private readonly Dictionary<string, int> _timeoutDict = new Dictionary<string, int>();

        private readonly string ExportPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AI_exportdata", "YY");

        /// <summary>
        /// The task file is written by AIImagesAdaptor and read again by LoadAiMatchImages at
        /// initialization. It links the matching step to the download step.
        /// </summary>
        private readonly string MatchTaskPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AIMatchTask", "AiImageTask.json");

        private readonly string MatchPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "kpos_aipic");

        private const string Extension = ".json";
        #endregion

        public event Action<string> OnMessage;

        public EvdaRen(EvdaRenParam param)
        {
            _dataService = param.DataService;
            _timeoutDict.Add("activate", 30000);
            _timeoutDict.Add("openCamera", 30000);
            _timeoutDict.Add("getStudyData", 60000);
            _timeoutDict.Add("setStudyData", 60000);
            _timeoutDict.Add("pluMatch", 60000);
            _timeoutDict.Add("pluSync", 60000);
        }

        /// <summary>
        /// Trial, scale setting and manage are flagged as unsupported, and the matching methods
        /// below throw.
        /// </summary>
        public AiType GetAiType()
        {
            return new AiType
            {
                Name = DeviceName,
                Type = DeviceType,
                BindMessage = "请输入由由激活码",
                IsMustBind = true,
                ScaleType = "",
                SupportTrial = false,
                SupportScaleSetting = false,
                IsShare = false,
                SupportCondiction = false,
                SupportDownload = true,
                SupportUpload = true,
                SupportClear = false,
                SupportDelete = true,
                SupportExport = true,
                SupportImport = true,
                SupportManage = false,
                SupportAiPic = true,
                ExportPath = ExportPath,
                MatchPath = MatchPath,
                Extension = Extension,
                SupportPreLearning = true
            };
        }

        public void Init()
        {
            try
            {
                InitAi();
            }
            catch (Exception e)
            {
                Log.WriteLog("初始化异常", "Init", e);
                // The failure is logged and then rethrown, so callers still see that
                // initialization failed.
                throw;
            }
        }

        public void InitAi()
        {
            if (_isInit)
                return;
            OnMessage?.Invoke("初始化AI服务...");
            // 读取版本，确认服务可用
            var version = Post<GetVersionReply>("getVersion");
            Log.WriteLog("由由服务版本", version?.SdkVersion ?? "");
            _isInit = true;
            // Image loading runs only after the flag is set. LoadAiMatchImages logs its own
            // errors, so a failed image load does not undo initialization.
            LoadAiMatchImages();
        }

        private void LoadAiMatchImages()
        {
            try
            {
                if (GlobalClass.IsShowPic == "1")
                {
                    if (File.Exists(MatchTaskPath))
                    {
                        // Clearing the callback keeps one left over from an earlier
                        // AIImagesAdaptor call from running during this load.
                        AdaptorAfter = null;
                        AIImagesAdaptorByTask(MatchTaskPath, false);
                    }
                    else
                    {
                        Log.WriteLog("缺少任务文件，需要先点击Ai图片匹配。", "");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("加载图片异常", ex.Message);
            }
        }

        /// <summary>
        /// 打开摄像头
        /// </summary>
        /// <param name="cameraIndex">摄像头序号</param>
        public void SetCamera(int cameraIndex)
        {
            var cameras = Post<GetCameraListReply>("getCameraList");
            // cameraIndex is a zero-based position in the returned list. An index out of range, or
            // a missing list, ends in the "not found" exception.
            var camera = cameras?.CameraList?.ElementAtOrDefault(cameraIndex);
            if (camera == null)
                throw new Exception("未找到摄像头");
            Post<object>("openCamera", new OpenCameraRequest { SelectedCamera = camera });
        }

        /// <summary>
        /// 激活设备
        /// </summary>
        /// <param name="dto"></param>
        public void InitPos(InitPOSDto dto)
        {
            // The activation code comes from SnNo and the shop name from the logged-in user's
            // branch. With no user set, the name is sent as null.
            var payload = new EvdaRenActiveDto
            {
                ActivateInfo = new EvdaRenActiveInfo
                {
                    CdKey = dto.SnNo,
                    ShopInfo = new EvdaRenActiveShopInfo
                    {
                        Name = GlobalClass.User?.Branch_Name
                    }
                }
            };
            Post<object>("activate", payload);
        }

        /// <summary>
        /// 获取秤盘图片
        /// </summary>
        /// <returns></returns>
        public ScaleBitmapDto GetScaleBitmap()
        {
            var result = Post<GetCameraStreamReply>("getCameraStream");
            return new ScaleBitmapDto
            {
                Code = "0",
                ImageBase64 = Convert.ToBase64String(result.ImgData)
            };
        }

        public ScaleSettingDto GetScaleSetting()
        {
            throw new Exception("请调用由由工具进行秤盘设置");
        }

        /// <summary>
        /// 保存识别区域
        /// </summary>
        /// <param name="dto"></param>
        public void SaveScaleSetting(ScaleSettingDto dto)
        {
            // Only a zero width or height is rejected here, before any request is sent.
            if (dto.Width == 0 || dto.Height == 0)
            {
                throw new Exception("宽度或者高度必须大于0");
            }
            Post<object>("setCameraArea", new SetCameraAreaRequest
            {
                CameraAreaInfo = new CameraAreaInfo
                {
                    X = dto.X,
                    Y = dto.Y,
                    Width = dto.Width,
                    Height = dto.Height
                }
            });
        }

        /// <summary>
        /// 识别商品
        /// </summary>
        /// <returns></returns>
        public AutoDetectDataDto AutoDetect()
        {
            if (!_isInit)
                return new AutoDetectDataDto();
            var payload = new EvdaRenAiMatchingDto
            {
                MaxNum = 5,
                Weight = 0,
                Stable = 1,
                MatchType = 0,
                Mode = 0
            };
            var result = Post<EvdaRenAiMatchingResultDto>("aiMatching", payload);
            // When no product list comes back, _identifyId keeps the value from the previous
            // detection.
            if (result?.PluList == null)
            {
                return new AutoDetectDataDto();
            }
            // 标注时需要本次识别的ID
            _identifyId = result.IdentifyId;
            return new AutoDetectDataDto
            {
                Code = "0",
                Items = result.PluList.Where(x => !string.IsNullOrEmpty(x.Code)).Select(x => new AutoDetectItem
                {
                    Id = x.Code,
                    Score = 1
                }).ToList()
            };
        }

        public SetFeedBackDto ParseSetFeedBackDto(SetFeedBackDto dto)
        {
            var aiCode = dto.AICode;
            if (!string.IsNullOrEmpty(aiCode))
            {
                // "123_Apple" gives Code "123" and ProductName "Apple". With more underscores,
                // only the second piece becomes the name. Without an underscore, both fields take
                // the whole code. An empty AICode leaves the dto unchanged.
                if (aiCode.Contains("_"))
                {
                    dto.Code = aiCode.Split('_')[0];
                    dto.ProductName = aiCode.Split('_')[1];
                }
                else
                {
                    dto.Code = aiCode;
                    dto.ProductName = aiCode;
                }
            }
            return dto;
        }

        /// <summary>
        /// 标注（学习）
        /// </summary>
        /// <param name="dto"></param>
        public void SetFeedBack(SetFeedBackDto dto)
        {
            // The mark refers to the id stored by the last AutoDetect. If none has run yet, it is
            // sent as null. The barcode reuses the product code.
            var payload = new EvdaRenAiMarkDto
            {
                IdentifyId = _identifyId,
                MarkType = 1,
                Plu = new EvdaRenAiMatchingPlu
                {
                    Code = dto.Code,
                    Name = dto.ProductName
                },
                PluSaleInfo = new EvdaRenAiMarkPluSaleInfo
                {
                    Barcode = dto.Code
                }
            };
            Post<object>("aiMark", payload);
        }

        public void UnBindPos(UnBindPosDto dto)
        {
            throw new Exception("由由算法不支持解绑,请联系经销商解绑");
        }

        /// <summary>
        /// 获取设备信息
        /// </summary>
        /// <returns></returns>
        public DeviceInfoDto GetDeviceInfo()
        {
            OnMessage?.Invoke("获取AI设备信息...");
            var info = Post<EvdaRenDeviceInfo>("getDeviceInfo");
            return new DeviceInfoDto
            {
                SnCode = info.ActivateInfo?.CdKey,
                BranchNo = info.ActivateInfo?.CdKey,
                ShowInfos = new List<AiShowInfo>
                {
                    new AiShowInfo("设备Sn", info.DeviceSn),
                    new AiShowInfo("门店编码", info.ShopCode),
                    new AiShowInfo("激活密钥", info.ActivateInfo?.CdKey),
                    new AiShowInfo("到期日期", info.ActivateExpireDate)
                }
            };
        }

        public void Trial()
        {
            throw new Exception("由由不支持试用");
        }

        public void OpenScaleSetting()
        {
            throw new Exception("由由不支持原生秤盘设置");
        }

        /// <summary>
        /// 删除商品的学习数据
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public LearningOperateDto DeleteOrClearData(DeleteDto dto)
        {
            // Only removal by AI code is supported. Without one, the call throws, and otherwise
            // the request carries a single entry.
            if (string.IsNullOrEmpty(dto.AICode))
            {
                throw new Exception("该算法暂未提供该功能！");
            }
            var payload = new EvdaRenDeleteDataDto();
            payload.PluList.Add(new EvdaRenDeleteData
            {
                Code = dto.AICode,
                Name = dto.Name
            });
            Post<object>("removePluStudyData", payload);
            return new LearningOperateDto { Status = true };
        }

        /// <summary>
        /// 导出学习数据
        /// </summary>
        /// <returns></returns>
        public LearningOperateDto ExportLearningData()
        {
            try
            {
                var data = Post<EvdaRenStudyDataDto>("getStudyData");
                if (!Directory.Exists(ExportPath))
                {
                    Directory.CreateDirectory(ExportPath);
                }
                // The file name is fixed, so each export overwrites the previous one. Any failure
                // is logged in detail and then rethrown with a general message.
                var filePath = Path.Combine(ExportPath, "study-data" + Extension);
                File.WriteAllText(filePath, JsonConvert.SerializeObject(data));
                return new LearningOperateDto { Status = true, FilePath = filePath };
            }
            catch (Exception e)
            {
                Log.WriteLog("由由导出学习结果异常", $"异常信息:{e}");
                throw new Exception("由由导出学习结果失败。");
            }
        }

        /// <summary>
        /// 导入学习数据
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public LearningOperateDto ImportLearningData(string file)
        {
            if (!File.Exists(file))
            {
                throw new Exception("缺少可导入的文件");
            }
            // The file is read as the same type that ExportLearningData writes, so an exported
            // file can be imported back unchanged.
            var data = JsonConvert.DeserializeObject<EvdaRenStudyDataDto>(File.ReadAllText(file));
            Post<object>("setStudyData", data);
            return new LearningOperateDto { Status = true };
        }

        public void AIManage()
        {
            throw new Exception("该算法暂未提供该功能！");
        }

        /// <summary>
        /// AI图片适配
        /// </summary>
        /// <param name="aiItems"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public AIPicAdaptorDto AIImagesAdaptor(List<AiItem> aiItems, Action callback)
        {
            AdaptorAfter = callback;
            var results = new List<AiResult>();
            // This is ceiling division. With 25 items and 10 per page, (24 / 10) + 1 gives 3 pages
            // of 10, 10 and 5. With no items it still gives 1, so one request with an empty list
            // is sent.
            var pageCount = (aiItems.Count - 1) / GlobalClass.PicPerCount + 1;
            for (var i = 0; i < pageCount; i++)
            {
                var payload = new EvdaRenAiPluMatchDto();
                foreach (var item in aiItems.Skip(GlobalClass.PicPerCount * i).Take(GlobalClass.PicPerCount))
                {
                    payload.PluList.Add(new AiPlu { Code = item.key, Name = item.name });
                }
                // A page whose response has no result list adds nothing. A page whose request
                // throws ends the whole method before the task file is written.
                var result = Post<EvdaRenAiPluMatchResultDto>("pluMatch", payload);
                if (result?.ResultList != null)
                    results.AddRange(result.ResultList);
            }

            var task = new AiTaskDto();
            foreach (var item in aiItems)
            {
                var taskItem = new AiTaskItem
                {
                    ProductName = item.name,
                    ProductNumber = item.key
                };
                // Items are matched to results by code, and the first match wins. The URL prefers
                // the status image and falls back to the first icon. An item with no match is
                // written without a URL.
                var match = results.FirstOrDefault(x => x.PluStatusInfo?.Plu?.Code == item.key);
                if (match != null)
                {
                    taskItem.Url = match.PluStatusInfo.ImageUrl ?? match.IconList?.FirstOrDefault();
                }
                task.ProductList.Add(taskItem);
            }
            var dir = Path.GetDirectoryName(MatchTaskPath);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllText(MatchTaskPath, JsonConvert.SerializeObject(task), Encoding.Default);
            // Passing true marks this as a new adaptation. The success count is then read back
            // from the same task file after the download.
            AIImagesAdaptorByTask(MatchTaskPath, true);

            var successCount = AiDownLoadHelper.GetSuccessCount(MatchTaskPath);
            return new AIPicAdaptorDto
            {
                SuccessCount = successCount,
                FailCount = aiItems.Count - successCount
            };
        }

        public void AIImagesAdaptorByTask(string path, bool reAdaptor = false)
        {
            AiDownLoadHelper.DownLoadImages(path, MatchPath, reAdaptor, AdaptorAfter);
        }

        /// <summary>
        /// 预学习（同步商品）
        /// </summary>
        /// <param name="aiItems"></param>
        public void PreLearning(List<AiItem> aiItems)
        {
            // Every item is sent as on sale. The other fields are fixed values.
            var payload = new EvdaRenPluSyncDto
            {
                PluList = aiItems.Select(x => new EvdaRenPluList
                {
                    Plu = new EvdaRenPlu { Code = x.key, Name = x.name },
                    IsSale = true
                }).ToList(),
                IsDemo = false,
                Mode = 0
            };
            Post<object>("pluSync", payload);
        }

        public void Close()
        {
        }

        public string DownLoad(string path, string targetPath, bool isPicture = false)
        {
            // With no target given, the files are extracted into the export folder. The method
            // returns the first extracted file, or null if there is none.
            if (string.IsNullOrEmpty(targetPath))
            {
                targetPath = ExportPath;
            }
            var files = KmZip.UnZip(path, targetPath);
            return files.FirstOrDefault();
        }

        public void ChangeMode(AiModelDto mode)
        {
            throw new Exception("该算法暂未提供该功能！");
        }

        public AiModelListDto GetModeList()
        {
            throw new Exception("该算法暂未提供该功能！");
        }

        /// <summary>
        /// 发起POST请求，返回 data 部分
        /// </summary>
        /// <typeparam name="T">返回数据类型</typeparam>
        /// <param name="url">接口名</param>
        /// <param name="payload">请求参数</param>
        /// <returns></returns>
        private T Post<T>(string url, object payload = null)
        {
            var timeOut = 5000;
            // The lookup uses the name the caller passed, before the prefix is added, which is why
            // the dictionary keys are bare names.
            if (_timeoutDict.ContainsKey(url)) timeOut = _timeoutDict[url];
            var data = default(T);
            try
            {
                // The request runs on a task and the caller blocks on Wait, so Post is synchronous
                // for every caller.
                var task = Task.Factory.StartNew(() =>
                {
                    // A url that already carries the prefix is not prefixed again. Because the
                    // lambda reassigns the captured variable, the catch block below logs the
                    // prefixed form.
                    if (!url.StartsWith(UrlPrefix))
                    {
                        url = UrlPrefix + url;
                    }
                    // A null payload is sent as an empty JSON object.
                    var json = payload == null ? "{}" : JsonConvert.SerializeObject(payload);
                    var bytes = Encoding.UTF8.GetBytes(json);
                    var request = (HttpWebRequest)WebRequest.Create(url);
                    request.Method = "POST";
                    request.ContentType = "application/json";
                    request.Timeout = timeOut;
                    request.ContentLength = bytes.Length;
                    Log.WriteLog("由由请求地址:" + url, "请求参数:" + json);
                    using (var stream = request.GetRequestStream())
                    {
                        stream.Write(bytes, 0, bytes.Length);
                    }
                    var response = string.Empty;
                    using (var webResponse = (HttpWebResponse)request.GetResponse())
                    {
                        using (var responseStream = webResponse.GetResponseStream())
                        {
                            if (responseStream != null)
                            {
                                using (var reader = new StreamReader(responseStream, Encoding.UTF8))
                                {
                                    response = reader.ReadToEnd();
                                }
                            }
                        }
                    }
                    Log.WriteLog("由由响应参数", response);
                    // The response is read as an envelope. Valid is called on it before its Data
                    // is returned as the result.
                    var dto = JsonConvert.DeserializeObject<EvdaRenRequestDto<T>>(response);
                    if (dto == null)
                        throw new Exception("由由返回为空");
                    dto.Valid();
                    return dto.Data;
                }).ContinueWith(t =>
                {
                    // The continuation throws the inner exception of a faulted task, which faults
                    // the continuation itself. Wait then throws an AggregateException that wraps
                    // it, and the catch below unwraps it again. On success, Result is copied into
                    // data.
                    if (t.IsFaulted && t.Exception != null)
                    {
                        if (t.Exception.InnerException != null)
                            throw t.Exception.InnerException;
                        throw t.Exception;
                    }
                    if (t.IsCompleted) data = t.Result;
                });
                task.Wait();
                return data;
            }
            catch (Exception ex)
            {
                // Only one level of wrapping is removed. The exception is logged with the url and
                // rethrown to the caller.
                var realException = ex.InnerException ?? ex;
                Log.WriteLog("由由响应异常:" + url, $"响应异常信息:{realException}");
                throw realException;
            }
        }
    }
}
