/*
 * Member registration request on top of the base token and operation: scene, card category, phone,
 * name, birthday, sex, ID card, memo, card number and user id, all strings.
 */
namespace K.Model.Requests
{
    public class RegisterVIPDataModel : BaseRequestModel
    {
        // 业务场景
        public string scene { get; set; }
        // 会员卡类别编码
        public string category_no { get; set; }
        // 手机
        public string phone { get; set; }
        // 名字
        public string name { get; set; }
        // 生日
        public string birth_day { get; set; }
        // 性别 0;女 1;男
        public string sex { get; set; }
        // 身份证
        public string id_card { get; set; }
        // 备注
        public string memo { get; set; }
        // 会员卡号
        public string vip_no { get; set; }
        public string user_id { get; set; }

    }
}
