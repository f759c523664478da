/*
 * Adds no members; OrderCartListModel is reused under a print-specific name.
 */
using Mapster;
using K.Core.Models;
using K.Model.Responses;

namespace K.CashierModule.Models
{
    public class PrintOrderItemInfoModel : OrderCartListModel
    {

    }
}
