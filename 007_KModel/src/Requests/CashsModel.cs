namespace K.Model.Requests
{
    /// <summary>
    /// operate and card_mode are numeric codes sent as strings. The listed card_mode set skips 4.
    /// </summary>
    public class CashsModel
    {
        //token标识
        public string token { get; set; }
        //操作标识 1:查询现金券列表，2：添加现金券，3：删除现金券
        public string operate { get; set; }
        //现金券代码
        public string code { get; set; }
        // 0:全部  1.品名商品赠券  2:品类商品赠券  3.BLL商品赠券  5.单品/品种商品赠券  6.厂牌商品赠券
        public string card_mode { get; set; }
    }
}
