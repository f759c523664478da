/*
 * Response payload describing the customer, the ERP product and version, merchant and shop, the
 * POS, and the signed-in operator. Every field is a string named as its JSON key, so a key like
 * erp_shop_id maps straight onto the property of that name.
 */
namespace K.Model.Responses
{
    public class XddDataModel
    {
        public string cust_id { get; set; }//data中,客户号,入网试运行时,送客户端序列号给xdd
        public string cust_type_id { get; set; }//客户类型
        public string erp_version { get; set; }//erp版本
        public string erp_product_type { get; set; }//产品标识代码
        public string merchant_id { get; set; }//ERP客户号
        public string erp_merchant_desc { get; set; }//ERP客户名称
        public string erp_shop_id { get; set; }//ERP商店码
        public string erp_shop_desc { get; set; }//ERP商店名称
        public string erp_shop_type { get; set; }//ERP商店类型
        public string pos_id { get; set; }//POS机码
        public string erp_client_type { get; set; }//ERP产品类型
        public string pos_type { get; set; }//POS机类型代码
        public string erp_product_no { get; set; }//ERP客户端机构码
        public string merchant_cust_id { get; set; }//xdd客户端码
        public string erp_xq_shop_id { get; set; }//xdd总店码
        public string oper_no { get; set; }//手工签到的操作员工号
        public string oper_name { get; set; }//手工签到的操作员名称
    }
}
