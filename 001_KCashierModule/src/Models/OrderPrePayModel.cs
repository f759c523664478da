/*
 * Plain result holder for a pre-settlement call; it is not a BaseModel, so changes send no
 * notification.
 */
using K.Core.Models;
using K.Model.Responses;

namespace K.CashierModule.Models
{
    public class OrderPrePayModel
    {

        public bool IsPrePaySuccess { get; set; }
        /// <summary>
        /// 是否重新预结算
        /// </summary>
        public bool IsNeedPrePayAgain { get; set; }

        public Response<GiftCheckModel> PrePayResult { get; set; }
    }
}
