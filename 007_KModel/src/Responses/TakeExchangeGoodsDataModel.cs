using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 外卖换货商品
    /// </summary>
    public class TakeExchangeGoodsDataModel
    {
        /// <summary>
        /// 商品数据
        /// </summary>
        public List<TakeExchangeGoods> item_list { get; set; }
    }

    /// <summary>
    /// Item from a takeout exchange, with the specs it can be exchanged for. It inherits every line
    /// field from TakeExchangeGoodsEntyty.
    /// </summary>
    public class TakeExchangeGoods: TakeExchangeGoodsEntyty
    { 
        /// <summary>
        /// 一级换货规格
        /// </summary>
        public List<TakeExchangeGoodsEntyty> change_item_list { get; set; }
    }

    /// <summary>
    /// Search result built on the same base, whose children are listed in item_list.
    /// </summary>
    public class TakeSearchGoods: TakeExchangeGoodsEntyty
    {
        /// <summary>
        /// 一级规格
        /// </summary>
        public List<TakeExchangeGoodsEntyty> item_list { get; set; }
    }

    /// <summary>
    /// Shared line fields. qty is an int, while every other amount here is a string.
    /// </summary>
    public class TakeExchangeGoodsEntyty
    {
        /// <summary>
        /// 行id
        /// </summary>
        public string line_id { get; set; }
        /// <summary>
        /// 菜名称
        /// </summary>
        public string item_name { get; set; }
        /// <summary>
        /// 菜编码
        /// </summary>
        public string item_id { get; set; }

        /// <summary>
        /// 行商品编码[e订点特有]
        /// </summary>
        public string order_item_id { get; set; }

        /// <summary>
        /// 商品id
        /// </summary>
        public string sku_id { get; set; }

        /// <summary>
        /// 商品小条码
        /// </summary>
        public string upc_code { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string sku_Name { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public string price { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public int qty { get; set; }
    }

    /// <summary>
    /// 外卖换货允许条数范围
    /// </summary>
    public class TakeExchangeAmtScope
    {
        /// <summary>
        /// 最大传递条数
        /// </summary>
        public string max_total_price { get; set; }
        /// <summary>
        /// 最小传递价格[订单价格]
        /// </summary>
        public string min_total_price { get; set; }

    }

    /// <summary>
    /// 当前菜换货列表
    /// </summary>
    public class ExchageList
    {
        /// <summary>
        /// The list starts empty so that items can be added without a null check.
        /// </summary>
        public ExchageList()
        {
            change_item_list=new List<ExchageItem>();
        }

        /// <summary>
        /// Replacement items for the parent item_id.
        /// </summary>
        public List<ExchageItem> change_item_list { get; set; }

        /// <summary>
        /// 父级菜品编码
        /// </summary>
        public string item_id { get; set; }

        /// <summary>
        /// 菜品数量
        /// </summary>
        public string qty { get; set; }
    }

    /// <summary>
    /// One replacement item. qty is a string here, unlike the int qty in TakeExchangeGoodsEntyty.
    /// </summary>
    public class ExchageItem
    {
        /// <summary>
        /// 菜品编码
        /// </summary>
        public string item_id { get; set; }

        /// <summary>
        /// 菜品数量
        /// </summary>
        public string qty { get; set; }

        /// <summary>
        /// 商品ID
        /// </summary>
        public string sku_id { get; set; }

        /// <summary>
        /// 小条码
        /// </summary>
        public string upc_code { get; set; }
    }

    /// <summary>
    /// 当前菜换货列表
    /// </summary>
    public class ExchageData
    {
        /// <summary>
        /// The list starts empty, so a new instance can be filled in directly.
        /// </summary>
        public ExchageData()
        {
            item_list = new List<ExchageList>();
        }

        /// <summary>
        /// 订单号
        /// </summary>
        public string order_id { get; set; }

        /// <summary>
        /// 换货菜品列表
        /// </summary>
        public List<ExchageList> item_list { get; set; }
    }
}
