/*
 * Returns a member's profile after an edit, with every field, including the category pair and user
 * id, held as a string.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
    /// <summary>
    /// 会员编辑返回模型
    /// </summary>
    public class ModifyResultModel
    {
        /// <summary>
        /// 会员编号
        /// </summary>

        public string vip_no { get; set; }
        /// <summary>
        /// Category number; category_name holds the matching display name.
        /// </summary>
        public string category_no { get; set; }

        public string category_name { get; set; }

        public string telephone { get; set; }

        public string name { get; set; }

        public string id_card { get; set; }

        public string birthday { get; set; }

        public string sex { get; set; }

        public string memo { get; set; }
        public string user_id { get; set; }
    }
}
