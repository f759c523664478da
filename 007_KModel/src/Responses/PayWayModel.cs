using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// Payment method option. child_pay nests the same shape for coupon sub-methods, so this tree
    /// can be several levels deep.
    /// </summary>
    public class PayWayModel
    {
        /// <summary>
        /// 支付方式编码
        /// </summary>
        public string pay_no { get; set; }
        /// <summary>
        /// 支付方式名称
        /// </summary>
        public string pay_name { get; set; }
        /// <summary>
        /// 是否会员结算
        /// </summary>
        public string is_vip { get; set; }
        /// <summary>
        /// 1密码 2扫会员码会员支付
        /// </summary>
        public string vip_pay_mode { get; set; }
        /// <summary>
        /// 会员储值密码
        /// </summary>
        public string vip_pay_pwd { get; set; }
        /// <summary>
        /// 是否自定义支付方式
        /// </summary>
        public string is_customize { get; set; }
        /// <summary>
        /// 是否定制支付方式，1是
        /// 卡券使用方式 1 扫码 2 输入 ，目前包含附加在自定义支付下方的礼券类型
        /// </summary>
        public string is_card_ticket_number { get; set; }

        /// <summary>
        /// Custom payment type code, passed through as is.
        /// </summary>
        public string custom_pay_type { get; set; }

        /// <summary>
        /// 只允许扫码支付： 1：是， 0：否
        /// </summary>
        public string is_only_scan { get; set; }

        /// <summary>
        /// 快捷支付 1:开启 0:关闭
        /// </summary>
        public string quick_key { get; set; }

        /// <summary>
        /// 是否礼券，1是
        /// </summary>
        public string is_coupon { get; set; }
        /// <summary>
        /// 是否需要管理权限，1:是
        /// </summary>
        public string is_coupon_manage { get; set; }

        /// <summary>
        /// 子支付方式，（用于礼券）返回结构参考pay_ways的子集结构，结构和Pay_ways相同
        /// </summary>
        public List<PayWayModel> child_pay { get; set; }
    }
}
