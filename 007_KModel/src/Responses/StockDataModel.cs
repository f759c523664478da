namespace K.Model.Responses
{
   /// <summary>
   /// Shelf-label stock display, returned together with the authorization name and type.
   /// </summary>
   public class StockDataModel
    {
        /// <summary>
        /// 电子标签中的库存显示数量
        /// </summary>
        public string stock_qty { get; set; }

        /// <summary>
        /// 电子标签中的库存显示单位
        /// </summary>
        public string item_unit { get; set; }

        /// <summary>
        /// 电子标签中的库存显示信息
        /// </summary>
        public string stock_info { get; set; }

        /// <summary>
        /// 授权码
        /// </summary>
        public string auth_name { get; set; }
        /// <summary>
        /// 授权类型
        /// </summary>
        public string auth_type { get; set; }
    }
}
