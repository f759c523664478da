/*
 * Wraps a list of code and name pairs whose element class is named list, like the property.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class getStoreItemsDataModel
    {
        public List<list> list { get; set; }
    }

    public class list
    {
        public string code { get; set; }
        public string name { get; set; }
    }
}
