namespace K.Model.Requests
{
    /// <summary>
    /// Refund request. operate 1 adds a refund order and 9 is entry by code. card_mode uses the
    /// same codes as CashsModel.
    /// </summary>
    public class RefundModel
    {
        /// <summary>
        /// token标识
        /// </summary>
        public string token { get; set; }

        /// <summary>
        /// 操作标识 1:添加退货单  9:标识录入
        /// </summary>
        public string operate { get; set; }



        /// <summary>
        /// 条码
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 卡券类型 0:全部  1.品名商品赠券  2:品类商品赠券  3.BLL商品赠券  5.单品/品种商品赠券  6.厂牌商品赠券
        /// </summary>
        public string card_mode { get; set; }
    }
}
