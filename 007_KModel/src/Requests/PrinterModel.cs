/*
 * Receipt printer settings request: paper width, copy count, blank lines after the footer, top,
 * bottom and position images, printer id, name and kind, and many toggles for columns such as item
 * code, original price, discounts, tax, unit and branch name. Every value is a string, counts and
 * toggles included, so the receiver parses them. Some fields carry an explicit null initializer
 * and others do not, but both start null.
 */
namespace K.Model.Requests
{
    /// <summary>
    /// The explicit = null initializers change nothing at run time, because an unset string
    /// property is already null. For example, a request that sets only token, operate and
    /// paper_width leaves print_count and every toggle null, so the receiver sees null or a missing
    /// key for each field the caller did not set.
    /// </summary>
    public class PrinterModel
    {
        //token标识
        public string token { get; set; }

        //操作标识
        public string operate { get; set; }

        //纸张宽度
        public string paper_width { get; set; }

        //打印线路编号
        public string is_print_line_id { get; set; }

        //是否打印商品代码
        public string is_print_code { get; set; }

        //是否打印商品货号
        public string is_print_item_no { get; set; }

        //商品名称和规格组合打印
        public string is_name_comb_print { get; set; }

        //是否打印原价
        public string is_print_org_price { get; set; }

        //是否打印商品折扣
        public string is_print_discount { get; set; }

        //是否打印行折扣
        public string is_print_row_discount { get; set; }

        //尾部打字后，要走的空行数
        public string null_row_count { get; set; }

        //打印的份数
        public string print_count { get; set; }

        //是否[预览]
        public string is_preview { get; set; } = null;

        //单据类型给公司打印、给顾客打印、给仓库打印
        public string type { get; set; } = null;

        //打印图片地址
        public string image_url { get; set; } = null;

        //打印图片位置
        public string image_position { get; set; } = null;

        //打印单据编号
        public string is_print_order_no { get; set; }

        //打印门店名称
        public string is_print_branch_name { get; set; }

        //打印单位
        public string is_print_unit { get; set; }

        //打印机id
        public string id { get; set; } = null;

        //打印机名称
        public string name { get; set; } = null;

        //打印机类型1开票打印机2后厨打印机
        public string kind { get; set; } = null;

        //打印商品编号
        public string is_print_sale_no { get; set; }

        //是否价格和数量组合打印
        public string is_price_qty_comb_print { get; set; }

        //是否打印零售价为零的商品
        public string is_print_zero { get; set; }

        //抬头打印门店名
        public string is_title_print_branch_name { get; set; }

        //true 自定义小票页头页尾
        public string is_custom_ticket_header_footer { get; set; }

        //页头页尾信息
        public string header_footer_info { get; set; }

        //是否打印皮重
        public string is_print_tare { get; set; }

        //是否打印税率
        public string is_print_tax_rate { get; set; }

        //是否打印税率金额
        public string is_print_tax_amt { get; set; }

        //是否打印订单不含税金额和含税金额
        public string is_print_order_tax_amt { get; set; }

        //是否打印订单不含税金额
        public string is_print_order_no_tax_amt { get; set; }

        //打印图片地址
        public string top_image_url { get; set; } = null;

        //打印图片地址
        public string bottom_image_url { get; set; } = null;

        //是否硬件设置界面显示皮重
        public string is_show_setting_tare { get; set; } = null;

        //是否硬件设置界面显示税率
        public string is_show_setting_tax_rate { get; set; } = null;
    }
}
