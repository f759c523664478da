/*
 * Paged item queries for the PRE tabs. QueryPreItemModel adds a search key, entry mode, quantity,
 * and AI and display flags, while PreItemTabsModel carries only page, tab and token.
 */
namespace K.Model.Requests
{
    /// <summary>
    /// is_ai and show_mode start as "0", and page and qty as 0, so an untouched request asks for a
    /// non-AI, picture-only query.
    /// </summary>
    public class QueryPreItemModel
    {
        public string tab { get; set; }

        public string tab_end { get; set; }

        //分页
        public int page { get; set; }

        //搜索关键字
        public string key { get; set; }

        //token标识
        public string token { get; set; }
        //录入模式
        public string mode { get; set; }
        //数量
        public decimal qty { get; set; }
        /// <summary>
        /// 0不是ai查询 ，1是ai查询
        /// </summary>
        public string is_ai { get; set; } = "0";
        /// <summary>
        /// 0 图片，1图文
        /// </summary>
        public string show_mode { get; set; } = "0";
    }
    public class PreItemTabsModel
    {
        public int page { get; set; }
        public string tab { get; set; }
        public string token { get; set; }
    }
}
