/*
 * Holds at most one control-box session and forwards every service call to it. Connect builds the
 * session from a type name, and until a known type is connected every forwarding call throws.
 * GetConnectedNfcType probes each supported type with a throwaway session and returns the first
 * whose box is present. The open flag is stored separately and has no effect on the session.
 */
using System;
using K.Service;
using K.Service.Dtos.Nfc;
using NLog;

namespace K.NfcService
{
    /// <summary>
    /// 控制盒服务：按接入的控制盒类型建会话，启停收款都交给该会话
    /// </summary>
    public class NfcService : INfcService
    {
        private readonly ILogger _logger;
        private readonly IDataService _dataService;

        /// <summary>
        /// 支持的控制盒类型
        /// </summary>
        private static readonly string[] NfcTypes = { nameof(AliPay) };

        private ISession _session;
        /// <summary>
        /// Set only by Open and read only by IsOpen; nothing else here consults it.
        /// </summary>
        private bool _isOpen;

        public NfcService(ILogger logger, IDataService dataService)
        {
            _logger = logger;
            _dataService = dataService;
        }

        private ISession CreateSession(string nfcType)
        {
            return nfcType == nameof(AliPay) ? new AliPay(_logger, _dataService) : null;
        }

        private ISession Session => _session ?? throw new Exception("控制盒未连接");

        public void Connect(string nfcType)
        {
            // Replaces any earlier session. An unknown type gives null, which is logged as false,
            // and later calls then throw.
            _session = CreateSession(nfcType);
            _logger?.Info($"连接控制盒:{nfcType},结果:{_session != null}");
        }

        public void Init()
        {
            Session.Init();
        }

        public void SetSN(Action<string> callback)
        {
            Session.SetSN(callback);
        }

        public NfcStartServiceDto StartService(NfcStartServiceParam serviceParam)
        {
            return Session.StartService(serviceParam);
        }

        public void StartCustomerService(NfcStartServiceParam serviceParam)
        {
            Session.StartCustomerService(serviceParam);
        }

        public void CloseService(string traceId = null, Action callback = null)
        {
            Session.CloseService(traceId, callback);
        }

        public void Open(bool isOpen)
        {
            _isOpen = isOpen;
        }

        public bool IsOpen()
        {
            return _isOpen;
        }

        /// <summary>
        /// 检测接入的控制盒类型，没有时返回空
        /// </summary>
        public string GetConnectedNfcType()
        {
            foreach (var nfcType in NfcTypes)
            {
                // Each probe builds a new session and discards it; _session is left unchanged.
                if (CreateSession(nfcType).IsDeviceConnected())
                {
                    return nfcType;
                }
            }
            // Returned when no supported box answers.
            return string.Empty;
        }

        public void DownloadServer()
        {
            Session.DownloadServer();
        }
    }
}
