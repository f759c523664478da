using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 银联设置返回数据
    /// </summary>
    public class UnionPaySettingDataModel
    {
        /// <summary>
        /// 设置信息
        /// </summary>
        public UnionPaySettingInfo setting { get; set; }
        /// <summary>
        /// 是否升级上去的数据
        /// </summary>
        public string is_new { get; set; }
        /// <summary>
        /// 1 表示易宝模式  2支付通模式
        /// </summary>
        public string mode { get; set; }

        /// <summary>
        /// 开启扩展支付的编码列表
        /// </summary>
        public List<string> open_nos { get; set; }

        /// <summary>
        /// 设置提示信息
        /// </summary>
        public string setting_message { get; set; }

        /// <summary>
        /// 拓展支付方式
        /// </summary>
        public List<UnionPayArgsData> union_pay_args { get; set; }

    }
    /// <summary>
    /// 银联设置信息
    /// </summary>
    public class UnionPaySettingInfo
    {
        /// <summary>
        /// The data list starts empty, so callers can add to it without a null check.
        /// </summary>
        public UnionPaySettingInfo()
        {
            union_pay_data = new List<UnionPayData>();
        }
        /// <summary>
        /// 银联支付方式
        /// </summary>
        public string no { get; set; }

        /// <summary>
        /// 银联串口
        /// </summary>
        public string port { get; set; }

        /// <summary>
        /// 是否打印银联交易小票
        /// </summary>
        public string is_print_bill { get; set; }

        /// <summary>
        /// 是否支持本地退货 1本地，0跨网
        /// </summary>
        public string local_only { get; set; }

        /// <summary>
        /// 非快速退款换货模式
        /// </summary>
        public string not_quick_return { get; set; }

        /// <summary>
        /// 银联明细模式
        /// </summary>
        public string mis_flow_mode_open { get; set; }

        /// <summary>
        /// 对应的内容
        /// </summary>
        public List<UnionPayData> union_pay_data { get; set; }
    }

    /// <summary>
    /// 银联相关数据回显
    /// </summary>
    public class UnionPayArgsData
    {
        /// <summary>
        /// 银联支付方式
        /// </summary>
        public string no { get; set; }

        /// <summary>
        /// 银联支付名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// data数据
        /// </summary>
        public List<UnionPayData> data { get; set; }
    }

    /// <summary>
    /// 银联回显的数据
    /// </summary>
    public class UnionPayData
    {
        /// <summary>
        /// 键
        /// </summary>
        public string key { get; set; }
        /// <summary>
        /// 名
        /// </summary>
        public string value { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 是否文件路径
        /// </summary>
        public string is_file_path { get; set; }

        /// <summary>
        /// 工具键
        /// </summary>
        public string tool_key { get; set; }

        /// <summary>
        /// 是否不允许访问,secret_id、secret_key要求输入时进行加密，如果is_no_encrypt返回true则不进行加密
        /// </summary>
        public string is_no_encrypt { get; set; }
        /// <summary>
        /// 是否参数非必填 ,必填为Y  选填为N
        /// </summary>
        public string is_optional { get; set; }
        /// <summary>
        /// 提示信息(optional为Y类才有提示文本)
        /// </summary>
        public string show_tip { get; set; }
        /// <summary>
        /// 是否隐藏(true则前台不展示)
        /// </summary>
        public string is_hide { get; set; }

    }
}
