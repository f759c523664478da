namespace K.Model.Responses
{
    /// <summary>
    /// Coupon result. item_stock_message is returned when a retail coupon turns into a return.
    /// </summary>
    public class GiftCouponModel
    {
        /// <summary>
        /// 优惠券金额
        /// </summary>
        public string amount { get; set; }

        /// <summary>
        /// 优惠券编码
        /// </summary>
        public string coupon_no { get; set; }

        /// <summary>
        /// 优惠券信息
        /// </summary>
        public CouponInfo coupon_info { get; set; }

        /// <summary>
        /// 零售券变退货，返回提示信息
        /// </summary>
        public string item_stock_message { get; set; }
    }

    /// <summary>
    /// Coupon details. couponDeductionMoney only applies when couponType is 0. exchange_source
    /// empty or 0 means coupon code, 1 means points.
    /// </summary>
    public class CouponInfo
    {
        /// <summary>
        /// 优惠券编码
        /// </summary>
        public string couponCode { get; set; }

        /// <summary>
        /// 优惠券名称
        /// </summary>
        public string couponName { get; set; }

        /// <summary>
        ///优惠券类型编码
        /// </summary>
        public string couponCls { get; set; }

        /// <summary>
        ///  优惠券类型名称
        /// </summary>
        public string couponClsName { get; set; }

        /// <summary>
        /// 优惠券条码
        /// </summary>
        public string barcode { get; set; }

        /// <summary>
        /// 有效期
        /// </summary>
        public string expireDate { get; set; }

        /// <summary>
        /// 优惠券商品名称
        /// </summary>
        public string itemName { get; set; }

        /// <summary>
        /// 优惠券参考零售价
        /// </summary>
        public string retailPrice { get; set; }

        /// <summary>
        /// 优惠券类型  0-代金优惠券 1-折扣优惠券
        /// </summary>
        public string couponType { get; set; }

        /// <summary>
        /// 优惠券来源，为空 或 0-优惠券代码，1-积分
        /// </summary>
        public string exchange_source { get; set; }

        /// <summary>
        /// Second type code that has no doc comment.
        /// </summary>
        public string couponType2 { get; set; }

        /// <summary>
        /// couponType == 0时，为代金优惠券，显示优惠扣减金额
        /// </summary>
        public string couponDeductionMoney { get; set; }

        /// <summary>
        /// An int, so a non-numeric value in the payload cannot bind.
        /// </summary>
        public int useType { get; set; }
    }
}
