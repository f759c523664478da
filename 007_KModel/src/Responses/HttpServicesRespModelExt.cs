/*
 * Declares data-holder classes that carry print layouts, printer settings, payments, pay-in slips,
 * permission flags, preset items, and order, store, item and VIP query results. Almost every
 * member is a public auto-property typed string. Numbers, amounts and yes/no flags therefore
 * travel as text, and whoever reads them must parse them. Classes nest through List properties;
 * for example, a PayInDataModel holds PayInModel lines and a PrinterDataModel holds
 * PrinterSettingInfo entries. Only HeaderFooterInfo and PayInRefreshDataModel create their lists
 * in a constructor. Every other list or object property starts as null until something assigns it.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// Describes one element of a printed layout: its kind, its preview and printed text, and its
    /// alignment, font and weight. is_bold and is_double_height are strings, not bool, so an unset
    /// value reads as null rather than false.
    /// </summary>
    public class PrintTemplate
    {
        public string type { get; set; }
        /// <summary>
        /// preview_text_value and text_value are independent properties; setting one never fills
        /// the other.
        /// </summary>
        public string preview_text_value { get; set; }
        public string text_value { get; set; }
        public string text_align { get; set; }
        public string text_font { get; set; }
        public string is_bold { get; set; }
        public string describe_type { get; set; }
        public string weight { get; set; }
        public string is_double_height { get; set; }
    }

    /// <summary>
    /// Pairs a print_name with a bill payload.
    /// </summary>
    public class CookPrint
    {
        public string print_name { get; set; }
        /// <summary>
        /// bill is typed object, so it can hold any shape. Reading it needs a cast or conversion,
        /// and a wrong cast throws InvalidCastException at run time.
        /// </summary>
        public object bill { get; set; }
    }

    /// <summary>
    /// Wraps a ticket's custom header and footer entries as a list of CustomTicket.
    /// </summary>
    public class HeaderFooterInfo
    {
        public List<CustomTicket> header_footer { get; set; }
        /// <summary>
        /// Creating the list here lets a fresh instance be iterated or added to without a null
        /// check. A caller can still assign null to the property afterwards.
        /// </summary>
        public HeaderFooterInfo()
        {
            header_footer = new List<CustomTicket>();
        }
    }

    /// <summary>
    /// One header or footer entry. ticket_type, content and size are free text, so nothing here
    /// limits them to a set of allowed values.
    /// </summary>
    public class CustomTicket
    {
        public string ticket_type { get; set; }
        public string content { get; set; }
        public string size { get; set; }
    }

    /// <summary>
    /// Holds a currency's number, code and name plus change amounts and a pay rate, all as strings.
    /// Any arithmetic on pay_rate or the change amounts must parse them first.
    /// </summary>
    public class CurrencyInfo
    {
        public string currency_no { get; set; }
        public string currency_code { get; set; }
        public string currency_name { get; set; }
        public string cur_change_amt { get; set; }
        public string change_amt { get; set; }
        public string pay_rate { get; set; }

    }

    /// <summary>
    /// is_need_pwd is a string flag rather than a bool, so callers compare text instead of testing
    /// a boolean.
    /// </summary>
    public class CustomPayDataModel
    {
        public string is_need_pwd { get; set; }
        public string message { get; set; }
    }

    /// <summary>
    /// Describes one order-level discount with three name variants (full, short and shown) plus
    /// quick_key and sort. sort is a string, so ordering by it directly is lexical: "10" comes
    /// before "9".
    /// </summary>
    public class OrderDiscountInfo
    {
        public string discount_amt { get; set; }
        public string discount_name { get; set; }
        public string short_discount_name { get; set; }
        public string show_discount_name { get; set; }
        public string discount_no { get; set; }
        public string quick_key { get; set; }
        public string sort { get; set; }
    }

    /// <summary>
    /// Header of a pay-in slip with totals, time fields and a currency code, and its lines in
    /// details. details has no initializer, so it is null until assigned, unlike the list in
    /// PayInRefreshDataModel.
    /// </summary>
    public class PayInDataModel
    {
        public string payable_people { get; set; }
        public string branch { get; set; }
        public string time { get; set; }
        public string trade_date { get; set; }
        /// <summary>
        /// total_amt and total_qty are stored text, not computed from details; nothing here keeps
        /// them in step with the lines.
        /// </summary>
        public string total_amt { get; set; }
        public string total_qty { get; set; }
        public List<PayInModel> details { get; set; }
        public string currency_code { get; set; }
    }

    /// <summary>
    /// One pay-in line, used as the element type of both PayInDataModel.details and
    /// PayInRefreshDataModel.details. PayInConfirmDataModel has a property with the same name,
    /// line_id.
    /// </summary>
    public class PayInModel
    {
        public string line_id { get; set; }
        public string name { get; set; }
        public string qty { get; set; }
        public string amt { get; set; }

    }

    /// <summary>
    /// Wraps a list of PayInPrintModel rows; prints is null until assigned.
    /// </summary>
    public class PayInPrintDataModel
    {
        public List<PayInPrintModel> prints { get; set; }
    }

    /// <summary>
    /// Carries the same layout fields as PrintTemplate plus char_count and text_key, without the
    /// preview text, bold and double-height fields. char_count is text and must be parsed before
    /// numeric use.
    /// </summary>
    public class PayInPrintModel
    {
        public string char_count { get; set; }
        public string describe_type { get; set; }
        public string text_align { get; set; }
        public string text_font { get; set; }
        public string text_key { get; set; }
        public string text_value { get; set; }
        public string type { get; set; }
        public string weight { get; set; }
    }

    /// <summary>
    /// Same totals-plus-lines shape as PayInDataModel, without the people, branch, time, date and
    /// currency fields.
    /// </summary>
    public class PayInRefreshDataModel
    {
        /// <summary>
        /// Starts details as an empty list, so a result with no lines enumerates as zero items
        /// instead of throwing. total_amt and total_qty are not set here and stay null.
        /// </summary>
        public PayInRefreshDataModel()
        {
            details = new List<PayInModel>();
        }
        public string total_amt { get; set; }
        public string total_qty { get; set; }
        public List<PayInModel> details { get; set; }
    }

    /// <summary>
    /// Carries only a line_id string.
    /// </summary>
    public class PayInConfirmDataModel
    {
        public string line_id { get; set; }
    }

    /// <summary>
    /// One row of a payment list, with mixed casing such as Row and Pay_name beside pay_order and
    /// is_dibs. pay_currency_info, pay_ext_info and pay_group_coupon_info are single strings, so
    /// any structure inside them is not modeled here and must be parsed from the text.
    /// </summary>
    public class PayListModel
    {
        public string Row { get; set; }
        public string Pay_name { get; set; }
        public string Pay_name_ext { get; set; }
        public string pay_currency_info { get; set; }
        public string Pay_amt { get; set; }
        public string Pay_src { get; set; }
        public string pay_order { get; set; }
        public string pay_balance { get; set; }
        public string pay_ext_info { get; set; }
        public string is_dibs { get; set; }
        public string pay_group_coupon_info { get; set; }
    }

    /// <summary>
    /// Member recharge data with before-and-current pairs: recharge_amount with
    /// curr_recharge_amount, gift_amount with curr_gift_amount, integral with curr_integral, growth
    /// with curr_growth, and coupons_count with curr_coupons_count. Each pair is two independent
    /// strings; nothing here derives one from the other.
    /// </summary>
    public class PayRechargeVipModel
    {
        public string is_shopping_card { get; set; }
        public string user_id { get; set; }
        public string vip_no { get; set; }
        public string vip_name { get; set; }
        public string telephone { get; set; }
        public string card_number { get; set; }
        public string recharge_amount { get; set; }
        public string curr_recharge_amount { get; set; }
        public string gift_amount { get; set; }
        public string curr_gift_amount { get; set; }
        public string curr_balance { get; set; }
        public string curr_e_change_amount { get; set; }
        public string integral { get; set; }
        public string curr_integral { get; set; }
        public string curr_coupons_count { get; set; }
        public string coupons_count { get; set; }
        public string growth { get; set; }
        public string curr_growth { get; set; }
        public string category_name { get; set; }
        public string category_no { get; set; }
        public string preferential { get; set; }
        public string scene { get; set; }
        /// <summary>
        /// The three benefit lists hold plain strings and are null until assigned, so a reader must
        /// tell null apart from an empty list.
        /// </summary>
        public List<string> other_benefits { get; set; }
        public List<string> pay_benefits { get; set; }
        public List<string> pay_gifts { get; set; }
        public string plus_expired_time { get; set; }
        public string plus_expired_time_desc { get; set; }
        public string plus_preferential { get; set; }


    }

    /// <summary>
    /// status, message and can_cancel are all text; can_cancel is not a bool, so a missing value
    /// reads as null.
    /// </summary>
    public class PayStatusModel
    {
        public string status { get; set; }
        public string message { get; set; }
        public string can_cancel { get; set; }
    }

    /// <summary>
    /// Member payment result: vip of type QueryVipMDetailModel, payment rows in pays, coupons, and
    /// several amount strings. coupon_count is stored apart from coupons, so the two can differ.
    /// Count the list when the actual number of entries matters.
    /// </summary>
    public class PayVipResultModel
    {
        public QueryVipMDetailModel vip { get; set; }
        public List<PayResultDetailModel> pays { get; set; }
        public List<CouponModel> coupons { get; set; }
        /// <summary>
        /// sum_amt, spec_sum_amt, discount_sum_amt and total_amt are four separate strings, and no
        /// relation among them is computed here.
        /// </summary>
        public string sum_amt { get; set; }
        public string spec_sum_amt { get; set; }
        public string discount_sum_amt { get; set; }
        public string total_amt { get; set; }
        public string disable_reasons { get; set; }
        public string is_show_recharge { get; set; }
        public string integral_deduction_rule { get; set; }
        public string can_delete_coupon { get; set; }
        public string plus_type { get; set; }
        public string plus_name { get; set; }
        public string coupon_count { get; set; }//优惠券数量	
        public string recharge_tip { get; set; }
    }

    /// <summary>
    /// One payment row inside PayVipResultModel.pays. disable and count are strings, so the reader
    /// decides how a value such as "0" or "1" is interpreted.
    /// </summary>
    public class PayResultDetailModel
    {
        public string row { get; set; }
        public string pay_no { get; set; }
        public string pay_amt { get; set; }
        public string pay_name { get; set; }
        public string pay_title { get; set; }
        public string pay_balance { get; set; }
        public string pay_balance_desc { get; set; }
        public string disable { get; set; }
        public string count { get; set; }
    }

    /// <summary>
    /// Code and authorization fields held as text; is_proxy is a string flag, not a bool.
    /// </summary>
    public class PosCodeDataModel
    {
        public string pos_code { get; set; }
        public string business_code { get; set; }
        public string is_proxy { get; set; }
        public string auth_name { get; set; }
        public string auth_type { get; set; }
    }

    /// <summary>
    /// Permission flags, each a string rather than a bool. The class declares both Settings and
    /// settings, and both Order_delete and order_delete. C# treats each pair as two distinct
    /// properties with their own storage, so writing one never changes the other. Order_cashbox and
    /// order_cash_box are likewise separate.
    /// </summary>
    public class PowerModel
    {
        //给订单操作用
        public string Order_refund { get; set; }
        public string Order_exchange { get; set; }
        public string Order_cashbox { get; set; }
        public string Order_cashbill { get; set; }
        public string Order_delete { get; set; }
        public string Order_discount { get; set; }
        public string Item_discount { get; set; }
        public string Item_price { get; set; }
        public string Item_gift { get; set; }
        public string Onlineorder { get; set; }
        public string Settings { get; set; }
        public string order_print_previous { get; set; }
        public string order_print_history { get; set; }
        //会员操作用
        public string vip_query { get; set; }
        public string vip_amount { get; set; }
        public string vip_consume { get; set; }
        public string Vip_card { get; set; }
        public string Vip_buy { get; set; }
        public string vip_register { get; set; }
        //报表用
        public string Rpt_order { get; set; }
        public string Rpt_cash { get; set; }
        //订单查询用
        public string Order_query { get; set; }

        /// <summary>
        /// From away_duty down the names are lower case. A reader of Settings or Order_delete sees
        /// nothing written to settings or order_delete.
        /// </summary>
        public string away_duty { get; set; }//交接班全局权限
        public string settings { get; set; }//参数设置
        public string order_delete { get; set; }//删除订单
        public string settle_duty { get; set; }//交班
        public string settle_daily { get; set; }//日结
        public string order_cash_box { get; set; }//开钱箱
        public string batch_inventory { get; set; }//批量库存
        public string change_vip_password { get; set; }//修改会员密码
        public string user_change_password { get; set; }//修改员工密码
    }

    /// <summary>
    /// A single Is_Practice flag held as text.
    /// </summary>
    public class PracticeResultModel
    {
        public string Is_Practice { get; set; }
    }

    /// <summary>
    /// changed is text, not bool, so an unset result reads as null.
    /// </summary>
    public class PreItemAddResultModel
    {
        public string changed { get; set; }
    }

    /// <summary>
    /// Holds change_msg and show_msg as two independent messages.
    /// </summary>
    public class PreOperateModel
    {
        public string change_msg { get; set; }
        public string show_msg { get; set; }
    }

    /// <summary>
    /// Wraps a list of TabInfo, the same element type that PresetItemTabsResultModel.Tabs uses.
    /// </summary>
    public class PresetItemEndTabs
    {
        public List<TabInfo> Tabs { get; set; }
    }

    /// <summary>
    /// max_level and current_level are strings, so compare them numerically only after parsing: as
    /// text, "10" sorts before "2".
    /// </summary>
    public class PresetItemPreviewAddDataModel
    {
        public string is_preset_item_secondary { get; set; }
        public string preset_item_no { get; set; }
        public string max_level { get; set; }
        public string current_level { get; set; }

    }

    /// <summary>
    /// One class node with cls_no, cls_name and higher_cls_no. higher_cls_no is a plain string;
    /// nothing here links it to another LevelInfo instance. list is a string, not a collection.
    /// </summary>
    public class LevelInfo
    {
        public string cls_no { get; set; }
        public string cls_name { get; set; }
        public string higher_cls_no { get; set; }
        public string is_select { get; set; }
        public string list { get; set; }
        public string can_edit { get; set; }
    }

    /// <summary>
    /// One previewed preset item. row and sale_price are strings and need parsing before any
    /// numeric use.
    /// </summary>
    public class PresetPriviewItemInfo
    {
        public string row { get; set; }
        public string name { get; set; }
        public string code { get; set; }
        public string short_code { get; set; }
        public string sale_price { get; set; }
        public string unit { get; set; }
        public string item_no { get; set; }
        public string package { get; set; }
        public string spec { get; set; }
        public string key { get; set; }
        public string is_grade_pop { get; set; }
    }

    /// <summary>
    /// Preset-item settings held as string flags and values. is_preset_item_secondary also appears
    /// on PresetItemPreviewAddDataModel as an independent property.
    /// </summary>
    public class PreSettingModel
    {
        public string preset_item_erp_management { get; set; }
        public string preset_item_scope_disable { get; set; }
        public string is_preset_item_secondary { get; set; }

        public string is_fresh_preset_disable { get; set; }
        public string label_column { get; set; }
        public string preset_item_scope { get; set; }
        public string is_input_search { get; set; }
        public string is_fresh_preset { get; set; }
        public string is_sale_preset { get; set; }
        public string is_preset_item_keyboard { get; set; }
        public string is_show_item_image { get; set; }
        public string is_show_small_font { get; set; }
    }

    /// <summary>
    /// amount and order_id as text plus pay_list of CurrencyModel entries, which stays null until
    /// assigned.
    /// </summary>
    public class PreUnionPayDataModel
    {
        public string amount { get; set; }
        public string order_id { get; set; }
        public List<CurrencyModel> pay_list { get; set; }
    }

    /// <summary>
    /// prints is typed object, unlike PayInPrintDataModel.prints, which is a typed list; code
    /// reading it must cast or convert.
    /// </summary>
    public class PrintDataModel
    {
        public object prints { get; set; }
    }

    /// <summary>
    /// current_setting is a reference separate from the entries in settings. Assigning it neither
    /// adds it to the list nor picks it from the list.
    /// </summary>
    public class PrinterDataModel
    {
        public PrinterSettingInfo current_setting { get; set; }
        public List<PrinterSettingInfo> settings { get; set; }
        /// <summary>
        /// is_share is the only bool in the class, so it defaults to false, while the string flags
        /// beside it default to null.
        /// </summary>
        public bool is_share { get; set; }
        /// <summary>
        /// PrinterSettingInfo also declares is_show_setting_tare and is_show_setting_tax_rate, as
        /// separate properties of each setting.
        /// </summary>
        public string is_show_setting_tare { get; set; }
        public string is_show_setting_tax_rate { get; set; }
    }

    /// <summary>
    /// One printer setting: identity, kind and type, ticket title lines, images, paper width, and
    /// many is_print_* switches held as strings.
    /// </summary>
    public class PrinterSettingInfo
    {
        public string id { get; set; }
        public string name { get; set; }
        public string kind { get; set; }
        public string is_print_order_no { get; set; }
        public string is_print_branch_name { get; set; }
        /// <summary>
        /// top_titles and bottom_titles are lists of plain lines that stay null until assigned.
        /// </summary>
        public List<string> top_titles { get; set; }
        public List<string> bottom_titles { get; set; }
        /// <summary>
        /// image_url and image_position are stored independently of top_image_url and
        /// bottom_image_url below.
        /// </summary>
        public string image_url { get; set; }
        public string image_position { get; set; }

        public string type { get; set; }
        public string paper_width { get; set; }
        public string is_print_line_id { get; set; }
        public string is_print_code { get; set; }
        public string is_print_item_no { get; set; }
        public string is_name_comb_print { get; set; }
        public string is_print_org_price { get; set; }
        public string is_print_discount { get; set; }
        public string is_print_row_discount { get; set; }

        public string is_print_discount_detail { get; set; }
        public string is_print_unit { get; set; }
        /// <summary>
        /// null_row_count and print_count are counts held as text. They must be parsed before
        /// arithmetic, and a non-numeric value makes int.Parse throw FormatException.
        /// </summary>
        public string null_row_count { get; set; }
        public string print_count { get; set; }
        public string is_first_print_goods_only { get; set; }
        public string is_print_sale_no { get; set; }
        public string is_price_qty_comb_print { get; set; }
        public string is_print_zero { get; set; }

        public string is_title_print_branch_name { get; set; }

        public string is_show_custom_header_footer { get; set; }

        public string is_custom_ticket_header_footer { get; set; }

        /// <summary>
        /// header_footer_info is a string, not a HeaderFooterInfo object. Getting the structured
        /// form needs a separate conversion.
        /// </summary>
        public string header_footer_info { get; set; }

        public string is_print_tare { get; set; }

        public string is_print_tax_rate { get; set; }

        public string is_print_tax_amt { get; set; }  
        
        public string is_print_order_tax_amt { get; set; }  
        
        public string is_print_order_no_tax_amt { get; set; }

        //小票顶部图片
        public string top_image_url { get; set; }

        //小票底部图片
        public string bottom_image_url { get; set; }

        //皮重
        public string is_show_setting_tare { get; set; }
        //税率
        public string is_show_setting_tax_rate { get; set; }
    }

    /// <summary>
    /// Pairs a printer name with a template string.
    /// </summary>
    public class PrinterNameDataModel
    {
        public string name { get; set; }
        public string template { get; set; }
    }

    /// <summary>
    /// Order summary with its goods in list. The amount fields are text and are not derived from
    /// list.
    /// </summary>
    public class QueryDetailDataModel
    {
        public string num { get; set; }
        public string time { get; set; }
        public string Operator { get; set; }
        public string total_amount { get; set; }
        public string pay_amount { get; set; }
        public string card_amount { get; set; }
        public List<QueryDetailListModel> list { get; set; }
    }

    /// <summary>
    /// One goods line with name, number, unit and price, all as text.
    /// </summary>
    public class QueryDetailListModel
    {
        public string goods_name { get; set; }
        public string goods_num { get; set; }
        public string goods_unit { get; set; }
        public string goods_price { get; set; }
    }

    /// <summary>
    /// Exchange order result with header totals, payment text lines, item details and a can_refund
    /// string flag.
    /// </summary>
    public class QueryExChangeOrderInfoResultModel
    {
        public string brh_no { get; set; }
        public string cashier_name { get; set; }
        public string pos_no { get; set; }
        public string order_time { get; set; }
        public string total_num { get; set; }
        public string total_discounts { get; set; }
        public string total_amount { get; set; }
        public string vip_rebate_amt { get; set; }
        public string vip_rebate_gift_balance { get; set; }
        /// <summary>
        /// pay_info is a list of lists: the outer list holds groups and each inner list holds
        /// entries. Reaching one entry takes two indexes; for example, pay_info[0][1] is the second
        /// entry of the first group.
        /// </summary>
        public List<List<QueryExChangeOrderPayInfo>> pay_info { get; set; }
        public List<QueryExChangeOrderDetailsInfo> details { get; set; }
        public string can_refund { get; set; }

    }

    /// <summary>
    /// Has the same five fields as QueryOrderDetailPayInfo and QueryStorePayInfo, but it is a
    /// distinct type, so instances cannot be assigned between them.
    /// </summary>
    public class QueryExChangeOrderPayInfo
    {
        public string weight { get; set; }
        public string text_align { get; set; }
        public string type { get; set; }
        public string text_key { get; set; }
        public string text_value { get; set; }
    }

    /// <summary>
    /// Exchange order line. org_price beside price and org_amt beside amt are independent strings;
    /// nothing here computes one from another or from qty.
    /// </summary>
    public class QueryExChangeOrderDetailsInfo
    {

        /// <summary>
        /// line_id
        /// </summary>
        public string line_id { get; set; }
        /// <summary>
        /// item_type
        /// </summary>
        public string item_type { get; set; }
        /// <summary>
        /// item_code
        /// </summary>
        public string item_code { get; set; }
        /// <summary>
        /// item_name
        /// </summary>
        public string item_name { get; set; }
        /// <summary>
        /// item_name_ext
        /// </summary>
        public string item_name_ext { get; set; }
        /// <summary>
        /// item_no
        /// </summary>
        public string item_no { get; set; }
        /// <summary>
        /// item_id
        /// </summary>
        public string item_id { get; set; }
        /// <summary>
        /// unit
        /// </summary>
        public string unit { get; set; }
        /// <summary>
        /// unit_id
        /// </summary> 
        public string unit_id { get; set; }
        /// <summary>
        /// qty
        /// </summary>
        public string qty { get; set; }
        /// <summary>
        /// org_price
        /// </summary>
        public string org_price { get; set; }
        /// <summary>
        /// org_amt
        /// </summary>
        public string org_amt { get; set; }
        /// <summary>
        /// price
        /// </summary>
        public string price { get; set; }
        /// <summary>
        /// amt
        /// </summary>
        public string amt { get; set; }


    }

    /// <summary>
    /// Holds a plu and a list of QueryItemListModel rows, and serves as the base class of
    /// QueryKindPreItemDataModel.
    /// </summary>
    public class QueryItemDataModel
    {
        public string plu { get; set; }
        public List<QueryItemListModel> list { get; set; }
    }

    /// <summary>
    /// Uses PascalCase names, unlike most classes here; Amt, Qty and Sale_Price are text.
    /// </summary>
    public class QueryItemPluResultModel
    {
        public string Amt { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Qty { get; set; }
        public string Sale_Price { get; set; }

    }

    /// <summary>
    /// Inherits plu and list and adds item_cls, so an instance can be used wherever a
    /// QueryItemDataModel is expected.
    /// </summary>
    public class QueryKindPreItemDataModel:QueryItemDataModel
    {
        public List<QueryItemClsListModel> item_cls { get; set; }
    }

    /// <summary>
    /// One item class row; is_preset_item is a string flag.
    /// </summary>
    public class QueryItemClsListModel
    {
        public string item_clsno { get; set; }
        public string row { get; set; }
        public string item_clsname { get; set; }
        public string is_preset_item { get; set; }
    }

    /// <summary>
    /// Item record with identity, class, brand and department numbers and names, type codes,
    /// prices, sale status and stock fields. Org_Price, Sale_Price and new_price are three separate
    /// strings, and which one applies is not decided here.
    /// </summary>
    public class QueryItemListModel
    {
        public string Row { get; set; }
        public string Code { get; set; }
        public string Item_Id { get; set; }
        public string Item_No { get; set; }
        public string Assistant { get; set; }
        public string Name { get; set; }
        public string Short_Name { get; set; }
        public string Short_Code { get; set; }
        public string Spec { get; set; }
        public string Unit_Id { get; set; }
        public string Unit { get; set; }
        public string Package { get; set; }
        public string Item_ClsNo { get; set; }
        public string Item_ClsName { get; set; }
        public string Item_BrdNo { get; set; }
        public string Item_BrdName { get; set; }
        public string Item_DptNo { get; set; }
        public string Item_DptName { get; set; }
        public string Bom_Type { get; set; }
        public string Code_Type { get; set; }
        public string Fresh_Type { get; set; }
        public string Price_Type { get; set; }
        public string Qty_Flag { get; set; }
        public string Reward_Type { get; set; }
        public string Org_Price { get; set; }
        public string Sale_Price { get; set; }
        public string Point { get; set; }
        public string Sale_Status { get; set; }
        public string Sale_Msg { get; set; }
        /// <summary>
        /// This plu belongs to each row and is separate from the plu on QueryItemDataModel.
        /// </summary>
        public string plu { get; set; }
        public string new_price { get; set; }
        public string discount_info { get; set; }
        public string is_preset_item { get; set; }
        public string is_query { get; set; }
        public string key { get; set; }
        /// <summary>
        /// stock_qty, stock_info and stock_error_message are independent strings, so a row can
        /// carry a quantity and an error message together.
        /// </summary>
        public string stock_qty { get; set; }
        public string stock_info { get; set; }
        public string item_unit { get; set; }
        public string stock_error_message { get; set; }

    }

    /// <summary>
    /// One row of an order list; id and order_id are two distinct strings.
    /// </summary>
    public class QueryOrderDataModel
    {
        public string id { get; set; }
        public string order_id { get; set; }
        public string num { get; set; }
        public string transaction_time { get; set; }
        public string transaction_amount { get; set; }
        public string member { get; set; }
        public string Operator { get; set; }
    }

    /// <summary>
    /// Uses the same list-of-lists pay_info shape as the exchange and store results, with goods in
    /// place of details.
    /// </summary>
    public class QueryOrderDetailResultModel
    {
        public string shop_no { get; set; }
        public string cashier_name { get; set; }
        public string pos_no { get; set; }
        public string order_time { get; set; }
        public string memo { get; set; }
        public string total_num { get; set; }
        public string total_discounts { get; set; }
        public string total_amount { get; set; }
        public string vip_rebate_amt { get; set; }
        public string vip_rebate_gift_balance { get; set; }
        /// <summary>
        /// Index pay_info twice, outer group then inner entry, the same way as in
        /// QueryExChangeOrderInfoResultModel.
        /// </summary>
        public List<List<QueryOrderDetailPayInfo>> pay_info { get; set; }
        public List<QueryOrderDetailGoodsInfo> goods { get; set; }
        public string can_refund { get; set; }
        public string print_invoice_msg { get; set; }
        //更改是否显示赠品赠送券信息
        public string is_show_gift_coupon { get; set; }
    }

    public class QueryOrderDetailPayInfo
    {
        public string weight { get; set; }
        public string text_align { get; set; }
        public string type { get; set; }
        public string text_key { get; set; }
        public string text_value { get; set; }
    }

    /// <summary>
    /// single_exchange_integral and sum_exchange_integral are independent strings; the sum is not
    /// computed from quantity here.
    /// </summary>
    public class QueryOrderDetailGoodsInfo
    {
        public string code { get; set; }
        public string item_name { get; set; }
        public string line_id { get; set; }
        public string sales_name { get; set; }
        public string good_name { get; set; }
        public string price { get; set; }
        public string org_price { get; set; }
        public string quantity { get; set; }
        public string total_amount { get; set; }
        public string discounts { get; set; }
        public string good_type { get; set; }
        public string single_exchange_integral { get; set; }
        public string sum_exchange_integral { get; set; }
    }

    /// <summary>
    /// Paged preset item result. Has_Prev, Has_Next, Page and Page_Total are strings, so page math
    /// such as Page + 1 needs parsing first. Tabs holds plain names here, while
    /// PresetItemTabsResultModel holds TabInfo objects.
    /// </summary>
    public class QueryPresetItemResultModel
    {
        public string Has_Prev { get; set; }
        public string Has_Next { get; set; }
        public string Page_Total { get; set; }
        public string Page { get; set; }
        public string Current_Tab { get; set; }
        public List<QueryPresetItemDetails> List { get; set; }
        public List<string> Tabs { get; set; }
        /// <summary>
        /// Tab_Count is stored apart from Tabs and is not derived from its Count.
        /// </summary>
        public string Tab_Count { get; set; }
        public string board_page { get; set; }
    }

    /// <summary>
    /// Holds a single Tab_Name.
    /// </summary>
    public class QueryPresetTabDetails
    {
        public string Tab_Name { get; set; }
    }

    /// <summary>
    /// One preset item entry. remote_image and local_image are two separate image strings for the
    /// same item, and Select is text, not bool.
    /// </summary>
    public class QueryPresetItemDetails
    {
        public string Name { get; set; }
        public string Code { get; set; }
        public string ai_code_new { get; set; }
        public string Short_Code { get; set; }
        public string Sale_Price { get; set; }
        public string Unit { get; set; }
        public string Select { get; set; }
        public string key { get; set; }
        public string amount { get; set; }
        public string is_grade_pop { get; set; }

        public string remote_image { get; set; }
        public string local_image { get; set; }       
    }

    /// <summary>
    /// Paged tab list with the same paging fields as QueryPresetItemResultModel, except that its
    /// current tab property is spelled current_tab in lower case.
    /// </summary>
    public class PresetItemTabsResultModel
    {
        public string Has_Prev { get; set; }
        public string Has_Next { get; set; }
        public string Page_Total { get; set; }
        public string Page { get; set; }
        public List<TabInfo> Tabs { get; set; }
        public string current_tab { get; set; }
    }

    /// <summary>
    /// can_edit is a string flag; LevelInfo has its own can_edit property.
    /// </summary>
    public class TabInfo
    {
        public string tab_no { get; set; }
        public string tab_name { get; set; }
        public string can_edit { get; set; }
    }

    /// <summary>
    /// Wraps a list of QuerySalesListModel entries, null until assigned.
    /// </summary>
    public class QuerySalesDataModel
    {
        public List<QuerySalesListModel> list { get; set; }
    }

    /// <summary>
    /// Holds an id and a name.
    /// </summary>
    public class QuerySalesListModel
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// Stored-value order result with subtotal, received, dibs and current totals, payment text
    /// lines, and per-line details.
    /// </summary>
    public class QueryStoreInfoResultModel
    {
        public string brh_no { get; set; }
        public string vip_no { get; set; }
        public string vip_name { get; set; }
        public string vip_telephone { get; set; }
        public string branch_name { get; set; }
        public string cashier_no { get; set; }
        public string cashier_name { get; set; }
        public string pos_no { get; set; }
        public string order_time { get; set; }
        /// <summary>
        /// The four *_amount_total strings are not summed from details here.
        /// </summary>
        public string sub_amount_total { get; set; }
        public string received_amount_total { get; set; }
        public string dibs_amount_total { get; set; }
        public string current_amount_total { get; set; }
        public string dibs_amount { get; set; }
        public string total_num { get; set; }
        public string total_discounts { get; set; }
        public string total_amount { get; set; }
        public string vip_rebate_amt { get; set; }
        public string vip_rebate_gift_balance { get; set; }
        public List<List<QueryStorePayInfo>> pay_info { get; set; }
        /// <summary>
        /// Each details entry carries its own sub_amount, received_amount, dibs_amount and
        /// current_amount.
        /// </summary>
        public List<QueryStoredetailsInfo> details { get; set; }
        public string can_refund { get; set; }
        public string memo { get; set; }
    }

    public class QueryStorePayInfo
    {
        public string weight { get; set; }
        public string text_align { get; set; }
        public string type { get; set; }
        public string text_key { get; set; }
        public string text_value { get; set; }
    }

    /// <summary>
    /// Stored-value line that keeps a p_name and p_code pair and a name and code pair as separate
    /// fields.
    /// </summary>
    public class QueryStoredetailsInfo
    {
        public string line_id { get; set; }
        public string sheet_no { get; set; }
        public string sub_amount { get; set; }
        public string received_amount { get; set; }
        public string dibs_amount { get; set; }
        public string current_amount { get; set; }
        public string p_name { get; set; }
        public string p_code { get; set; }
        public string name { get; set; }
        public string code { get; set; }
        public string price { get; set; }
        public string qty { get; set; }
        public string amount { get; set; }
        public string memo { get; set; }
    }

    /// <summary>
    /// amount and total_amount are separate strings and are not computed from orders.
    /// </summary>
    public class QueryVipCreditModel
    {
        public string vip_no { get; set; }
        public string amount { get; set; }
        public string total_amount { get; set; }
        public List<CreditOrderModel> orders { get; set; }
    }

    /// <summary>
    /// One credit order with sheet number, sale date and three amounts, all text.
    /// </summary>
    public class CreditOrderModel
    {
        public string sheet_no { get; set; }
        public string sale_date { get; set; }
        public string sub_amount { get; set; }
        public string received_amount { get; set; }
        public string dibs_amount { get; set; }
    }

    /// <summary>
    /// Uses camelCase cardNumber beside lower-case fields. integral and balance are text, and list
    /// holds QueryVipListModel vouchers.
    /// </summary>
    public class QueryVipDataModel
    {
        public string cardNumber { get; set; }
        public string name { get; set; }
        public string phone { get; set; }
        public string type { get; set; }
        public string integral { get; set; }
        public string balance { get; set; }
        public List<QueryVipListModel> list { get; set; }
    }

    /// <summary>
    /// expirationDate is a string, so turning it into a DateTime depends on whatever format the
    /// text has.
    /// </summary>
    public class QueryVipListModel
    {
        public string voucherName { get; set; }
        public string desc { get; set; }
        public string expirationDate { get; set; }
    }

    /// <summary>
    /// The ic_card_info property has the same name as its type, which C# allows.
    /// </summary>
    public class QueryVipMDataModel
    {
        public ic_card_info ic_card_info { get; set; }

        /// <summary>
        /// total_count is an int, so it defaults to 0 when unset. It is separate from vips.Count,
        /// and the two can differ, for example 50 here with 10 entries in vips.
        /// </summary>
        public int total_count { get; set; }

        public string vip_quick_identify { get; set; }

        public List<QueryVipMListModel> vips { get; set; }
    }
}
