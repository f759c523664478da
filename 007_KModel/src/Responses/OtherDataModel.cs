namespace K.Model.Responses
{
    /// <summary>
    /// 其它设备
    /// </summary>
    public class OtherDeviceDataModel
    {
        /// <summary>
        /// 客显
        /// </summary>
        public DisplayInfo cust_display { get; set; }
        /// <summary>
        /// 视频采集设备
        /// </summary>
        public VideoSupInfo video_device { get; set; }
        /// <summary>
        /// 扫码枪
        /// </summary>
        public ScanInfo scan_device { get; set; }
        /// <summary>
        /// 支付宝闪付射频卡
        /// </summary>
        public AlipayNfcInfo alipay_nfc { get; set; }
    }

    /// <summary>
    /// 客显
    /// </summary>
    public class DisplayInfo
    {
        /// <summary>
        /// 是否开启客显 1 是 其他 不启用
        /// </summary>
        public string is_open { get; set; }
        /// <summary>
        /// 是否动态改价
        /// </summary>
        public string is_dynamic_price { get; set; }
        /// <summary>
        /// 是否开启钱箱
        /// </summary>
        public string is_open_cash_box { get; set; }
        /// <summary>
        /// 客显类型
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 端口
        /// </summary>
        public string port { get; set; }
        /// <summary>
        /// 展示信息
        /// </summary>
        public string display_info { get; set; }
    }

    /// <summary>
    /// 扫码枪
    /// </summary>
    public class ScanInfo
    {
        /// <summary>
        /// 是否开启扫码枪 "1"启用,其他不启用 
        /// </summary>
        public string is_open { get; set; }
        /// <summary>
        /// 端口 
        /// </summary>
        public string port { get; set; }
        /// <summary>
        /// QCOM Serial
        /// 波特率
        /// </summary>
        public string baudRate { get; set; }
        /// <summary>
        /// 奇偶校验
        /// </summary>
        public string parity { get; set; }
        /// <summary>
        /// 数据位
        /// </summary>
        public string dataBits { get; set; }
        /// <summary>
        /// 停止位
        /// </summary>
        public string stopBits { get; set; }
    }

    /// <summary>
    /// 视频采集设备
    /// </summary>
    public class VideoSupInfo
    {
        /// <summary>
        /// 视频采集设备编号
        /// </summary>
        public string video_device_no { get; set; }
        /// <summary>
        /// 视频采集设备名称
        /// </summary>
        public string video_device_name { get; set; }
        /// <summary>
        /// 视频采集设备IP
        /// </summary>
        public string video_device_ip { get; set; }
        /// <summary>
        /// 视频采集设备端口
        /// </summary>
        public string video_device_port { get; set; }
        /// <summary>
        /// 视频采集设备秘钥
        /// </summary>
        public string video_device_code { get; set; }
    }

    /// <summary>
    /// 支付宝闪付射频卡
    /// </summary>
    public class AlipayNfcInfo
    {
        /// <summary>
        /// 是否开启投币 1是
        /// </summary>
        public string is_open { get; set; }
    }
}
