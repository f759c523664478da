/*
 * Response shapes for the print-settings screen, the grouped settings reply and the settlement
 * report. SettlementDataModel carries a list of daily settlements plus one duty settlement. Each
 * of those is a SettlementDutyModel split into sale, vip_charge and extra_income sections. Every
 * section repeats a title, totals and three payment lists, and each payment entry may point to a
 * SettlementSalePayDetailModel. All scalar values are strings, so callers parse amounts and flags
 * themselves, and none of these types holds logic or checks its contents.
 */
using K.Model.Requests;
using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 打印设置界面显示数据
    /// </summary>
    public class ShowPrintSettingData
    {

        /// <summary>
        /// 打印间隔时间
        /// </summary>
        public string print_interval { get; set; }

        /// <summary>
        /// 二维码编码方式
        /// </summary>
        public string text_print { get; set; }

        /// <summary>
        /// 是否打印取单号
        /// </summary>
        public string print_pick_order { get; set; }

        /// <summary>
        /// From here down the field set matches SetPrinterSettingDataModel, but the two types are
        /// separate, so a field added to one does not appear in the other.
        /// </summary>
        public string print_saleman_and_group { get; set; }

        /// <summary>
        /// is_show_print_detail_big_font and is_print_detail_big_font are distinct strings, and the
        /// model does not tie one to the other.
        /// </summary>
        public string is_show_print_detail_big_font { get; set; }

        public string is_print_detail_big_font { get; set; }
    }

    /// <summary>
    /// 相关设置返回数据
    /// </summary>
    public class SettingModel
    {
        /// <summary>
        /// 称重设置
        /// </summary>
        public SettingWeightInfoModel Weigh { get; set; }

        /// <summary>
        /// 会员设置
        /// </summary>
        public CardSettingModel Card { get; set; }

        /// <summary>
        /// 多媒体设置
        /// </summary>
        public DisplayInfo cust_dispay { get; set; }

        /// <summary>
        /// 视频设备信息
        /// </summary>
        public VideoSupInfo video_device { get; set; }

        /// <summary>
        /// 扫码设备信息
        /// </summary>
        public ScanInfo scan_device { get; set; }

        /// <summary>
        /// 订单设置
        /// </summary>
        public OrderInfoModel order { get; set; }

        /// <summary>
        /// A plain error string next to the nested setting objects; it stays null unless a response
        /// fills it.
        /// </summary>
        public string apply_share_setting_err { get; set; }

        /// <summary>
        /// 营业模式
        /// </summary>
        public string operation_mode { get; set; }

        /// <summary>
        /// 主题类型
        /// </summary>
        public string theme_type { get; set; }

        /// <summary>
        /// 是否预览界面显示收银员商品照片
        /// </summary>
        public string is_show_item_image { get; set; }
        /// <summary>
        /// 是否收银界面显示收银员商品简码显示
        /// </summary>
        public string is_show_small_font { get; set; }
    }
    /// <summary>
    /// 抹零信息
    /// </summary>
    public class OrderInfoModel
    {
        /// <summary>
        /// 是否开启抹零功能
        /// </summary>
        public string is_open_round_up { get; set; }
    }

    /// <summary>
    /// Weighing options as flat strings. SettingModel.Weigh is typed SettingWeightInfoModel
    /// instead, so this type is not reached through SettingModel.
    /// </summary>
    public class SettingWeightResultModel
    {
        /// <summary>
        /// 是否开启连续称重
        /// </summary>
        public string is_continuous_weighing { get; set; }
        /// <summary>
        /// 自动抹零
        /// </summary>
        public string is_round_up { get; set; }
        /// <summary>
        /// 连续称重不允许操作原因
        /// </summary>
        public string continuous_weighing_disable { get; set; }

        public string is_kg_switch { get; set; }

        /// <summary>
        /// 是否开启称重频次功能
        /// </summary>
        public string weigh_frequency { get; set; }

        /// <summary>
        /// 是否开启超重提示
        /// </summary>
        public string is_weigh_load_warn { get; set; }
    }


    /// <summary>
    /// 点击设置参数方式预结算返回用的model
    /// </summary>
    public class SettlementDataModel
    {
        /// <summary>
        /// Holds one entry per daily settlement, while duty_settlement holds a single report of the
        /// same type.
        /// </summary>
        public List<SettlementDutyModel> daily_settlement { get; set; }

        public SettlementDutyModel duty_settlement { get; set; }

        /// <summary>
        /// 日结是否开钱箱
        /// </summary>
        public string open_cash_box { get; set; }

        /// <summary>
        /// 要打印的字段
        /// </summary>
        public object prints { get; set; }
    }
    /// <summary>
    /// 预结算DBmodel
    /// </summary>
    public class SettlementDutyModel
    {
        /// <summary>
        /// Sale, vip_charge and extra_income are separate sections with their own totals and
        /// payment lists; nothing here sums them into total_amt.
        /// </summary>
        public SettlementSaleModel sale { get; set; }

        public SettlementVipModel vip_charge { get; set; }

        public SettlementExtraModel extra_income { get; set; }

        /// <summary>
        /// Totals are strings, so any arithmetic needs parsing first, and an absent value stays
        /// null.
        /// </summary>
        public string total_amt { get; set; }
        public string total_num { get; set; }
        public string cashier_no { get; set; }

        public string cashier_name { get; set; }

        public string pos_no { get; set; }

        public string branch_no { get; set; }

        public string branch_name { get; set; }

        public string on_date { get; set; }

        public string pay_in_amt { get; set; }
        public string settle_type { get; set; }

        public string title { get; set; }

        /// <summary>
        /// 打印时间
        /// </summary>
        public string print_time { get; set; }

        /// <summary>
        /// 是否打印单头单尾等信息
        /// </summary>
        public BillSettingModel Bill_setting { get; set; }

        /// <summary>
        /// 币种币值
        /// </summary>
        public string currency_code { get; set; }

    }

    /// <summary>
    /// 零售相关的交款信息
    /// </summary>
    public class SettlementExtraModel
    {
        public string title { get; set; }

        public string total_amt { get; set; }

        public string total_num { get; set; }

        public string pay_in_amt { get; set; }

        /// <summary>
        /// pays, not_pay_in_pays and pay_in_pays hold the same entry type, and the model keeps no
        /// rule linking their contents or totals.
        /// </summary>
        public List<SettlementExtraPayModel> pays { get; set; }

        public List<SettlementExtraPayModel> not_pay_in_pays { get; set; }
        public List<SettlementExtraPayModel> pay_in_pays { get; set; }
    }
    /// <summary>
    /// 支付model
    /// </summary>
    public class SettlementExtraPayModel
    {
        /// <summary>
        /// SettlementExtraPayModel, SettlementSalePayModel and SettlementVipPayModel have identical
        /// members but are unrelated types, so a change to one must be repeated in the others.
        /// </summary>
        public string pay_name { get; set; }

        public string pay_no { get; set; }

        public string pay_amt { get; set; }

        /// <summary>
        /// detail may be null, and is_show_detail is a separate string that is not checked against
        /// it.
        /// </summary>
        public SettlementSalePayDetailModel detail { get; set; }

        public string is_show_detail { get; set; }

    }

    /// <summary>
    /// 零售相关的交款信息
    /// </summary>
    public class SettlementSaleModel
    {
        public string title { get; set; }

        public string total_amt { get; set; }

        public string total_num { get; set; }

        public string pay_in_amt { get; set; }
        /// <summary>
        /// Sale, return and exchange each come as an amount string and a count string.
        /// </summary>
        public string sale_amt { get; set; }
        public string sale_num { get; set; }

        public string return_amt { get; set; }

        public string return_num { get; set; }
        public string exchange_amt { get; set; }
        public string exchange_num { get; set; }

        public List<SettlementSalePayModel> pays { get; set; }
        public List<SettlementSalePayModel> not_pay_in_pays { get; set; }
        public List<SettlementSalePayModel> pay_in_pays { get; set; }
    }

    /// <summary>
    /// 会员支付model
    /// </summary>
    public class SettlementSalePayModel
    {
        public string pay_name { get; set; }

        public string pay_no { get; set; }

        public string pay_amt { get; set; }

        public SettlementSalePayDetailModel detail { get; set; }

        public string is_show_detail { get; set; }
    }
    /// <summary>
    /// 会员扣优惠余额
    /// </summary>
    public class SettlementSalePayDetailModel
    {
        /// <summary>
        /// Detail figures shared by all three payment entry types.
        /// </summary>
        public string sum_amt { get; set; }
        public string total_amt { get; set; }
        /// <summary>
        /// Initialised to an empty string, so an unset total_qty reads as "" while sum_amt and
        /// total_amt read as null.
        /// </summary>
        public string total_qty { get; set; } = "";
    }

    /// <summary>
    /// VIP section: the common section fields plus amount/count pairs for recharge, refund_card and
    /// credit.
    /// </summary>
    public class SettlementVipModel
    {

        public string title { get; set; }

        public string total_amt { get; set; }

        public string total_num { get; set; }

        public string pay_in_amt { get; set; }

        public List<SettlementVipPayModel> pays { get; set; }


        public List<SettlementVipPayModel> not_pay_in_pays { get; set; }
        public List<SettlementVipPayModel> pay_in_pays { get; set; }

        /// <summary>
        /// Each pair is two independent strings, an amount and a count, with no shared type.
        /// </summary>
        public string recharge_amt { get; set; }
        public string recharge_num { get; set; }

        public string refund_card_amt { get; set; }
        public string refund_card_num { get; set; }

        public string credit_amt { get; set; }
        public string credit_num { get; set; }
    }


    /// <summary>
    /// 执行用会员支付model
    /// </summary>
    public class SettlementVipPayModel
    {
        public string pay_name { get; set; }

        public string pay_no { get; set; }

        public string pay_amt { get; set; }

        public SettlementSalePayDetailModel detail { get; set; }

        public string is_show_detail { get; set; }
    }

}
