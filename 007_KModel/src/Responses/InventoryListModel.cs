/*
 * Wraps a sub count string and a list of inventory records for one response.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// ErpData_SearchStoreList方法请求返回值
    /// </summary>
    public class InventoryListModel
    {
        public string sub_count { get; set; }
        public List<InventoryInfoModel> list { get; set; }
    }
}
