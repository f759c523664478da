using System.Collections.Generic;

namespace K.Service.Dtos.Ai
{
    /// <summary>
    /// AI设备信息
    /// </summary>
    public class DeviceInfoDto
    {
        /// <summary>
        /// 设备编号
        /// </summary>
        public string PosCode { get; set; }
        /// <summary>
        /// 设备序列号/激活码
        /// </summary>
        public string SnCode { get; set; }
        /// <summary>
        /// 租户
        /// </summary>
        public string Tenant { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }
        /// <summary>
        /// 门店名称
        /// </summary>
        public string BranchName { get; set; }
        /// <summary>
        /// 模型版本号
        /// </summary>
        public string EngineVersion { get; set; }
        /// <summary>
        /// 硬件版本号
        /// </summary>
        public string FirmwareVersion { get; set; }
        /// <summary>
        /// SDK版本号
        /// </summary>
        public string SdkVersion { get; set; }
        /// <summary>
        /// 配置表版本号
        /// </summary>
        public string SyncVersion { get; set; }
        /// <summary>
        /// 秤型号
        /// </summary>
        public string DeviceType { get; set; }
        /// <summary>
        /// 显示的设备信息
        /// </summary>
        public List<AiShowInfo> ShowInfos { get; set; }
    }
}
