/*
 * New-member registration reply: a list of categories, each a CategoriesInfo of three strings,
 * plus lists of required and shown field names. No list is initialised, so any of them may be
 * null.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 新会员开卡返回
    /// </summary>
    public class VIPRegisterInfoModel
    {
        /// <summary>
        /// 会员注册相关
        /// </summary>
        public List<CategoriesInfo> categories { get; set; }
        /// <summary>
        /// 必须的字段名
        /// </summary>
        public List<string> must_properties { get; set; }
        /// <summary>
        /// 展示出来的字段名
        /// </summary>
        public List<string> show_properties { get; set; }
    }

    public class CategoriesInfo
    {
        public string name { get; set; }
        public string no { get; set; }
        public string name_ext { get; set; }
    }
}
