/*
 * Drives a local weighing and recognition plugin process over HTTP on localhost. Each command is a
 * JSON object with a numeric "cmd", sent through Post, which blocks for the reply, applies a
 * timeout for that command and turns error replies into exceptions. Init first asks the data
 * service for a newer plugin package, copies and unzips it, then starts the process and sends
 * command 100 once, taking the activation state from it and from command 228. _isZipSuccess links
 * DownloadServer to StartServer and ClearServerFile. Image matching sends product names in pages,
 * writes a JSON task file and hands downloading to a helper in the background, reusing the
 * callback kept in _adaptorAfter.
 */
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using K.AiService.dtos;
using K.AiService.exceptions;
using K.AiService.helpers;
using K.Core.Common;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using K.Service.Dtos.Ai;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Diagnostics;
using AiItem = K.Model.Responses.AiItem;

namespace K.AiService {
    /// <summary>
    /// 食方
    /// </summary>
    public class ShiFang : ISession {
        //设备类别
        private const string DeviceType = "3";
        //设备名称
        private const string DeviceName = "食方";
        //请求地址
        private const string UrlPrefix = "http://127.0.0.1:5567/cmd/";
        //插件程序名
        private const string ExeName = "SFScalePlugin.exe";
        //Ai简称
        private const string AiName = "shifang";
        //进程名
        private const string ProcessName = "SFScalePlugin";
        //进程名
        private const string OtherProcessName = "SFScaleBackUp";
        //商户号
        private const string Tenant = "YOUR_TENANT_ID";
        //文件扩展名
        private const string Extension = ".sfd";
        //文件根目录
        private readonly string _exportPath = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "AI_exportdata\\SF");
        //文件根目录
        private readonly string _matchTaskPath = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "AIMatchTask", "AiImageTask.json");
        //文件根目录
        private readonly string _matchPath = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "kpos_aipic");
        //程序路径
        private readonly string _exePath = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "shifang", "bin", ExeName);
        //服务下发的【商户ID:店铺ID】
        private const string TenantKey = "YOUR_APP_AUTH_KEY";
        //门店名称
        private readonly string _companyName;
        //门店名称
        private readonly string _branchName;
        //POS号
        private readonly string _posId;
        //服务订单号
        private string _identityId;
        //数据服务
        private readonly IDataService _dataService;
        //初始化状态
        private bool _isInit = false;
        //激活状态 0：未激活 1：已激活 2：已过期
        private int _activeState = 0;
        //超时比较字典
        private Dictionary<int, int> _timeoutDict = new Dictionary<int, int>();
        //食方匹配图片方法

        private Action _adaptorAfter;
        /// <summary>
        /// 创建食方连接
        /// </summary>
        /// <param name="param">参数</param>
        public ShiFang(ShiFangParam param) {
            _companyName = param.CompanyName;
            _branchName = param.BranchName;
            _posId = param.PosId;
            _dataService = param.DataService;
            // Timeouts in milliseconds for slow commands; Post falls back to 5000 ms for any cmd
            // not listed here, e.g. 204 gets 5000 while 211 (export) gets 100000.
            _timeoutDict.Add(100, 30000);
            _timeoutDict.Add(202, 30000);
            _timeoutDict.Add(203, 30000);
            _timeoutDict.Add(211, 100000);
            _timeoutDict.Add(212, 100000);
            _timeoutDict.Add(224, 100000);
            _timeoutDict.Add(229, 30000);
            _timeoutDict.Add(228, 30000);
        }


        /// <summary>
        /// 设备信息
        /// </summary>
        /// <returns></returns>
        public AiType GetAiType() {
            // Static capability description for the UI; the paths reported here are the same
            // folders that export, download and image matching use.
            return new AiType {
                Name = DeviceName,
                Type = DeviceType,
                BindMessage = "请输入食方激活码",
                IsMustBind = true,
                ScaleType = "",
                SupportTrial = true,
                TrialMessage = new List<string> {
                    "[食方]算法支持免激活试用30天!",
                    "一台设备仅支持试用1次!",
                    "到期后,如需继续使用,请联系服务商购买激活码!",
                },
                SupportScaleSetting = true,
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
                ExportPath = _exportPath,
                MatchPath = _matchPath,
                Extension = Extension,
                SupportPreLearning = true
            };
        }

        /// <summary>
        /// 初始化插件
        /// </summary>
        public void Init() {
            // Up to three attempts of download check, start/initialise and zip cleanup; errors
            // from the first two attempts are discarded, and the one from the third is rethrown.
            int times = 0;
            while (times < 3) {
                try {
                    //检测插件版本
                    DownloadServer();
                    //初始化
                    InitAi();

                    ClearServerFile();

                    break;
                }
                catch (Exception e) {
                    // times is 2 on the third attempt, the last one before the loop would end.
                    if (times == 2) {
                        throw e;
                    }
                }
                times++;
            }
        }


        /// <summary>
        /// Starts the plugin if needed, then sends command 100 with the app auth key on the first
        /// successful call only; later calls just make sure the process is running.
        /// </summary>
        public void InitAi() {
            try {
                OnMessage?.Invoke("启动AI服务...");
                //启动食方服务
                StartServer();
                Log.WriteLog("创建链接", $"_isInit：{_isInit}");
                // _isInit is set only after command 100 succeeds, so a failed init is retried in
                // full by the next call.
                if (_isInit) {
                    return;
                }
                //初始化插件
                OnMessage?.Invoke("初始化AI服务...");
                JObject request = new JObject();
                request.Add("cmd", new JValue(100));
                request.Add("appAuth", new JValue(TenantKey));
                request.Add("enableBaseLib", new JValue(true));
                request.Add("withPic", new JValue(false));
                request.Add("systemTrayVisible", new JValue(true));
                var response = this.Post<ShiFangInitDto>(request);
                //激活状态
                _activeState = response.GetActiveState();
                _isInit = true;
                //查询许可证
                QueryLicense();
                LoadAiMatchImages();
            }
            catch (Exception e) {
                Log.WriteLog("初始化异常", $"{e.Message}");
                throw;
            }
        }

        /// <summary>
        /// 加载Ai匹配图片
        /// </summary>
        private void LoadAiMatchImages() {
            try {
                // Matching images are reloaded at startup only when the global IsShowPic setting
                // is "1".
                if (GlobalClass.IsShowPic == "1") {
                    if (File.Exists(_matchTaskPath)) {
                        // The callback is cleared so this startup reload does not run a callback
                        // left over from an earlier AIImagesAdaptor call; reAdaptor false is
                        // passed on to the helper.
                        _adaptorAfter = null;
                        AIImagesAdaptorByTask(_matchTaskPath, false);
                    }
                    else {
                        Log.WriteLog("缺少任务文件，需要先点击Ai图片匹配。");
                    }
                }
            }
            catch (Exception e) {
                Log.WriteLog("加载图片异常", e.Message);
            }
        }

        /// <summary>
        /// 下载服务插件
        /// </summary>
        private void DownloadServer() {
            //处理服务地址
            OnMessage?.Invoke("正在检测AI服务中...");
            // Asks the data service where the current "shifang" plugin package is; a nonzero Code
            // becomes an exception, which Init treats as a failed attempt.
            var rstDto = _dataService.ExternalPath(new ExternalPathRequest { Category = "ai", Type = AiName, Token = GlobalClass.User.Token });
            if (rstDto.Code != 0) {
                throw new Exception(rstDto.Message);
            }
            //地址为空,则说明已经是最新插件
            if (string.IsNullOrEmpty(rstDto.Data?.FilePath)) {
                if (!File.Exists(_exePath))
                    throw new Exception("正在下载Ai插件,请稍候重试");
                return;
            }
            // The version check runs only when the server gives a version; without one the method
            // goes on to install whatever package path it got.
            if (!string.IsNullOrEmpty(rstDto.Data?.FileVersion)) {
                //获取算法的版本
                string curVersion = AIHelper.GetAIVersion(_exePath);

                //比较服务端版本和当前版本
                var isBigger = AIHelper.IsVersionBiggerThan(rstDto.Data.FileVersion, curVersion);

                if (!isBigger) {
                    Log.WriteLog("服务器版本不高于当前版本，不需要重新安装");
                    return;
                }
            }
            // The flag stays false for the whole install and is set back to true only on the early
            // exits or after a successful unzip, so a thrown error leaves StartServer and
            // ClearServerFile inactive.
            _isZipSuccess = false;
            // FilePath is used as a file-system path: it is checked with File.Exists and copied,
            // not downloaded.
            string path = rstDto.Data.FilePath;
            var fileName = Path.GetFileName(path);
            Log.WriteLog("服务文件解析完毕", $"路径:{path}");

            //安装目录
            var exePath = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, AiName, fileName);
            //处理文件夹
            if (!Directory.Exists(Path.GetDirectoryName(exePath))) {
                Directory.CreateDirectory(Path.GetDirectoryName(exePath) ?? string.Empty);
            }
            //执行程序不存在
            if (!File.Exists(path)) {
                Log.WriteLog("2", $"路径:{exePath}");
                _isZipSuccess = true;
                return;
            }
            //指定目录已存在
            if (File.Exists(exePath)) {
                Log.WriteLog("4", $"路径:{exePath}");
                _isZipSuccess = true;
                return;
            }

            OnMessage?.Invoke("正在安装AI服务...");
            Log.WriteLog("开始拷贝拷贝文件", $"源文件：{path}、目标文件:{exePath}");
            //拷贝文件
            try {
            File.Copy(path, exePath);
            Log.WriteLog("拷贝文件完成", $"目标文件:{exePath}");
            // Only .zip packages are extracted; any other file is just copied beside the bin
            // folder.
            if (Path.GetExtension(exePath) != ".zip") {
                _isZipSuccess = true;
                return;
            }
            var dirPath = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, AiName, "bin");
            Log.WriteLog("解压文件目录:" + dirPath);
            if (!Directory.Exists(dirPath)) {
                Directory.CreateDirectory(dirPath);
            }
            try {
                // Command 219 asks the running plugin to shut down; failure is only logged because
                // the plugin may not be running at all.
                Close();
            }
            catch (Exception e) {
                Log.WriteLog("关闭程序", "Close", e);
            }
            Log.WriteLog("关闭程序完成", "Close");
            //关闭插件
            foreach (Process process in Process.GetProcessesByName(ProcessName)) {
                process.Kill();
                Log.WriteLog("关闭进程:SFScalePlugin");
            }

            foreach (Process process in Process.GetProcessesByName(OtherProcessName)) {
                process.Kill();
                Log.WriteLog("关闭附属进程:SFScalePlugin");
            }
            Log.WriteLog("结束进程结束");
            Log.WriteLog("开始解压文件", $"解压地址:{dirPath}");
            //解压文件夹
            KmZip.UnZip(exePath, dirPath, "");
            }
            catch {
                // A package that was not fully installed is removed so the next install starts over.
                if (File.Exists(exePath))
                    File.Delete(exePath);
                // After the partial package is deleted, the error is rethrown with _isZipSuccess
                // still false.
                throw;
            }
            // Reached only after the copy and extraction both completed.
            _isZipSuccess = true;
            Log.WriteLog("解压结束");
            OnMessage?.Invoke("AI服务安装完成...");
        }

        /// <summary>
        /// Starts as true so StartServer and ClearServerFile work before DownloadServer has run;
        /// DownloadServer clears it while installing.
        /// </summary>
        bool _isZipSuccess = true;
        /// <summary>
        /// 启动AI插件
        /// </summary>
        private void StartServer() {
            // A missing executable or an unfinished install leaves the plugin unstarted; InitAi
            // still goes on to send command 100.
            if (!File.Exists(_exePath))
                return;
            if (!_isZipSuccess) {
                Log.WriteLog($"启动服务失败：{_isZipSuccess}");
                return;
            }
            //如果未启动,则启动服务
            if (Process.GetProcessesByName(ProcessName).Length == 0) {
                Process.Start(_exePath);
            }
        }

        /// <summary>
        /// 初始化服务器设备
        /// </summary>
        private void ClearServerFile() {
            //执行是在
            if (!File.Exists(_exePath))
                return;
            // Cleanup is skipped while an install is unfinished, so a zip being extracted is not
            // deleted.
            if (!_isZipSuccess) {
                return;
            }
            var filePath = Path.GetDirectoryName(_exePath);
            if (!Directory.Exists(filePath))
                return;

            //删除压缩包文件
            var fileList = Directory.GetFiles(filePath);
            foreach (var file in fileList) {
                // Deletes every .zip in the executable's bin folder; the comparison with _exePath
                // is on full paths, so the executable itself is never removed.
                if (file != _exePath && file.EndsWith(".zip")) {
                    File.Delete(file);
                }
            }

        }


        /// <summary>
        /// 绑定pos设备
        /// </summary>
        /// <param name="dto"></param>
        public void InitPos(InitPOSDto dto) {
            //Bind 202
            int cmd = 202;
            // Command 202 binds this POS, sending the company, branch and POS number given to the
            // constructor, with the license taken from dto.SnNo.
            var request = new ShiFangActiveDto {
                cmd = cmd,
                shopInfo = new ShiFangActiveShopInfo {
                    Merchant = _companyName,
                    ShopName = _branchName,
                    PosNo = _posId,
                    License = dto.SnNo,
                }
            };
            var jsonObject = JObject.FromObject(request);
            this.Post<dynamic>(jsonObject);
        }

        /// <summary>
        /// 获取设备信息
        /// </summary>
        /// <returns></returns>
        public DeviceInfoDto GetDeviceInfo() {
            OnMessage?.Invoke("获取AI设备信息...");
            //获取POS信息
            int cmd = 203;
            JObject request = new JObject();
            request.Add("cmd", new JValue(cmd));
            // The plugin's License value is used both as SnCode and BranchNo; Tenant is the fixed
            // constant, not a value from the plugin.
            var posInfo = this.Post<ShiFangPosInfo>(request);
            var deviceInfo = new DeviceInfoDto {
                SnCode = posInfo.License,
                Tenant = Tenant,
                BranchNo = posInfo.License,
                ShowInfos = new List<AiShowInfo> {
                    new AiShowInfo { Key = "设备编号", Value = posInfo.StoreNo },
                    new AiShowInfo { Key = "激活密钥", Value = posInfo.License },
                },
            };
            return deviceInfo;
        }


        /// <summary>
        /// 设置摄像头
        /// </summary>
        /// <param name="cameraIndex"></param>
        public void SetCamera(int cameraIndex) {
            //不支持摄像头功能
        }


        /// <summary>
        /// 获取秤盘图片
        /// </summary>
        /// <returns></returns>
        public ScaleBitmapDto GetScaleBitmap() {
            //Image
            int cmd = 204;
            JObject request = new JObject();
            request.Add("cmd", new JValue(cmd));
            // The reply data for command 204 is the scale picture as a base64 string, passed on
            // unchanged with Code "0".
            var imageBase64 = this.Post<string>(request);
            return new ScaleBitmapDto {
                ImageBase64 = imageBase64,
                Code = "0"
            };
        }

        /// <summary>
        /// 获取秤盘设置
        /// </summary>
        /// <returns></returns>
        public ScaleSettingDto GetScaleSetting() {
            // Scale settings are not supported here; callers always get this exception.
            throw new Exception("请调用shifang工具进行秤盘设置");
        }

        /// <summary>
        /// 保存秤盘设置
        /// </summary>
        /// <param name="dto"></param>
        public void SaveScaleSetting(ScaleSettingDto dto) {
            //DeviceTableSet
            throw new Exception("请调用shifang工具进行秤盘设置");
        }


        /// <summary>
        /// 打开秤盘设置界面
        /// </summary>
        public void OpenScaleSetting() {
            // Uses the same command 103 as AIManage.
            int cmd = 103;
            JObject request = new JObject();
            request.Add("cmd", new JValue(cmd));
            this.Post<dynamic>(request);
        }

        /// <summary>
        /// 自动识别
        /// </summary>
        /// <returns></returns>
        public AutoDetectDataDto AutoDetect() {
            // Before init succeeds, an empty result is returned without contacting the plugin.
            if (!_isInit)
                return new AutoDetectDataDto();
            //处理识别
            //DoWorker 200
            int cmd = 200;
            JObject request = new JObject();
            request.Add("cmd", new JValue(cmd));
            // Only each result's ProductCode is kept, as the item Id, in the order the plugin
            // returned them.
            var recognition = this.Post<List<ShiFangDetectDto>>(request);
            return new AutoDetectDataDto {
                Code = "0",//为0时请求正常,反之表示请求异常
                Items = recognition.Select<ShiFangDetectDto, AutoDetectItem>(x => new AutoDetectItem { Id = x.ProductCode })
                                       .ToList()
            };


        }

        /// <summary>
        /// 食方特殊反馈入口
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public SetFeedBackDto ParseSetFeedBackDto(SetFeedBackDto dto) {
            // Splits AICodeNew into code and name at underscores: "A01_Apple" gives Code "A01" and
            // ProductName "Apple", "A01_Apple_Big" keeps only "Apple", and a value without "_"
            // fills both. A null or empty value leaves dto unchanged.
            var tmpAiCode = dto.AICodeNew;
            if (!string.IsNullOrEmpty(tmpAiCode)) {
                if (tmpAiCode.Contains("_")) {
                    dto.Code = tmpAiCode.Split('_')[0];
                    dto.ProductName = tmpAiCode.Split('_')[1];
                }
                else {
                    dto.Code = tmpAiCode;
                    dto.ProductName = tmpAiCode;
                }
            }
            return dto;
        }

        /// <summary>
        /// 反馈本次计算是否成功
        /// </summary>
        /// <param name="dto"></param>
        public void SetFeedBack(SetFeedBackDto dto) {
            //AiMark  201
            var request = new ShiFangAiMarkDto {
                Cmd = 201,
                RequestId = _identityId,
                Plu = new ShiFangAiMatchingPlu {
                    Code = dto.Code,
                    Name = dto.ProductName,
                },
            };
            // Command 201 sends the request id in _identityId together with dto.Code and
            // dto.ProductName, which ParseSetFeedBackDto can prepare from AICodeNew.
            var jsonObject = JObject.FromObject(request);
            this.Post<object>(jsonObject);
        }

        /// <summary>
        /// 食方试用
        /// </summary>
        public void Trial() {
            OnMessage?.Invoke("AI试用激活中...");
            //食方激活 229
            JObject request = new JObject();
            // Command 229 starts the free trial.
            request["cmd"] = 229;
            try {
                this.Post<dynamic>(request);
                // The state is set to active locally after a successful reply, without asking the
                // plugin again through command 228.
                _activeState = 1;
            }
            catch (CameraNotInvalidException) {
                throw new Exception("食方服务版本较低,请重新登录下载新版本");
            }
        }

        /// <summary>
        /// 取消绑定
        /// </summary>
        /// <param name="dto"></param>
        public void UnBindPos(UnBindPosDto dto) {
            // dto is not used; command 208 carries only the cmd value.
            int cmd = 208;
            JObject request = new JObject();
            request.Add("cmd", new JValue(cmd));
            this.Post<dynamic>(request);
        }


        /// <summary>
        /// 删除商品
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public LearningOperateDto DeleteOrClearData(DeleteDto dto) {
            //207	DeleteLerningData(DeleteObjectModel(code))
            var request = new ShiFangAiDeleteLerningDataDto {
                cmd = 207,
                code = dto.AICodeNew
            };
            // Status is true whenever command 207 returns without throwing; any plugin error
            // propagates as an exception.
            var jsonObject = JObject.FromObject(request);
            this.Post<dynamic>(jsonObject);
            return new LearningOperateDto { Status = true };
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <returns></returns>
        public LearningOperateDto ExportLearningData() {
            // The export folder is created before command 211, and the plugin replies with the
            // path of the file it wrote.
            try {
                //211	ExportLerningData(ExportObjectModel(outputDir))
                var request = new ShiFangAiLerningDataExportDto {
                    cmd = 211,
                    outputDir = _exportPath
                };
                if (!Directory.Exists(request.outputDir)) {
                    Directory.CreateDirectory(request.outputDir);
                }
                var jsonObject = JObject.FromObject(request);
                var filePath = this.Post<string>(jsonObject);


                return new LearningOperateDto { Status = true, FilePath = filePath };
            }
            catch (Exception) {
                // Any failure, including a timeout, is replaced by this generic message, and the
                // original exception is dropped.
                throw new Exception("导出文件失败！");
            }
        }

        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public LearningOperateDto ImportLearningData(string file) {
            //212	ImportLerningData(ImportObjectModel(outputDir))
            var request = new ShiFangAiLerningDataImportDto {
                cmd = 212,
                file = file
            };
            // The file path is passed to the plugin as given; command 212 has a 100000 ms timeout.
            var jsonObject = JObject.FromObject(request);
            this.Post<dynamic>(jsonObject);
            return new LearningOperateDto { Status = true };
        }

        /// <summary>
        /// 管理(模型切换界面)
        /// </summary>
        public void AIManage() {
            int cmd = 103;
            JObject request = new JObject();
            request.Add("cmd", new JValue(cmd));
            this.Post<dynamic>(request);
        }

        /// <summary>
        /// 获取ai图片根据image
        /// </summary>
        /// <param name="aiItems"></param>
        /// <param name="callback">成功后回调</param>
        /// <returns></returns>
        public AIPicAdaptorDto AIImagesAdaptor(List<AiItem> aiItems, Action callback) {

            // The callback is stored in a field so task-driven downloads, including the background
            // one started by CreateDownLoadTask, can call it later.
            _adaptorAfter = callback;
            // Ceiling division: with 25 items and PicPerCount 10 this gives (24/10)+1 = 3 pages.
            // With 0 items, -1/10 truncates to 0, so one page with an empty name list is still
            // sent.
            int pageCount = (aiItems.Count - 1) / GlobalClass.PicPerCount + 1;
            List<ShiFangAiMatchImage> rstDto = new List<ShiFangAiMatchImage>();
            for (var i = 0; i < pageCount; i++) {
                var subItems = aiItems.Skip(GlobalClass.PicPerCount * i).Take(GlobalClass.PicPerCount);

                // Each page's names are joined with ';' into a single command 224 request; each
                // request may take up to 100000 ms.
                string str = string.Join(";", subItems.Select(x => x.name));
                JObject request = new JObject();
                request.Add("cmd", new JValue(224));
                request.Add("name", new JValue(str));
                var items = this.Post<List<ShiFangAiMatchImage>>(request);
                rstDto.AddRange(items);
            }

            //生成下载任务
            CreateDownLoadTask(aiItems, rstDto);

            // The counts come from the task file written by CreateDownLoadTask; FailCount is the
            // rest of aiItems.Count.
            int successCount = AiDownLoadHelper.GetSuccessCount(_matchTaskPath);
            var resultDto = new AIPicAdaptorDto() {
                SuccessCount = successCount,
                FailCount = aiItems.Count - successCount,
            };
            return resultDto;
        }

        /// <summary>
        /// 图片匹配任务
        /// </summary>
        public void AIImagesAdaptorByTask(string path, bool reAdaptor = false) {
            // Passes the task file, the image folder, the reAdaptor flag and the stored callback
            // to the download helper.
            AiDownLoadHelper.DownLoadImages(path, _matchPath, reAdaptor, _adaptorAfter);
        }


        /// <summary>
        /// 创建下载图片任务
        /// </summary>
        /// <param name="aiItems"></param>
        private void CreateDownLoadTask(List<AiItem> aiItems, List<ShiFangAiMatchImage> rstDto) {
            // Builds one task entry per requested item and looks up its image by exact name (first
            // match). Items with no match are written without a Url.
            try {
                    AiTaskDto aiDto = new AiTaskDto();
                    foreach (var item in aiItems) {
                        var itemDto = new AiTaskItem() {
                            ProductName = item.name,
                            ProductNumber = item.key
                        };
                        var imgDto = rstDto.FirstOrDefault(x => x.Name == item.name);
                        if (imgDto != null) {
                            itemDto.Url = imgDto.Imageurl;
                        }
                        aiDto.ProductList.Add(itemDto);
                    }
                    string tmpJson = JsonConvert.SerializeObject(aiDto);
                    string dir = Path.GetDirectoryName(_matchTaskPath);
                    if (!Directory.Exists(dir)) {
                        Directory.CreateDirectory(dir);
                    }
                    // The task file is overwritten in full each time, so only the latest matching
                    // request is kept.
                    File.WriteAllText(_matchTaskPath, tmpJson, Encoding.Default);
            }
            catch (Exception e) {
                Log.WriteLog("食方下载Ai图片失败","失败原因:" + e.Message);
                // If the task file cannot be written, no background download is started.
                return;
            }
            // Downloading runs on a background task with reAdaptor true; its errors are only
            // logged, so this method returns before any image is saved.
            Task.Factory.StartNew(() => {
                try {
                    AIImagesAdaptorByTask(_matchTaskPath, true);
                }
                catch (Exception e) {
                    Log.WriteLog("食方下载Ai图片失败","失败原因:" + e.Message);
                }
            });
        }


        //查看插件安装状态
        private void QueryLicense() {
            // Command 228 reports the license state, which replaces the value set from command
            // 100; on failure the earlier value is kept.
            try {
                JObject request = new JObject {
                    ["cmd"] = 228
                };
                var response = this.Post<ShiFangLicenseQueryDto>(request);
                _activeState = response.State;
            }
            catch (Exception e) {
                Log.WriteLog("QueryLicense", "获取许可证错误", e);
            }
        }


        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="targetPath"></param>
        /// <returns></returns>
        public string DownLoad(string path, string targetPath, bool isPicture = false) {
            // An empty target falls back to the export folder; the archive is unzipped with no
            // password, and the first entry of the list UnZip returns is given back.
            if (string.IsNullOrEmpty(targetPath)) {
                targetPath = _exportPath;
            }
            var cameraList = KmZip.UnZip(path, targetPath, "");
            return cameraList.FirstOrDefault();
        }


        /// <summary>
        /// Progress texts for the UI; each raise uses ?. so nothing happens when no handler is
        /// attached.
        /// </summary>
        public event Action<string> OnMessage;

        public void ChangeMode(AiModelDto mode) {
            // Mode switching is not supported by this plugin; both mode methods always throw.
            throw new Exception("该算法暂未提供该功能！");
        }

        public AiModelListDto GetModeList() {
            throw new Exception("该算法暂未提供该功能！");
        }

        /// <summary>
        /// 预学习
        /// </summary>
        /// <param name="aiItems"></param>
        public void PreLearning(List<AiItem> aiItems) {
            // Unlike AIImagesAdaptor this adds 1 to plain division. With 20 items and PicPerCount
            // 10 it gives 3 pages, the last empty, and 0 items give one empty request.
            int pageCount = aiItems.Count / GlobalClass.PicPerCount + 1;
            List<ShiFangAiMatchImage> rstDto = new List<ShiFangAiMatchImage>();
            for (var i = 0; i < pageCount; i++) {
                var subItems = aiItems.Skip(GlobalClass.PicPerCount * i).Take(GlobalClass.PicPerCount);
                // Each page is its own command 220 request with Reset false, carrying each item's
                // name and key.
                ShiFangPreLearningDataDto preLearningData = new ShiFangPreLearningDataDto() {
                    Cmd = 220,
                    Reset = false
                };
                foreach (var item in subItems) {
                    preLearningData.Data.Add(new PreLearningData() { Name = item.name, Code = item.key });
                }
                var request = Newtonsoft.Json.Linq.JObject.FromObject(preLearningData);
                this.Post<object>(request);
            }
        }


        /// <summary>
        /// 关闭服务
        /// </summary>
        public void Close() {
            // Command 219 asks the plugin to shut itself down; DownloadServer also calls it before
            // killing the processes.
            int cmd = 219;
            JObject request = new JObject();
            request.Add("cmd", new JValue(cmd));
            this.Post<dynamic>(request);
        }

        /// <summary>
        /// 发起http请求
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="payload"></param>
        /// <returns></returns>
        private T Post<T>(JObject payload) {
            //cmd 相关注释
            //200	DoWorker()	自动识别
            //201	AiMark(AiMarkObjectModel(requestId,Plu:{code,Name}))	特殊反馈
            //202	Bind(ActiveObjectModel(cmd=202,shopInfo(Merchant,ShopName,PosNo,License)))	绑定
            //203	BindInfo()	登录
            //204	Image()	秤盘图片
            //205	TakeImage()	抓拍
            //206	DescConvert(DescLearningModel())	
            //207	DeleteLerningData(DeleteObjectModel(code))	
            //208	UnBind()	取消绑定
            //209	Shutdown()	关闭
            //210	InitLearning()	初始化学习
            //211	ExportLerningData(ExportObjectModel(outputDir))	导出
            //212	ImportLerningData(ImportObjectModel(outputDir))	导入
            //213	AddCodes(PluModel(Name,Code))	
            //214	UpLoadImage(UploadImageObjectModel(outputDir))	
            //215	Learning(LearningModel())	
            //216	SetLearningData()	
            //217	SetCameraMinBelt()	
            //218	UpdateCamera()	
            //219	SFClose()	销毁程序
            //220	PreLearning()	预学习
            //221	SendNotify()	H端通知POS
            //222	HideTrayIcon()	POS发送指令，让插件不在通知栏显示图标
            //223	ShowTrayIcon()	POS发送指令，让插件在通知栏显示图标
            //224	ProductMatch()	商品图片主动匹配

            int cmd = payload.GetValue("cmd").ToObject<int>();
            // Timeout lookup by cmd: a listed command uses its dictionary value, and anything else
            // waits 5000 ms.
            int timeOut = 5000;
            if (_timeoutDict.ContainsKey(cmd))
                timeOut = _timeoutDict[cmd];
            T data = default(T);
            try {
                // The request runs on a pool task with a continuation, and the caller blocks on
                // Wait, so Post is synchronous for its callers.
                Task task = Task.Factory
                                .StartNew(() => {
                                     Log.WriteLog("http请求，方法:Post", "请求参数：" + cmd);
                                     var result = HttpHelper.Post(UrlPrefix + "api/RequestCommand", payload.ToString(), timeOut);
                                     Log.WriteLog("http返回，方法:Post", "返回参数：" + result);
                                     var response = JsonConvert.DeserializeObject<ShiFangCmdResponse<T>>(result);
                                     // An unsuccessful reply becomes a typed exception built from
                                     // ErrCode and ErrMsg, which callers such as Trial catch by
                                     // type.
                                     if (!response.IsSuccess) {
                                         throw new ShiFangExceptionFactory().CreateException(response.ErrCode, response.ErrMsg);
                                     }
                                     return response.data;
                                 })
                                .ContinueWith((t) => {
                                    //异常消息处理
                                    if (t.IsFaulted && t.Exception != null) {
                                        // The continuation rethrows the original exception rather
                                        // than the AggregateException wrapper, so its type is
                                        // kept.
                                        if (t.Exception.InnerException != null)
                                            throw t.Exception.InnerException;
                                        else
                                            throw t.Exception;
                                    }

                                    //正常消息处理
                                    if (t.IsCompleted)
                                        data = t.Result;
                                });
                task.Wait();
                return data;
            }
            catch (Exception e) {
                // Wait wraps the continuation's exception in an AggregateException; throwing its
                // InnerException lets callers see the original typed exception.
                if (e.InnerException != null) {
                    throw e.InnerException;
                }
                else {
                    throw;
                }

            }
        }



    }
}
