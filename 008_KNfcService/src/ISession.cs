/*
 * Contract each control-box session implements. NfcService creates one per connected box type and
 * forwards every call to it, and it also calls IsDeviceConnected to probe a box without
 * connecting.
 */
using System;
using K.Service.Dtos.Nfc;

namespace K.NfcService
{
    /// <summary>
    /// 一种控制盒（碰一碰设备）的会话：初始化、查询SN、启动/关闭收款服务、下载驱动、检测设备
    /// </summary>
    public interface ISession
    {
        void Init();

        void SetSN(Action<string> callback);

        NfcStartServiceDto StartService(NfcStartServiceParam serviceParam);

        void StartCustomerService(NfcStartServiceParam serviceParam);

        void CloseService(string traceId, Action callback);

        void DownloadServer();

        /// <summary>
        /// 控制盒是否已接入
        /// </summary>
        bool IsDeviceConnected();
    }
}
