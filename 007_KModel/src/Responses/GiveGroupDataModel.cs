using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// Gift groups, each with the quantity that can be given.
    /// </summary>
    public class GiveGroupDataModel
    {
        /// <summary>
        /// 优惠券列表
        /// </summary>
        public List<GiveGroupInfo> list { get; set; }
    }

    /// <summary>
    /// One gift group row.
    /// </summary>
    public class GiveGroupInfo
    {
        /// <summary>
        /// 行号
        /// </summary>
        public string line_id { get; set; }

        /// <summary>
        /// 组ID
        /// </summary>
        public string group_id { get; set; }

        /// <summary>
        /// 组名称
        /// </summary>
        public string group_name { get; set; }

        /// <summary>
        /// 可赠送数量
        /// </summary>
        public string count { get; set; }
    }
}
