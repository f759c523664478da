namespace Km_CardLibrary.KmCardAll
{
    /// <summary>
    /// 卡操作参数：端口、密码、读写内容及返回信息
    /// </summary>
    public class KmCardParm
    {
        /// <summary>
        /// 返回信息（失败原因）
        /// </summary>
        public string Message { get; set; } = "";

        /// <summary>
        /// 是否检查卡及密码
        /// </summary>
        public bool CheckPwd { get; set; }

        /// <summary>
        /// 客户库密码
        /// </summary>
        public string PassWord { get; set; } = "ffffff";

        /// <summary>
        /// 写卡内容
        /// </summary>
        public string InputValule { get; set; } = "";

        /// <summary>
        /// 读卡内容
        /// </summary>
        public string OutValule { get; set; } = "";

        /// <summary>
        /// 操作类型：ReadCard、InitCardTest、CheckPwd、CscPwd 等
        /// </summary>
        public string OperType { get; set; } = "";

        /// <summary>
        /// 动态库所在目录
        /// </summary>
        public string SysDir { get; set; } = "";

        /// <summary>
        /// 读卡方案（"1" 时密码按原字节下发）
        /// </summary>
        public string ReadPlan { get; set; } = "";

        /// <summary>
        /// 端口：含 com 为串口，否则 USB
        /// </summary>
        public string CscCom { get; set; } = "usb";

        /// <summary>
        /// 波特率
        /// </summary>
        public int BoundRate { get; set; } = 9600;
    }
}
