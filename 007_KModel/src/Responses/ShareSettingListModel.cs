namespace K.Model.Responses
{
    /// <summary>
    /// 上传云端数据DBmodel
    /// </summary>
    public class ShareSettingListModel
    {
        /// <summary>
        /// Record id of one shared-settings upload.
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 上传下载数据时间
        /// </summary>
        public string upload_time { get; set; }

        /// <summary>
        /// The uploaded settings themselves.
        /// </summary>
        public ShareSettingDataModel setting { get; set; }
    }

    /// <summary>
    /// 上传下载的返回数据Model
    /// </summary>
    public class ShareSettingDataModel
    {

        /// <summary>
        /// Id of the settings body, separate from the list record id.
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 集团号
        /// </summary>
        public string parent_company_no { get; set; }

        /// <summary>
        /// 分支机构编码
        /// </summary>
        public string brh_no { get; set; }

        /// <summary>
        /// POS编码
        /// </summary>
        public string mac_no { get; set; }

        /// <summary>
        /// 服务器类型
        /// </summary>
        public string server_type { get; set; }

        /// <summary>
        /// 收银机名称
        /// </summary>
        public string server_name { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        public string device_type { get; set; }

        /// <summary>
        /// ERP对接版本
        /// </summary>
        public string erp_name { get; set; }

        /// <summary>
        /// 派发模式
        /// </summary>
        public string run_mode { get; set; }

        /// <summary>
        /// 最后一次上传或下载时间注意组长格式判断
        /// </summary>
        public string upload_time { get; set; }

        /// <summary>
        /// 有效天数
        /// </summary>
        public string valid_days { get; set; }

        /// <summary>
        /// 过期时间
        /// </summary>
        public string expire_time { get; set; }

        /// <summary>
        /// 是否过期
        /// </summary>
        public string is_expire { get; set; }

        /// <summary>
        /// 网址地址二编码
        /// </summary>
        public string qr_code { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string desc { get; set; }

        /// <summary>
        /// windows边cs端设置
        /// </summary>
        public string windows_setting { get; set; }

        /// <summary>
        /// android端通用设置 进销存
        /// </summary>
        public string android_setting { get; set; }

        /// <summary>
        /// android端特有设置 收银机
        /// </summary>
        public string android_self_setting { get; set; }

        /// <summary>
        ///  前台特有通用设置
        /// </summary>
        public string front_common_setting { get; set; }

        /// <summary>
        /// 前台特有主题设置
        /// </summary>
        public string theme_type { get; set; }

        /// <summary>
        /// 前台特有营业设置
        /// </summary>
        public string operation_mode { get; set; }

        /// <summary>
        /// Language of the shared settings, like ShowData.lang.
        /// </summary>
        public string lang { get; set; }

    }

    ///<summary>
    /// 前台特有通用设置
    /// </summary>
    public class CommonShareSetting
    {

        /// <summary>
        /// 主题
        /// </summary>
        public string theme { get; set; }
    }
}
