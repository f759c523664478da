/*
 * Hot-menu settings reply: a can_add flag and nested lists that split entries into item operations
 * and other operations. It also holds a preview tree in which each HotMenuPreview is itself a
 * HotMenuInfo with its own children.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class SetHotMenuDataModel
    {
        /// <summary>
        /// 是否可以添加：0 无数据 1：有数据可以添加
        /// </summary>
        public string can_add { get; set; }
        public SetHotMenuList list { get; set; }
    }

    public class SetHotMenuList
    {
        public HotMenuList hot_menu_list { get; set; }
        public List<HotMenuPreview> hot_menu_preview { get; set; }
    }

    public class HotMenuList
    {
        public List<HotMenuInfo> item_operate { get; set; }
        public List<HotMenuInfo> other_operate { get; set; }
    }

    public class HotMenuPreview : HotMenuInfo
    {
        public List<HotMenuInfo> children { get; set; }
    }

}
