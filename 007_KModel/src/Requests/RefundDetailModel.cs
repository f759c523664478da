namespace K.Model.Requests
{
    /// <summary>
    /// One refund line edit; amounts, quantity and price are all text.
    /// </summary>
    public class RefundDetailModel
    {
        public string token { get; set; }
        /// <summary>
        /// The fields that follow take effect only when operate is 9.
        /// </summary>
        public string operate { get; set; }// operate=9该参数才生效
        public string code { get; set; }//商品编码
        public string qty { get; set; }//退货数量
        public string price { get; set; }//退货价格
        public string amount { get; set; }//退货金额
        public string reason { get; set; }//退货原因
        public string update_type { get; set; }//update_type =2退货修改数量，update_type =3退货修改价格，update_type =1修改金额
    }
}
