using Mapster;
using K.Controls.Models;
using K.Core.Models;
using K.Model.Responses;
using K.Model.Services.Base;

namespace K.CashierModule.Models
{
    /// <summary>
    /// Adds nothing to OrderCartListModel; a distinct type for printing order line items.
    /// </summary>
    public class PrintOrderItemInfoModel : OrderCartListModel
    {

    }
}
