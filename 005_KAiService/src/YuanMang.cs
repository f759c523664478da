/*
 * Drives a local AI recognition server over HTTP on localhost. It installs the server from a
 * package path supplied by IDataService, starts its process and initializes it, then forwards
 * camera, scale-area, detection, feedback, activation, learning-data and image-matching requests
 * to it. Every server call goes through Post or Get, which prefix the relative path with
 * UrlPrefix, pick a per-path timeout, block the caller until the response arrives, and unwrap its
 * Code/Msg/Data envelope into a result or an exception. Init must run first: DownloadServer sets
 * _serverVersion, which StartServer and ClearServerFile depend on, and InitSuccess sets _isInit so
 * that /init is posted only once per instance. AutoDetect stores the server session id that
 * SetFeedBack later sends back.
 */
namespace K.AiService
{
    using K.AiService.dtos;
    using K.AiService.exceptions;
    using K.AiService.helpers;
    using K.Core.Common;
    using K.Core.Extensions;
    using K.Model.Responses;
    using K.Service;
    using K.Service.Dtos.Ai;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Threading.Tasks;
    using System.Web;

    /// <summary>
    /// Implements ISession. One instance holds the state of one connection to the local server,
    /// while the static Lock is shared by all instances.
    /// </summary>
    internal class YuanMang : ISession
    {
        #region 公共参数
        /// <summary>
        /// 设备id
        /// </summary>
        private const string DeviceType = "1";

        /// <summary>
        /// 设备名称
        /// </summary>
        private const string DeviceName = "元芒";

        /// <summary>
        /// url前缀
        /// </summary>
        private const string UrlPrefix = "http://localhost:3000/api/ace-kg";

        /// <summary>
        /// 秤盘端口号
        /// </summary>
        private const int CameraIndex = 0;

        /// <summary>
        /// 租户名称 自定义
        /// </summary>
        private const string Tenant = "seltebex";

        /// <summary>
        /// Relative path of the server executable inside a version folder. StartServer,
        /// DownloadServer and GetMaxServerVersionInPath combine it as
        /// BaseDirectory\yuanmang\&lt;version&gt;\ExeName.
        /// </summary>
        private const string ExeName = @"wmpos-vue\wmdigit-aceKG-server.exe";


        /// <summary>
        /// Process name without extension, which StartServer checks so it does not launch a second
        /// copy.
        /// </summary>
        const string ProcessName = "wmdigit-aceKG-server";
        #endregion

        /// <summary>
        /// POS code sent to /initPos, derived from the device id in the constructor.
        /// </summary>
        private readonly string _posCode;

        /// <summary>
        /// Used only by DownloadServer, to ask where the server package lives.
        /// </summary>
        private readonly IDataService _dataService;

        /// <summary>
        /// Session id from the last AutoDetect that returned a product code, sent with the next
        /// SetFeedBack; it is null until such a detection.
        /// </summary>
        private string _sessionId;

        /// <summary>
        /// Version folder name chosen by DownloadServer. While it is empty, StartServer launches
        /// nothing and ClearServerFile deletes nothing.
        /// </summary>
        private string _serverVersion;

        /// <summary>
        /// Set once /setCameraId or /reopenCamera succeeds so that later calls skip the request;
        /// AutoDetect clears it after a camera error.
        /// </summary>
        private bool _isSetCameraId;

        /// <summary>
        /// Set by InitSuccess. Once it is true, Init and InitAi skip /init but still run their
        /// install and process checks.
        /// </summary>
        private bool _isInit;

        private const string AiName = "yuanmang";

        /// <summary>
        /// Static, so Init calls on every instance of this class run one at a time.
        /// </summary>
        private static readonly object Lock = new object();

        /// <summary>
        /// Progress text raised during install, start-up and activation; it is invoked only when a
        /// handler is attached.
        /// </summary>
        public event Action<string> OnMessage;

        /// <summary>
        /// Callback handed to the image download helper. AIImagesAdaptor sets it, and
        /// LoadAiMatchImages clears it before replaying a saved task.
        /// </summary>
        private Action AdaptorAfter;

        /// <summary>
        /// Timeouts in milliseconds, keyed by the bare endpoint path. Post and Get look the path up
        /// before adding UrlPrefix, and any path not listed gets 5000 ms.
        /// </summary>
        private readonly Dictionary<string, int> _timeoutDict = new Dictionary<string, int>();

        public YuanMang(YuanMangParam param)
        {
            this._posCode = param.DeviceId;
            // A 32-character id is shortened to the 16 characters starting at index 8, so an id of
            // 32 hex digits keeps digits 9 to 24. Ids of any other length are used as they are.
            if (this._posCode.Length == 32)
            {
                this._posCode = this._posCode.Substring(8, 16);
            }
            this._dataService = param.DataService;

            // Keys must match the exact path strings passed to Post and Get. /init gets the
            // longest wait at 240000 ms, while detection and feedback get only 3000 ms.
            this._timeoutDict.Add("/init", 240000);
            this._timeoutDict.Add("/initPos", 60000);
            this._timeoutDict.Add("/probation", 60000);
            this._timeoutDict.Add("/setCameraId", 30000);
            this._timeoutDict.Add("/exportData", 100000);
            this._timeoutDict.Add("/importData", 100000);
            this._timeoutDict.Add("/autoDetect", 3000);
            this._timeoutDict.Add("/setFeedBack", 3000);
            this._timeoutDict.Add("/batchMatchImages", 100000);
        }

        /// <summary>
        /// Folder that exported learning data is copied into; it is also the default unzip target
        /// of DownLoad.
        /// </summary>
        private string ExportPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AI_exportdata", "YM");

        /// <summary>
        /// Local copy of the last match task file returned by /batchMatchImages, which
        /// LoadAiMatchImages replays at start-up.
        /// </summary>
        private string MatchTaskPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AIMatchTask", "AiImageTask.json");

        private string Extension = "";

        /// <summary>
        /// Folder the image download helper writes matched product pictures into.
        /// </summary>
        private string MatchPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "kpos_aipic");
        /// <summary>
        /// Describes this algorithm to the caller: activation is required, a trial is offered, and
        /// data export, import, management, image matching and pre-learning are reported as
        /// supported.
        /// </summary>
        public AiType GetAiType()
        {
            return new AiType()
            {
                Name = YuanMang.DeviceName,
                Type = YuanMang.DeviceType,
                BindMessage = "请输入元芒激活码",
                IsMustBind = true,
                ScaleType = "",
                SupportTrial = true,
                TrialMessage = new List<string> { "[元芒]算法支持免激活试用30天!", "一台设备仅支持试用1次!", "到期后,如需继续使用,请联系服务商购买激活码!" },
                IsShare = false,
                SupportCondiction = false,
                SupportDownload = true,
                SupportUpload = true,
                SupportClear = true,
                SupportDelete = true,
                SupportExport = true,
                SupportImport = true,
                SupportManage = true,
                SupportAiPic = true,
                ExportPath = ExportPath,
                MatchPath = this.MatchPath,
                Extension = this.Extension,
                SupportPreLearning = true
            };
        }

        public void Init()
        {
            // Held for the whole install, start and /init sequence, so two Init calls cannot
            // unzip, launch or initialize at the same time.
            lock (Lock)
            {
                try
                {
                    // Must run before StartServer because it sets _serverVersion, which decides
                    // which executable is launched.
                    this.DownloadServer();
                    this.StartServer();

                    // Checked after the install and start steps, so a repeated Init still
                    // relaunches a server process that has exited.
                    if (this._isInit)
                    {
                        return;
                    }

                    this.OnMessage?.Invoke("初始化AI服务...");

                    // A failure here skips ClearServerFile and InitSuccess and leaves _isInit
                    // false, so the next Init posts /init again.
                    this.Post<object>("/init", null);

                    // Runs only after /init has succeeded, so old versions are removed only once
                    // the current version has answered.
                    this.ClearServerFile();

                    this.InitSuccess();
                }
                catch (Exception ex)
                {
                    // The error is logged, then rethrown unchanged to the caller.
                    Log.WriteLog("初始化异常", ex.Message);
                    throw;
                }
            }
        }

        /// <summary>
        /// Replays the saved match task so product pictures are downloaded again at start-up.
        /// Errors are only logged, so this step does not make initialization fail.
        /// </summary>
        private void LoadAiMatchImages()
        {
            try
            {
                // Runs only when the global picture display setting is "1".
                if (GlobalClass.IsShowPic == "1")
                {
                    if (!File.Exists(MatchTaskPath))
                    {
                        Log.WriteLog("缺少任务文件，需要先点击Ai图片匹配。");
                    }
                    else
                    {
                        // Cleared so that no callback left by an earlier AIImagesAdaptor fires for
                        // this replay; reAdaptor false is passed to the helper.
                        AdaptorAfter = null;
                        this.AIImagesAdaptorByTask(MatchTaskPath,false);
                    }
                }
            }
            catch(Exception ex)
            {
                Log.WriteLog("加载图片异常", ex.Message);
            }
        }

        /// <summary>
        /// 算法管理中的马上学习使用
        /// </summary>
        public void InitAi()
        {
            // Same start and /init steps as Init, but without DownloadServer, the lock or
            // ClearServerFile, so it relies on a _serverVersion set by an earlier Init.
            this.StartServer();

            if (this._isInit)
            {
                return;
            }

            this.Post<object>("/init", null);

            this.InitSuccess();
        }
        /// <summary>
        /// 原来的日志.真正的初始化成功
        /// </summary>
        private void InitSuccess()
        {
            // Guard so that the image replay in LoadAiMatchImages runs once per instance.
            if (this._isInit)
            {
                return;
            }

            this._isInit = true;

            this.LoadAiMatchImages();
        }

        /// <summary>
        /// 初始化摄像头
        /// </summary>
        /// <param name="cameraIndex"></param>
        public void SetCamera(int cameraIndex)
        {
            // Skipped once a camera has been set. A failed request throws before the flag is set,
            // so the next call tries again.
            if (this._isSetCameraId)
            {
                return;
            }

            var payload = new { cameraIndex = CameraIndex };

            this.Post<object>("/setCameraId", payload);

            this._isSetCameraId = true;
        }

        /// <summary>
        /// 初始化摄像头
        /// </summary>
        /// <param name="cameraIndex"></param>
        public void ReCamera(int cameraIndex)
        {
            // Runs on a background task and returns at once. If /reopenCamera fails, its exception
            // stays in that task and the flag stays false, so a later camera error triggers
            // another attempt.
            Task.Factory.StartNew(() =>
            {
                if (this._isSetCameraId)
                {
                    return;
                }

                var payload = new { cameraIndex = CameraIndex };

                this.Post<object>("/reopenCamera", payload);

                this._isSetCameraId = true;
            });
        }

        /// <summary>
        /// 初始化POS机
        /// </summary>
        /// <param name="dto"></param>
        public void InitPos(InitPOSDto dto)
        {
            // Binds this POS to the activation code under the fixed tenant, using the shortened
            // _posCode.
            var payload = new
            {
                tenant = Tenant,
                posCode = this._posCode,
                snCode = dto.SnNo,
            };

            this.Post<object>("/initPos", payload);
        }

        /// <summary>
        /// 获取秤盘背景图
        /// </summary>
        /// <returns></returns>
        public ScaleBitmapDto GetScaleBitmap()
        {
            // The server answers with a local file path. That file is read here and returned as
            // Base64, so it must be readable by this process.
            var result = this.Get<YuanMangScaleBitMapDto>("/getScaleBitmap", null);

            //转为BASE64
            return new ScaleBitmapDto
            {
                Code = "0",
                ImageBase64 = Convert.ToBase64String(File.ReadAllBytes(result.RawPath))
            };
        }

        /// <summary>
        /// 获取秤盘位置
        /// </summary>
        /// <returns></returns>
        public ScaleSettingDto GetScaleSetting()
        {
            var result = this.Get<YuanMangScaleSetting>("/getScaleSetting", null);

            return new ScaleSettingDto
            {
                X = result.X,
                Height = result.Height,
                Width = result.Width,
                Y = result.Y
            };
        }

        /// <summary>
        /// 保存秤盘位置
        /// </summary>
        /// <param name="dto"></param>
        public void SaveScaleSetting(ScaleSettingDto dto)
        {
            // A zero start coordinate is moved to 1 before validation, so a zero origin is stored
            // as 1 rather than rejected.
            if (dto.X == 0)
            {
                dto.X = 1;
            }

            if (dto.Y == 0)
            {
                dto.Y = 1;
            }

            if (dto.X == 0 || dto.Y == 0)
            {
                throw new Exception("起始坐标必须大于0");
            }

            if (dto.Width == 0 || dto.Height == 0)
            {
                throw new Exception("宽度或者高度必须大于0");
            }

            // The area must fit within 640 by 480 after that shift. For example, X=0 with
            // Width=640 becomes X=1 and fails, because 1+640 is 641.
            if (dto.X + dto.Width > 640)
            {
                throw new Exception($"起始坐标加宽度不能大于640,当前x:{dto.X},width:{dto.Width}");
            }

            if (dto.Y + dto.Height > 480)
            {
                throw new Exception($"起始坐标加高度不能大于480,当前y:{dto.Y},width:{dto.Height}");
            }

            // The body reuses the same type that GetScaleSetting deserializes, so saved and read
            // settings share one field layout.
            this.Post<object>("/saveScaleSetting", new YuanMangScaleSetting
            {
                X = dto.X,
                Height = dto.Height,
                Width = dto.Width,
                Y = dto.Y
            });
        }

        /// <summary>
        /// 自动识别
        /// </summary>
        /// <returns></returns>
        public AutoDetectDataDto AutoDetect()
        {
            try
            {
                // Uses the 3000 ms timeout. A null ProductCode means nothing was recognized and
                // yields an empty result whose Code is not set.
                var result = this.Post<YuanMangDetectDto>("/autoDetect", null);
                if (result.ProductCode == null)
                {
                    return new AutoDetectDataDto();
                }

                // Kept so that the next SetFeedBack refers to this detection.
                this._sessionId = result.SessionId;

                // ProductCode is a comma-separated list. Empty entries are dropped and each code
                // gets Score 1, so "A1,,B2" gives two items, A1 and B2.
                return new AutoDetectDataDto
                {
                    Code = "0",
                    Items = result.ProductCode.Split(',').Where(x => !string.IsNullOrEmpty(x)).Select(x => new AutoDetectItem
                    {
                        Id = x,
                        Score = 1
                    }).ToList()
                };
            }
            catch (CameraNotInvalidException ex)
            {
                // Post unwraps the task exceptions, so camera error codes -2002 and -2003 arrive
                // here as CameraNotInvalidException. The flag is cleared so that ReCamera actually
                // sends /reopenCamera.
                this._isSetCameraId = false;

                Log.WriteLog("摄像头识别异常", ex.Message);

                this.ReCamera(0);
                  
                return new AutoDetectDataDto()
                {
                    Code = "2",
                    Message = ex.Message
                };
            }
            catch (Exception ex)
            {
                // Other failures, such as timeouts, are returned as Code "2" with their message
                // instead of being thrown.
                Log.WriteLog("AI识别异常", ex.Message);

                return new AutoDetectDataDto
                {
                    Code = "2",
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// 反馈结果
        /// </summary>
        /// <param name="dto">反馈结果参数</param>
        public SetFeedBackDto ParseSetFeedBackDto(SetFeedBackDto dto)
        {
            // AICode may have the form "code_name": "123_Apple" gives Code "123" and ProductName
            // "Apple". With more underscores only the first two parts are used; without one, both
            // fields get the whole string. A null or empty AICode leaves dto unchanged.
            string strCode = dto.AICode;
            if (!string.IsNullOrEmpty(strCode))
            {
                if (strCode.Contains("_"))
                {
                    dto.Code = strCode.Split('_')[0];
                    dto.ProductName = strCode.Split('_')[1];
                }
                else
                {
                    dto.Code = strCode;
                    dto.ProductName = strCode;
                }
            }

            return dto;
        }

        public void SetFeedBack(SetFeedBackDto dto)
        {
            // Sends the session id of the last AutoDetect, which is null if none has run yet.
            var payload = new
            {
                sessionId = this._sessionId,
                code = dto.Code,
                productName = dto.ProductName,
                withDrop = false
            };

            this.Post<object>("/setFeedBack", payload);
        }

        /// <summary>
        /// 解除绑定
        /// </summary>
        /// <param name="dto"></param>
        public void UnBindPos(UnBindPosDto dto)
        {
            // Unbinds by tenant and activation code only; the POS code is not sent.
            var payload = new
            {
                tenant = Tenant,
                snCode = dto.SnNo
            };

            this.Post<object>("/unBindPos", payload);
        }

        /// <summary>
        /// 获取AI设备信息
        /// </summary>
        /// <returns></returns>
        public DeviceInfoDto GetDeviceInfo()
        {
            this.OnMessage?.Invoke("获取AI设备信息...");

            // The server's SnNo fills SnCode, BranchNo and the displayed activation key.
            var result = this.Get<YuanMangPosInfo>("/getPosInfo", null);
            var dto = new DeviceInfoDto
            {
                PosCode = result.PosCode,
                SnCode = result.SnNo,
                Tenant = result.Tenant,
                BranchNo = result.SnNo,
                ShowInfos = new List<AiShowInfo>
                {
                    new AiShowInfo
                    {
                        Key = "设备编号",
                        Value = result.PosCode
                    },
                    new AiShowInfo
                    {
                        Key = "激活密钥",
                        Value = result.SnNo
                    }
                }
            };

            try
            {
                // The activation code read from the server is checked again through
                // /snCodeVerification. Any failure, including a trial-expiry code, is rethrown
                // with a fixed prefix followed by the original message.
                this.SnCodeVerification(dto.SnCode);
            }
            catch (Exception e)
            {
                throw new Exception("元芒激活码验证失败，请检查激活码是否正确！错误信息: " + e.Message);
            }

            return dto;
        }

        /// <summary>
        /// 关闭相机
        /// </summary>
        public void Close()
        {
            // Any nonzero Code becomes a plain Exception thrown from Get.
            this.Get<object>("/close", null);
        }

        /// <summary>
        /// 激活试用
        /// </summary>
        public void Trial()
        {
            this.OnMessage?.Invoke("AI试用激活中...");

            // Starts the trial with the 60000 ms timeout. Expiry codes -2001 and -4009 surface as
            // TrialPeriodExpiredException.
            this.Post<object>("/probation", null);
        }

        /// <summary>
        /// 发起POST请求
        /// </summary>
        /// <typeparam name="T">泛型</typeparam>
        /// <param name="url">请求地址</param>
        /// <param name="payload">请求参数</param>
        /// <returns></returns>
        private T Post<T>(string url, object payload)
        {
            // The timeout is looked up by the path as passed in, before UrlPrefix is added. For
            // example, "/init" gets 240000 ms and "/unBindPos" falls back to 5000 ms.
            int timeOut = 5000;
            if (_timeoutDict.ContainsKey(url))
                timeOut = _timeoutDict[url];
           
            T data = default(T);
            try
            {
                // The request runs on a task, but the method blocks on continuation.Wait. Callers
                // therefore stay synchronous and the calling thread waits for the full HTTP round
                // trip.
                var task = Task.Factory.StartNew(() =>
                {
                    // Accepts either a relative path or a full URL that already starts with
                    // UrlPrefix.
                    if (!url.StartsWith(UrlPrefix))
                    {
                        url = UrlPrefix + url;
                    }

                    // A null payload is sent as the empty JSON object {}, so the server always
                    // receives a body.
                    if (payload == null)
                    {
                        payload = new { };
                    }

                    var json = JsonConvert.SerializeObject(payload);
                    var request = (HttpWebRequest)WebRequest.Create(url);
                    request.Method = "POST";
                    request.ContentType = "application/json";
                    request.Timeout = timeOut;
                    // ContentLength is the UTF-8 byte count rather than the character count, so
                    // multibyte text in product names is measured correctly.
                    request.ContentLength = Encoding.UTF8.GetByteCount(json);

                    Log.WriteLog("元芒请求地址:" + url, "请求参数:" + json);

                    using (var stream = request.GetRequestStream())
                    {
                        stream.Write(Encoding.UTF8.GetBytes(json), 0, Encoding.UTF8.GetByteCount(json));
                        stream.Close();
                    }

                    var respStr = string.Empty;

                    // GetResponse throws WebException on HTTP error statuses and on timeout. For
                    // any other status that is not OK, the body is left empty.
                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            using (var respStream = response.GetResponseStream())
                            {
                                if (respStream != null)
                                {
                                    using (var sReader = new StreamReader(respStream, Encoding.UTF8))
                                    {
                                        respStr = sReader.ReadToEnd();
                                    }
                                }
                            }
                        }
                    }

                    Log.WriteLog("元芒响应参数", respStr);

                    // The body is an envelope of Code, Msg and Data, and Data is deserialized
                    // directly into T.
                    var responseResult = JsonConvert.DeserializeObject<YuanMangRequestDto<T>>(respStr);

                    // Specific codes are mapped to typed exceptions so callers can react to them:
                    // camera failures become CameraNotInvalidException, trial expiry becomes
                    // TrialPeriodExpiredException, and any other code becomes an Exception
                    // carrying the server's Msg.
                    if (responseResult.Code != 0)
                    {
                        if (responseResult.Code == -2002 || responseResult.Code == -2003)
                        {
                            throw new CameraNotInvalidException("元芒摄像头打开失败，请检查摄像头连接是否正常，或者系统⾃带相机是否能打开，或者摄像头其他应用占用");
                        }

                        if (responseResult.Code == -2001 || responseResult.Code == -4009)
                        {
                            throw new TrialPeriodExpiredException("元芒算法试用到期！\r\n如需继续使用，请联系软件服务商购买激活码！");
                        }

                        throw new Exception(responseResult.Msg);
                    }

                    return responseResult.Data;
                });
                // Rethrows the task's inner exception from the continuation, so the original
                // exception object, rather than an AggregateException, becomes the inner exception
                // of what Wait throws.
                var continuation = task.ContinueWith(t =>
                {
                    if (t.IsFaulted && t.Exception != null)
                    {
                        if (t.Exception.InnerException != null)
                        {
                            throw t.Exception.InnerException;
                        }

                        throw t.Exception;
                    }

                    // Only a successful task reaches here, and its Data is copied into the
                    // captured local.
                    if (t.IsCompleted)
                        data=t.Result;
                });
                // Wait throws an AggregateException when the continuation faulted; the catch below
                // unwraps it.
                continuation.Wait();
                return data;
            }
            catch(Exception ex)
            {

                // Throws the inner exception so that callers catch the typed exception raised
                // inside the task. An exception with no inner exception is rethrown as is.
                if (ex.InnerException != null)
                {
                    throw ex.InnerException;
                }

                throw;
            }      
        }

        /// <summary>
        /// 打开设置界面
        /// </summary>
        public void OpenScaleSetting()
        {
            // Always throws, because this session offers no built-in scale setup screen.
            throw new Exception("元芒不支持原生秤盘设置");
        }

        /// <summary>
        /// 发起GET请求
        /// </summary>
        /// <typeparam name="T">泛型</typeparam>
        /// <param name="url">接口地址</param>
        /// <param name="param">请求参数</param>
        /// <returns></returns>
        private T Get<T>(string url, Dictionary<string, string> param)
        {
            // Same timeout lookup, task wrapping and exception unwrapping as Post, but without the
            // camera and trial code mapping: every nonzero Code becomes a plain Exception.
            int timeOut = 5000;
            if (_timeoutDict.ContainsKey(url))
                timeOut = _timeoutDict[url];

            T data = default(T);
            try
            {
                var task = Task.Factory.StartNew(() =>
                {
                    if (!url.StartsWith(UrlPrefix))
                    {
                        url = UrlPrefix + url;
                    }

                    if (param == null)
                    {
                        param = new Dictionary<string, string>();
                    }

                    // Entries in param are merged into any query already in the URL, overriding
                    // keys of the same name. Every call in this class passes null, so no query is
                    // added.
                    var builder = new UriBuilder(url);
                    var nameValueCollection = HttpUtility.ParseQueryString(builder.Query);
                    foreach (var tuple in param)
                    {
                        nameValueCollection[tuple.Key] = tuple.Value;
                    }

                    builder.Query = nameValueCollection.ToString();
                    var request = (HttpWebRequest)WebRequest.Create(builder.ToString());
                    request.Method = "GET";
                    request.ContentType = "application/json";
                    request.Timeout = timeOut;
                
                    // Only the path is logged, not the final URL with its query.
                    Log.WriteLog("元芒请求地址:" + url, "");

                    var respStr = string.Empty;

                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            using (var respStream = response.GetResponseStream())
                            {
                                if (respStream != null)
                                {
                                    using (var sReader = new StreamReader(respStream, Encoding.UTF8))
                                    {
                                        respStr = sReader.ReadToEnd();
                                    }
                                }
                            }
                        }
                    }

                    Log.WriteLog("元芒响应参数", respStr);

                    var responseResult = JsonConvert.DeserializeObject<YuanMangRequestDto<T>>(respStr);

                    if (responseResult.Code != 0)
                    {
                        throw new Exception(responseResult.Msg);
                    }

                    return responseResult.Data;
                });
                var continuation = task.ContinueWith(t =>
                {
                    if (t.IsFaulted && t.Exception != null)
                    {
                        if (t.Exception.InnerException != null)
                        {
                            throw t.Exception.InnerException;
                        }

                        throw t.Exception;
                    }
                    if (t.IsCompleted)
                        data = t.Result;
                });
                continuation.Wait();
                return data;
            }
            catch (Exception ex)
            {

                if (ex.InnerException != null)
                {
                    throw ex.InnerException;
                }

                throw;
            }
        }

        /// <summary>
        /// Installs the server package: it finds the package path through IDataService, decides
        /// _serverVersion, copies the zip next to the application and unzips it into a version
        /// folder.
        /// </summary>
        private void DownloadServer()
        {
            this.OnMessage?.Invoke("正在检测AI服务中...");
            // Requires a logged-in user, because the request carries GlobalClass.User.Token.
            var pathResponse = this._dataService.ExternalPath(new Model.Requests.ExternalPathRequest
            {
                Category = "ai",
                Type = AiName,
                Token = GlobalClass.User.Token
            });

            if (pathResponse.Code != 0)
            {
                throw new Exception("获取Ai服务路径出错");
            }

            // With no package path, it falls back to the highest installed version folder that
            // already contains the executable. If no such folder exists, the caller is told to
            // retry later.
            if (string.IsNullOrEmpty(pathResponse.Data?.FilePath))
            {
                string maxVersion = GetMaxServerVersionInPath();
                if (maxVersion.IsNullOrEmpty()) throw new Exception("正在下载Ai服务,请稍候重试");
                this._serverVersion = maxVersion;
            }
            else
            {
                var path = pathResponse.Data.FilePath;
                var filename = Path.GetFileName(path);
                var zipFileName = Path.GetFileNameWithoutExtension(path);

                // The version is the last underscore-separated part of the file name without
                // extension, so a path ending in server_1.2.3.zip gives 1.2.3.
                var version = zipFileName.Split('_').LastOrDefault();
                this._serverVersion = version;

                // When the service reports a file version, reinstalling is skipped unless that
                // version is bigger than the one read from the executable installed for this
                // folder.
                if (!string.IsNullOrEmpty(pathResponse.Data?.FileVersion))
                {
                    var currentServerPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName, this._serverVersion, ExeName);
                    var currentVersion = AIHelper.GetAIVersion(currentServerPath);

                    var flag = AIHelper.IsVersionBiggerThan(pathResponse.Data.FileVersion, currentVersion);
                    if (flag == false)
                    {
                        Log.WriteLog("服务器版本不高于当前版本，不需要重新安装");
                        return;
                    }
                }

                Log.WriteLog("服务文件解析完毕", "路径:" + path + ",版本:" + version);

                if (version == null)
                {
                    version = "1.0.0";
                }

                var clientTargetDirPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName, filename);
                if (!Directory.Exists(Path.GetDirectoryName(clientTargetDirPath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(clientTargetDirPath) ?? string.Empty);
                }

                // The package path must be reachable as a file from this machine. If it is not,
                // nothing is installed and StartServer may find no executable.
                if (!File.Exists(path))
                {
                    return;
                }

                // A zip that was already copied is not copied again, so a changed package with the
                // same file name is not picked up.
                if (!File.Exists(clientTargetDirPath))
                {
                    this.OnMessage?.Invoke("正在安装AI服务...");

                    File.Copy(path, clientTargetDirPath);
                }

                Log.WriteLog("拷贝文件完成", "目标文件:" + clientTargetDirPath);

                // Only zip packages are unpacked; any other file is just copied.
                if (Path.GetExtension(clientTargetDirPath) != ".zip")
                {
                    return;
                }

                var destDirName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName, version);
                if (!Directory.Exists(destDirName))
                {
                    Directory.CreateDirectory(destDirName);
                }

                //判断exe是否存在
                if (File.Exists(Path.Combine(destDirName, "wmpos-vue", "wmdigit-aceKG-server.exe")))
                {
                    return;
                }

                Log.WriteLog("开始解压文件", "解压地址:" + destDirName);

                // Every running server process is killed before unpacking, so that files in use
                // can be overwritten.
                var ps = Process.GetProcessesByName("wmdigit-aceKG-server");
                foreach (var item in ps)
                {
                    item.Kill();
                }

                Log.WriteLog("结束进程结束","");

                KmZip.UnZip(clientTargetDirPath, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName, version));

                Log.WriteLog("解压结束");

                this.OnMessage?.Invoke("AI服务安装完成...");
            }
        }

        private void StartServer()
        {
            this.OnMessage?.Invoke("启动AI服务...");
            // Nothing is launched without a version or an existing executable. A process already
            // running under ProcessName is reused rather than started again.
            if (string.IsNullOrEmpty(this._serverVersion))
            {
                return;
            }

            var serverPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName, this._serverVersion, ExeName);
            if (string.IsNullOrEmpty(this._serverVersion))
            {
                serverPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName, this._serverVersion, ExeName);
            }

            if (!File.Exists(serverPath))
            {
                return;
            }

            if (Process.GetProcessesByName(ProcessName).Length == 0)
                Process.Start(serverPath);
        }

        /// <summary>
        /// Removes every zip and version folder under BaseDirectory\yuanmang except those of the
        /// current version. A zip is kept only if its name contains "_" + version + "."; with
        /// version 1.2.3, server_1.2.3.zip stays and server_1.2.0.zip is deleted.
        /// </summary>
        private void ClearServerFile()
        {
            this.OnMessage?.Invoke("清理旧版AI服务文件...");
            if (string.IsNullOrEmpty(this._serverVersion))
                return;

            var rootDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName);
            if (string.IsNullOrEmpty(rootDir))
                return;

            if (!Directory.Exists(rootDir))
                return;

            var files = Directory.GetFiles(rootDir);
            foreach (var file in files)
            {
                if (!file.EndsWith(".zip"))
                {
                    continue;
                }

                if (!file.Contains("_" + this._serverVersion + "."))
                    File.Delete(file);
            }

            var dirs = Directory.GetDirectories(rootDir);
            foreach (var dir in dirs)
            {
                // Folders are compared by exact name, so any other folder under this root, not
                // only older versions, is deleted with its contents.
                if (Path.GetFileName(dir) != this._serverVersion)
                    Directory.Delete(dir, true);
            }
        }


        /// <summary>
        /// 删除或清空AI参考图
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public LearningOperateDto DeleteOrClearData(DeleteDto dto)
        {
            // An empty AICode clears all trained data; otherwise only that code is marked as not
            // to be recommended.
            if (string.IsNullOrEmpty(dto.AICode))
            {
                return ClearTrainedData();
            }
            else
            {
                return SetNoRecommend(dto.AICode);
            }

        }

        private LearningOperateDto SetNoRecommend(string code)
        {

            var data = new
            {
                productNumbers = code
            };
            this.Post<YuanMangScaleSetting>("/setNoRecommend", data);

            return new LearningOperateDto()
            {
                Status = true
            };
        }

        private LearningOperateDto ClearTrainedData()
        {
            this.Get<YuanMangScaleSetting>("/clearTrainedData", null);

            return new LearningOperateDto()
            {
                Status = true
            };
        }

        /// <summary>
        /// 导出学习数据
        /// </summary>
        /// <returns></returns>
        public LearningOperateDto ExportLearningData()
        {
            try
            {
                if (!Directory.Exists(ExportPath))
                {
                    Directory.CreateDirectory(ExportPath);
                }

                // Data holds the server-side path of the exported file. That file is copied into
                // ExportPath, overwriting any file of the same name.
                var result = this.Get<Object>("/exportData", null);
                var sourcePath = result.ToString();


                Log.WriteLog("下载成功，开始复制到本地...");

                var targetPath = Path.Combine(ExportPath, Path.GetFileName(sourcePath));
                File.Copy(sourcePath, targetPath, true);

                Log.WriteLog("复制成功：" + targetPath);

                return new LearningOperateDto()
                {
                    Status = true,
                    FilePath = targetPath
                };
            }
            catch (Exception)
            {
                // Every failure, including the server's own message, is replaced by one fixed
                // message.
                throw new Exception("导出文件失败！");
            }
        }

        /// <summary>
        /// 导入学习数据
        /// </summary>
        /// <returns></returns>
        public LearningOperateDto ImportLearningData(string file)
        {

            // The file is handed to the server by path, not by content.
            var payload = new
            {
                filePath = file
            };

            this.Post<Object>("/importData", payload);

            return new LearningOperateDto()
            {
                Status = true
            };
        }

        public void AIManage()
        {
            // Calls /openSettings and blocks until the server answers.
            var result = this.Get<Object>("/openSettings", null);
        }

        /// <summary>
        /// AI 图片适配
        /// </summary>
        /// <param name="aiItems"></param>
        public AIPicAdaptorDto AIImagesAdaptor(List<Model.Responses.AiItem> aiItems,Action callback)
        {
            // Stored so that DownLoadImages can call it after this match; later calls reuse it
            // until LoadAiMatchImages clears it.
            this.AdaptorAfter = callback;

            string ProductOutDir = Path.GetDirectoryName(MatchTaskPath);
            if (!Directory.Exists(ProductOutDir))
            {
                Directory.CreateDirectory(ProductOutDir);
            }

            var outFile = Path.Combine(ProductOutDir, "batchMatchImages.json");
            // Deleted first, because AppendAllText below would otherwise add to the old content
            // and produce invalid JSON.
            if (File.Exists(outFile))
            {
                File.Delete(outFile);
            }

            var dto = new AiItemDto();

            foreach (var ai in aiItems)
            {
                dto.ProductList.Add(new dtos.AiItem()
                {
                    ProductName = ai.name,
                    ProductNumber = ai.key
                });
            }

            string json = JsonConvert.SerializeObject(dto);

            File.AppendAllText(outFile, json);

            var payload = new
            {
                filePath = outFile
            };

            // Uses the 100000 ms timeout. The server returns the path of a result file, which is
            // copied over MatchTaskPath and replaces the previous task.
            var result = this.Post<YuanMangMatchDto>("/batchMatchImages", payload);

            var filePath = result.Path;
            Log.WriteLog("匹配成功，开始复制到本地...");

            File.Copy(filePath, MatchTaskPath, true);

            Log.WriteLog("复制成功，开始创建下载任务，任务文件："+ MatchTaskPath);

            // The download runs with reAdaptor true. The success count is then read back from the
            // task file, and the fail count is the remainder, so 10 items with 7 successes report
            // 3 failures.
            AIImagesAdaptorByTask(MatchTaskPath, true);

            var count = AiDownLoadHelper.GetSuccessCount(MatchTaskPath);

            return new AIPicAdaptorDto()
            {
                SuccessCount = count,
                FailCount = aiItems.Count - count
            };
        }

        /// <summary>
        /// AI 图片适配
        /// </summary>
        /// <param name="path">指定文件的路径</param>
        public void AIImagesAdaptorByTask(string path,bool reAdaptor=false)
        {
             // AdaptorAfter is passed as it stands at call time, so a direct call uses whatever
             // callback the last AIImagesAdaptor or LoadAiMatchImages left.
             K.AiService.helpers.AiDownLoadHelper.DownLoadImages(path, this.MatchPath, reAdaptor, AdaptorAfter);
        }
        /// <summary>
        /// 算法管理等手动触发保存
        /// </summary>
        /// <param name="aiItems"></param>
        public void PreLearning(List<Model.Responses.AiItem> aiItems)
        {
            // Same file handoff as AIImagesAdaptor, but written to productlist.json and posted to
            // /preLearning. That path has no entry in the timeout table, so it waits at most 5000
            // ms.
            string ProductOutDir = Path.GetDirectoryName(MatchTaskPath);
            if (!Directory.Exists(ProductOutDir))
            {
                Directory.CreateDirectory(ProductOutDir);
            }

            var outFile = Path.Combine(ProductOutDir, "productlist.json");
            if (File.Exists(outFile))
            {
                File.Delete(outFile);
            }

            var dto = new AiItemDto();

            foreach (var ai in aiItems)
            {
                dto.ProductList.Add(new dtos.AiItem()
                {
                    ProductName = ai.name,
                    ProductNumber = ai.key
                });
            }


            string json = JsonConvert.SerializeObject(dto);

            File.AppendAllText(outFile, json);

            var payload = new
            {
                filePath = outFile
            };
            this.Post<object>("/preLearning", payload);
        }

        private string GetMaxServerVersionInPath()
        {
            // Scans the version folders under BaseDirectory\yuanmang and returns the highest one
            // that contains the executable, or an empty string if none does.
            var basepath= Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName);
            var allDirs= Directory.GetDirectories(basepath);
            string maxVersion = "0.0.0";
            foreach (var dir in allDirs)
            {
                var currentVersion= Path.GetFileName(dir);
                if (currentVersion == null) continue;
                if ((currentVersion.Split('.').Length != 3 && currentVersion.Split('.').Length != 4)) continue;
                var flag = AIHelper.IsVersionBiggerThan(currentVersion, maxVersion);
                if (flag)
                {
                    //得到当前版本,如果exe已经存在肯定passed
                    var existExePath = Path.Combine(basepath, currentVersion, ExeName);
                    // A higher version without the executable is ignored, so a folder whose unzip
                    // did not finish is not chosen.
                    if (File.Exists(existExePath))
                    {
                        maxVersion= currentVersion;
                    }
                }
            }
            Log.WriteLog("GetMaxServerVersionInPath", "获取本地最大版本:" + maxVersion);
            // The "0.0.0" start value doubles as the not-found marker and is turned into an empty
            // string for DownloadServer's check.
            return maxVersion == "0.0.0"?"":maxVersion;
        }

        /// <summary>
        /// 验证授权码
        /// </summary>
        /// <param name="snNo"></param>
        private void SnCodeVerification(string snNo)
        {

            var payload = new
            {
                snCode = snNo
            };

            // Passes when Post returns; a rejected code surfaces as the exception Post throws.
            var result = this.Post<Object>("/snCodeVerification", payload);
        }

        public string DownLoad(string path, string targetPath, bool isPicture=false)
        {
            // Unzips path into targetPath, defaulting to ExportPath, and returns the first
            // extracted file path, or null when the archive yields nothing.
            if(string.IsNullOrEmpty(targetPath))
            {
                targetPath = this.ExportPath;
            }
            var files=KmZip.UnZip(path, targetPath);
            return files.FirstOrDefault();
        }
        public void ChangeMode(AiModelDto mode)
        {
            // Always throws, because model switching is not offered for this algorithm.
            throw new Exception("该算法暂未提供该功能！");
        }
        public AiModelListDto GetModeList()
        {
            throw new Exception("该算法暂未提供该功能！");
        }
    }
}
