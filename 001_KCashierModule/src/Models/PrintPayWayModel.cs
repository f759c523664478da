/*
 * Adds no members; PayListModel is reused under a print-specific name.
 */
using K.Core.Models;
using K.Model.Responses;

namespace K.CashierModule.Models
{
    public class PrintPayWayModel : PayListModel
    {
    }
}
