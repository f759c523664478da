namespace K.Model.Responses
{
    /// <summary>
    /// Describes one AI scale terminal. sync is text; its comment names only the value 2 (syncing),
    /// so other values should not be assumed.
    /// </summary>
    public class AIDeviceInfoModel
    {
        /// <summary>
        /// 终端机号
        /// </summary>
        public string clientID { get; set; }

        /// <summary>
        /// 终端名称
        /// </summary>
        public string clientName { get; set; }

        /// <summary>
        /// AI引擎版本
        /// </summary>
        public string engine { get; set; }

        /// <summary>
        /// 固件版本
        /// </summary>
        public string firmware { get; set; }

        /// <summary>
        /// AISDK版本
        /// </summary>
        public string sdk { get; set; }

        /// <summary>
        /// 设备SN码
        /// </summary>
        public string sn { get; set; }

        /// <summary>
        /// 同步状态 2-同步中，
        /// </summary>
        public string sync { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        public string deviceType { get; set; }
    }
}
