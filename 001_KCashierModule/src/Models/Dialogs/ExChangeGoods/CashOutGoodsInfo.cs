using K.Core.Models;
using System.Windows;

namespace K.CashierModule.Models.Dialogs.ExChangeGoods
{
    /// <summary>
    /// Outgoing goods line, with item_type defaulting to "1". Every member is private and nothing
    /// is exposed, so bindings and serializers that read public members see no data.
    /// </summary>
    public class CashOutGoodsInfo : BaseModel
    {

        private string item_type = "1";
        private string item_code { get; set; }
        private string name { get; set; }
        private string item_no { get; set; }
        private string price { get; set; }
        private string factor_qty { get; set; }
        private string qty { get; set; }
        private string amt { get; set; }
    }
}
