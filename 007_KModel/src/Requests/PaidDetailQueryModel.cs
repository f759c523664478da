/*
 * Adds a recharge plan id to the base token and operation fields.
 */
namespace K.Model.Requests
{
    public class PaidDetailQueryModel : BaseRequestModel
    {

        //充值规则id
        public string plan_id { get; set; }
    }
}
