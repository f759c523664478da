/*
 * Adds recharge type and member number to the base token and operation.
 */
namespace K.Model.Requests
{
    public class PaidQueryModel : BaseRequestModel
    {
        //充值类型
        public string recharge_type { get; set; }
        //会员号
        public string vip_no { get; set; }

    }
}
