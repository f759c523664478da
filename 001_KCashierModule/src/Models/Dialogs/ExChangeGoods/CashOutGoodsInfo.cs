using K.Core.Models;
using System.Windows;

namespace K.CashierModule.Models.Dialogs.ExChangeGoods
{
    /// <summary>
    /// Outgoing goods line: the fields of CashInGoodsInfo, with Item_type defaulting to "1".
    /// </summary>
    public class CashOutGoodsInfo : CashInGoodsInfo
    {
        public CashOutGoodsInfo()
        {
            Item_type = "1";
        }
    }
}
