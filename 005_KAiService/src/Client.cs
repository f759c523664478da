/*
 * Wraps a set of recognition engine sessions behind IAiService. AddSessions builds a map of
 * ISession objects keyed by id strings, and Connect picks one by its lowercase type and makes it
 * the current session. Nearly every later call forwards to that current session. Callers must run
 * AddSessions, then Connect, then Init or other calls; before Connect, calls either throw or
 * return error DTOs. The detection switch _isOpenAi gates AutoDetect, SetFeedBack and Close, and
 * messages from the current session are re-raised through OnStepChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using J.Core.Ioc;
using K.AiService.dtos;
using K.Core.Common;
using K.Model.Responses;
using K.Service;
using K.Service.Dtos.Ai;
using K.Service.Exceptions;
using System.Threading.Tasks;
using K.AiService.helpers;
using AiType = K.Service.Dtos.Ai.AiType;
using AiItem = K.Model.Responses.AiItem;

namespace K.AiService
{
    public class Client : IAiService
    {
        #region event
        /// <summary>
        /// 返回探测后的数据事件
        /// </summary>
        public event Action<string> OnStepChanged;
        #endregion

        #region private properties
        /// <summary>
        /// Current session chosen by Connect; null until the first successful Connect, and most
        /// methods throw or return error results while it is null.
        /// </summary>
        private ISession _session;
        /// <summary>
        /// Detection switch set by SwitchAi; AutoDetect, SetFeedBack and Close check it before
        /// touching the session.
        /// </summary>
        private bool _isOpenAi;
        /// <summary>
        /// Only stored by SetAiPending and read back by IsAiPending; nothing else in this class
        /// consults it.
        /// </summary>
        private bool _isAiDetectPending;
        private readonly string _deviceId;
        /// <summary>
        /// Keyed by the id strings given to AddSessions and rebuilt on each call; Connect searches
        /// its values by engine type, not by these keys.
        /// </summary>
        private readonly Dictionary<string, ISession> _sessions = new Dictionary<string, ISession>();
        private readonly IDataService _dataService;
        /// <summary>
        /// Company, branch and POS id are read once with null-conditional access, so they stay null
        /// when no user is set; only the "3" session receives them.
        /// </summary>
        private readonly string _companyName;
        private readonly string _branchName;
        private readonly string _posId;
        private bool _isAiAmountShow;
        /// <summary>
        /// 云端AI服务列表
        /// </summary>
        private Dictionary<string, string> AiServices => new Dictionary<string, string>
        {
            {"0","佰伦斯"},
            {"1","元芒"},
            {"2","由由"},
            {"3","食方"},
            {"6","傲视"}
        };
        #endregion

        #region construction
        /// <summary>
        /// Device id and user fields are copied here once, so later changes to GlobalClass are not
        /// seen by sessions created in AddSessions. The resolved IDataService is shared by every
        /// session built with a parameter object.
        /// </summary>
        public Client(IContainerExtension containerExtension)
        {
            _deviceId = GlobalClass.DeviceId;
            _companyName = GlobalClass.User?.Company_Name;
            _branchName = GlobalClass.User?.Branch_Name;
            _posId = GlobalClass.User?.Pos_Id;
            _dataService = containerExtension.Resolve<IDataService>();
        }
        #endregion

        #region interface methods
        /// <summary>
        /// 初始化AI服务列表
        /// </summary>
        public void AddSessions(List<string> ids)
        {
            // Each call replaces the whole set, but _session is not reset, so a session connected
            // earlier stays current even if its id is absent from the new list.
            _sessions.Clear();
            foreach (var id in ids)
            {
                // Ids outside "0", "1", "2", "3", "6", "7" and "8" are skipped silently. A
                // duplicate id in the list makes Dictionary.Add throw ArgumentException, and the
                // sessions added before it remain.
                switch (id)
                {
                    case "0":
                        // Id "0" is the only engine constructed without a parameter object.
                        _sessions.Add(id, new BaiLunSi());
                        break;
                    case "1":
                        _sessions.Add(id, new YuanMang(new YuanMangParam
                        {
                            DataService = _dataService,
                            DeviceId = _deviceId
                        }));
                        break;
                    case "2":
                        _sessions.Add(id, new EvdaRen(new EvdaRenParam
                        {
                            DataService = _dataService
                        }));
                        break;
                    case "3":
                        _sessions.Add(id, new ShiFang(new ShiFangParam
                        {
                            DataService = _dataService,
                            CompanyName = _companyName,
                            BranchName = _branchName,
                            PosId = _posId
                        }));
                        break; ;
                    case "6":
                        _sessions.Add(id, new AoShi(new AoShiParam
                        {
                            DataService = _dataService
                        }));
                        break;
                    case "7":
                        _sessions.Add(id, new ChangShi(new ChangShiParam
                        {
                            DataService = _dataService
                        }));
                        break;
                    case "8":
                        _sessions.Add(id, new LiuXiaoXiang(new LiuXiaoXiangParam
                        {
                            DataService = _dataService
                        }));
                        break;
                }
            }
        }

        /// <summary>
        /// 返回探测开关
        /// </summary>
        public bool IsOpenAi()
        {
            return _isOpenAi;
        }

        /// <summary>
        /// 设置探测等待状态
        /// </summary>
        /// <param name="isPending">是否等待中</param>
        public void SetAiPending(bool isPending)
        {
            _isAiDetectPending = isPending;
        }

        public bool IsAiPending()
        {
            return _isAiDetectPending;
        }

        /// <summary>
        /// 获取可用AI接口列表
        /// </summary>
        public List<AiType> GetAiTypes()
        {
            // Returns an empty list before AddSessions; the order follows the dictionary's
            // enumeration.
            return _sessions.Values.Select(x => x.GetAiType()).ToList();
        }

        /// <summary>
        /// 切换探测开关
        /// </summary>
        /// <param name="isOpenAi">是否开启探测</param>
        public void SwitchAi(bool isOpenAi)
        {
            _isOpenAi = isOpenAi;
        }

        /// <summary>
        /// 链接AI
        /// </summary>
        /// <param name="type">AI类型</param>
        public void Connect(string type)
        {
            // A null or empty type leaves the current session unchanged instead of throwing.
            if (string.IsNullOrEmpty(type)) return;
            var aiType = type.ToLower();
            // The early return compares the type as passed, not the lowercased one. For example,
            // "ABC" with current type "abc" falls through and reconnects the same session, which
            // removes and then re-adds the handler, so the handler is still attached once.
            if (_session != null && type == _session.GetAiType().Type) return;
            // Only the first session whose type matches is used; the return inside the loop ends
            // the search.
            foreach (var session in _sessions.Values.Where(session => session.GetAiType().Type == aiType))
            {
                if (_session != null)
                {
                    // Detaching the previous session's handler stops its messages from reaching
                    // OnStepChanged after the switch.
                    _session.OnMessage -= RaiseStepChanged;
                }
                _session = session;
                // Forwards to OnStepChanged as it stands when the engine raises a message, so
                // subscribers added after Connect receive it too.
                _session.OnMessage += RaiseStepChanged;
                return;
            }
            // Reached when no session has the lowercased type, including when AddSessions was
            // never called; the current session stays as it was.
            throw new Exception($"不支持的AI类型[{type}]");
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            if (_session == null)
                throw new Exception("请先连接AI服务");
            // InitSucess runs only if the session's Init returns without throwing.
            _session.Init();
            InitSucess();
        }

        /// <summary>
        /// 设置摄像头
        /// </summary>
        /// <param name="cameraIndex">摄像头句柄ID</param>
        public void SetCamera(int cameraIndex)
        {
            if (_session == null)
                throw new Exception("请先连接AI服务");
            _session.SetCamera(cameraIndex);
        }

        /// <summary>
        /// 初始化POS
        /// </summary>
        /// <param name="dto">POS初始化参数</param>
        public void InitPos(InitPOSDto dto)
        {
            if (_session == null)
                throw new Exception("请先连接AI服务");
            _session.InitPos(dto);
        }

        private void RaiseStepChanged(string message) => OnStepChanged?.Invoke(message);

        private void InitSucess()
        {
            // Passes the connected engine's type to AIHelper.DeleteStartup after a successful
            // Init.
            AIHelper.DeleteStartup(_session.GetAiType().Type);
        }

        /// <summary>
        /// 获取秤盘图片
        /// </summary>
        public ScaleBitmapDto GetScaleBitmap()
        {
            // Unlike most methods, this reports failure through the DTO: Code "1" when not
            // connected, and Code "2" with the exception message when the engine throws.
            if (_session == null)
                return new ScaleBitmapDto
                {
                    Code = "1",
                    Message = "请先连接AI服务"
                };
            try
            {
                return _session.GetScaleBitmap();
            }
            catch (Exception e)
            {
                return new ScaleBitmapDto
                {
                    Code = "2",
                    Message = e.Message
                };
            }            
        }

        /// <summary>
        /// 获取秤盘设置
        /// </summary>
        public ScaleSettingDto GetScaleSetting()
        {
            if (_session == null)
                throw new Exception("请先连接AI服务");
            return _session.GetScaleSetting();
        }

        /// <summary>
        /// 保存秤盘设置
        /// </summary>
        /// <param name="dto">秤盘设置</param>
        public void SaveScaleSetting(ScaleSettingDto dto)
        {
            if (_session == null)
                throw new Exception("请先连接AI服务");
            _session.SaveScaleSetting(dto);
        }

        /// <summary>
        /// 探测数据
        /// </summary>
        public AutoDetectDataDto AutoDetect()
        {
            // Both the switched-off case and the not-connected case return Code "-1" with an empty
            // message, so callers cannot tell them apart; engine exceptions are logged and return
            // Code "2".
            if (!IsOpenAi())
            {
                return new AutoDetectDataDto
                {
                    Code = "-1",
                    Message = ""
                };
            }
            if (_session == null)
            {
                return new AutoDetectDataDto
                {
                    Code = "-1",
                    Message = ""
                };
            }
            try
            {
                // InitAi runs before every detection, ahead of AutoDetect, inside the same try
                // block.
                _session.InitAi();
                return _session.AutoDetect();
            }
            catch (Exception e)
            {
                Log.WriteLog(nameof(Client), nameof(AutoDetect), e);
                return new AutoDetectDataDto
                {
                    Code = "2",
                    Message = e.Message
                };
            }            
        }

        /// <summary>
        /// 探测修正
        /// </summary>
        /// <param name="dto">修正数据</param>
        public void SetFeedBack(SetFeedBackDto dto)
        {
            // Each guard returns silently, so callers get no sign whether feedback was sent.
            // Feedback needs a session, the switch on, and both codes non-empty.
            if (_session == null) return;
            if (!_isOpenAi) return;
            if (string.IsNullOrEmpty(dto.AICode) ||
                string.IsNullOrEmpty(dto.AICodeNew)) return;
            try
            {
                // The work runs on a thread pool task that is not awaited. Exceptions thrown
                // inside it stay in the discarded Task, so the catch below only sees errors raised
                // while starting the task.
                Task.Factory.StartNew(() =>
                {
                    _session.InitAi();
                    // The engine converts the shared DTO into its own feedback form before sending
                    // it.
                    _session.SetFeedBack(_session.ParseSetFeedBackDto(dto));
                });
            }
            catch (Exception e)
            {
                Log.WriteLog(nameof(Client), nameof(SetFeedBack), e);
            }            
        }

        /// <summary>
        /// 解绑POS机
        /// </summary>
        /// <param name="dto">解绑参数</param>
        public void UnBindPos(UnBindPosDto dto)
        {            
            // CheckAIServer throws when not connected and runs InitAi before the unbind.
            CheckAIServer();
            _session.UnBindPos(dto);            
        }

        /// <summary>
        /// 获取设备信息
        /// </summary>
        public DeviceInfoDto GetDeviceInfo()
        {
            CheckAIServer();
            return _session.GetDeviceInfo();            
        }

        public string GetScaleType()
        {
            // Returns an empty string instead of throwing when no session is connected.
            return _session == null ? "" : _session.GetAiType().ScaleType;
        }

        /// <summary>
        /// 获取当前的AI
        /// </summary>
        public AiType CurrentAiType() => _session?.GetAiType();

        /// <summary>
        /// 体验版管理
        /// </summary>
        public void Trial()
        {
            // If InitAi throws DeviceNotActiveException, the error is ignored and execution
            // continues to the trial support check. A missing session still throws, because that
            // check raises a plain Exception.
            try
            {
                CheckAIServer();
            }
            catch (DeviceNotActiveException)
            {
            }            
            var aiType = _session.GetAiType();
            // The trial runs only when the connected engine's AiType reports SupportTrial.
            if (!aiType.SupportTrial)
                throw new Exception($"{aiType.Name}不支持试用");
            _session.Trial();
        }

        public void OpenScaleSetting()
        {
            CheckAIServer();
            var aiType = _session.GetAiType();
            // The engine's native scale calibration opens only when its AiType reports
            // SupportScaleSetting.
            if (!aiType.SupportScaleSetting)
                throw new Exception($"{aiType.Name}不支持原生秤盘标定");
            _session.OpenScaleSetting();
        }

        /// <summary>
        /// 删除或清空训练数据
        /// </summary>
        /// <param name="dto">删除参数</param>
        public LearningOperateDto DeleteOrClearData(DeleteDto dto)
        {
            CheckAIServer();
            var aiType = _session.GetAiType();
            // A missing AICode or AICodeNew selects the clear path, which needs SupportClear; both
            // present selects a single delete, which needs SupportDelete. For example, AICode "a"
            // with AICodeNew "" checks SupportClear.
            if (string.IsNullOrEmpty(dto.AICode) || string.IsNullOrEmpty(dto.AICodeNew))
            {
                if (!aiType.SupportClear)
                    throw new Exception("该算法暂未提供该功能！");
            }
            else
            {
                if (!aiType.SupportDelete)
                    throw new Exception("该算法暂未提供该功能！");
            }
            return _session.DeleteOrClearData(dto);
        }

        /// <summary>
        /// 导出训练数据
        /// </summary>
        public LearningOperateDto ExportLearningData()
        {
            CheckAIServer();
            var aiType = _session.GetAiType();
            // Export and import, below, are each gated by their own AiType flag and throw the same
            // message when it is unsupported.
            if (!aiType.SupportExport)
                throw new Exception("该算法暂未提供该功能！");
            return _session.ExportLearningData();
        }

        /// <summary>
        /// 从U盘导入训练数据
        /// </summary>
        public LearningOperateDto ImportLearningData(string file)
        {
            CheckAIServer();
            var aiType = _session.GetAiType();
            if (!aiType.SupportImport)
                throw new Exception("该算法暂未提供该功能！");
            return _session.ImportLearningData(file);
        }

        /// <summary>
        /// 自助服务台-AI管理
        /// </summary>
        public void AiManage()
        {
            CheckAIServer();
            _session.AIManage();
        }

        /// <summary>
        /// 下载更新
        /// </summary>
        /// <param name="path">下载路径</param>
        /// <param name="targetPath">目标路径</param>
        /// <param name="isPicture">是否图片</param>
        public string DownLoadCopyAndZip(string path, string targetPath = "", bool isPicture = false)
        {
            CheckAIServer();
            return _session.DownLoad(path,targetPath,false);
        }

        /// <summary>
        /// AI训练数据校正
        /// </summary>
        /// <param name="aiItems">训练数据</param>
        /// <param name="callback">完成回调</param>
        public AIPicAdaptorDto AIImagesAdaptor(List<AiItem> aiItems, Action callback)
        {
            CheckAIServer();
            // The callback is handed to the session unchanged; when it is invoked is up to the
            // engine.
            return _session.AIImagesAdaptor(aiItems, callback);
        }

        /// <summary>
        /// 预学习
        /// </summary>
        /// <param name="aiItems">训练数据</param>
        public void PreLearning(List<AiItem> aiItems)
        {
            CheckAIServer();
            _session.PreLearning(aiItems);
        }

        /// <summary>
        /// 检查AI服务
        /// </summary>
        private void CheckAIServer()
        {
            // Every method that calls this initializes the engine again through InitAi on each
            // call, not just the first time.
            if (_session == null)
                throw new Exception("请先连接Ai服务");
            _session.InitAi();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
            // Close reaches the session only while the detection switch is on. After
            // SwitchAi(false), this call leaves the session open.
            if (IsOpenAi())
                _session?.Close();
        }

        public void SwitchAiAmountShow(bool isShow)
        {
            // Only stored and read back by IsAiAmountShow; no method in this class acts on it.
            _isAiAmountShow = isShow;
        }

        public bool IsAiAmountShow()
        {
            return _isAiAmountShow;
        }

        /// <summary>
        /// 切换分析模式
        /// </summary>
        /// <param name="mode">分析模式</param>
        public void ChangeMode(AiModelDto mode)
        {
            CheckAIServer();
            _session.ChangeMode(mode);
        }

        /// <summary>
        /// 分析模式列表
        /// </summary>
        public AiModelListDto GetModeList()
        {
            // CheckAIServer sits outside the try, so its errors keep their own message; only
            // failures from GetModeList are rewrapped.
            CheckAIServer();
            try
            {
                return _session.GetModeList();
            }
            catch (Exception e)
            {
                var aiType = _session.GetAiType();
                // Prefixes the engine name to the message, so a failure "timeout" from an engine
                // named "A" becomes "A:timeout". The original exception is not kept as the inner
                // exception.
                throw new Exception($"{aiType.Name}:{e.Message}");
            }            
        }
        #endregion
    }
}
