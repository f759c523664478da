/*
 * Wraps one QueryVipMDetailModel in Vip, which stays null until assigned.
 */
namespace K.Model.Responses
{
    public class ChangeICCardDataModel
    {
        /// <summary>
        /// 实体会员卡信息
        /// </summary>
        public QueryVipMDetailModel Vip { get; set; }
    }
}
