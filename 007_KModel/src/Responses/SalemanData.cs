/*
 * A list of salespeople, each given by a number and a name, both held as strings.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class SalemanDataModel
    {
        public List<Saleman> list { get; set; }
    }

    public class Saleman
    {
        public string no { get; set; }
        public string name { get; set; }
    }
}
