/*
 * Groups label items by class through a list of class entries.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class LableClassDataModel
    {
        public List<LableClassListModel> list { get; set; }
    }
}
