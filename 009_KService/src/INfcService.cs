using K.Service.Dtos.Nfc;
using System;


namespace K.Service
{
    /// <summary>
    /// Contract for the control box that starts and stops item service; Connect takes the box type,
    /// and GetConnectedNfcType reports which type is connected.
    /// </summary>
    public interface INfcService
    {
        /// <summary>
        /// 连接控制盒
        /// </summary>
        void Connect(string nfcType);

        /// <summary>
        /// 初始化
        /// </summary>
        void Init();

        /// <summary>
        /// 监听控制盒SN码
        /// </summary>
        void SetSN(Action<string> callback);

        /// <summary>
        /// 发送选择物品指令
        /// </summary>
        /// <param name="serviceParam"></param>
        NfcStartServiceDto StartService(NfcStartServiceParam serviceParam);
        
        
        /// <summary>
        /// Takes the same parameter as StartService but returns nothing, so callers get no
        /// NfcStartServiceDto back from this call.
        /// </summary>
        void StartCustomerService(NfcStartServiceParam serviceParam);

        /// <summary>
        /// 发送关闭物品指令
        /// </summary>
        void CloseService(string traceId = null, Action callback = null);
        

        /// <summary>
        /// 启用nfc服务
        /// </summary>
        /// <param name="isOpen"></param>
        void Open(bool isOpen);
        /// <summary>
        /// 获取nfc服务状态
        /// </summary>
        /// <returns></returns>
        bool IsOpen();

        /// <summary>
        /// Reports the type string of the connected control box.
        /// </summary>
        string GetConnectedNfcType();

        /// <summary>
        /// 远程更新控制盒
        /// </summary>
        void DownloadServer();
    }
}
