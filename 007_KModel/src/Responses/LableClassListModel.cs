using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 标签商品返回值
    /// </summary>
    public class LableClassListModel
    {
        /// <summary>
        /// 分类名称
        /// </summary>
        public string cls_name { get; set; }
        /// <summary>
        /// 数据
        /// </summary>
        public List<LableItemListModel> Item { get; set; }
    }
}
