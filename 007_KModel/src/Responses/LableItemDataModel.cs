/*
 * Holds a flat list of label item records from one response.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 标签商品返回值
    /// </summary>
    public class LableItemDataModel
    {
        public List<LableItemListModel> list { get; set; }
    }
}
