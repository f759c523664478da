using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// Packing boxes available.
    /// </summary>
    public class GoodsBoxModel
    {
        /// <summary>
        /// 包装箱
        /// </summary>
        public List<BoxModel> box_list { get; set; }
    }

    /// <summary>
    /// A box. weight and specs are text.
    /// </summary>
    public class BoxModel
    {
        /// <summary>
        /// 包装箱编码
        /// </summary>
        public string box_no { get; set; }

        /// <summary>
        /// 包装箱名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 包装箱重量
        /// </summary>
        public string weight { get; set; }

        /// <summary>
        /// 包装箱规格
        /// </summary>
        public string specs { get; set; }
    }
}
