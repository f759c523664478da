using System;
using System.Collections.Generic;

namespace K.Service
{
    /// <summary>
    /// IC 卡读卡器服务：初始化端口参数、打开/关闭设备、读卡与写卡
    /// </summary>
    public interface ICardDeviceService
    {
        /// <summary>
        /// 设备类型的默认端口参数（CardCom 等）
        /// </summary>
        Dictionary<string, string> GetDefaultArgs(string deviceType);

        void Init(Dictionary<string, string> args);

        /// <summary>
        /// 打开设备失败的原因
        /// </summary>
        string OpenErrorMsg { get; set; }

        /// <summary>
        /// 检测设备，返回设备信息（CardResultDataModel，RetCode 为 "1" 表示连接成功）
        /// </summary>
        object SetupCard(Dictionary<string, string> args);

        void Open();

        void Close();

        bool OpenAfter();

        bool CloseAfter();

        bool ReadAfter();

        /// <summary>
        /// 读卡，结果经回调返回：result 为卡号，message 为错误信息
        /// </summary>
        void Read(Action<Dictionary<string, string>> callback);

        bool Write(string cardNo, ref string msg);

        void RestCard();

        /// <summary>
        /// 中断正在进行的读卡
        /// </summary>
        void BreakOperate();
    }
}
