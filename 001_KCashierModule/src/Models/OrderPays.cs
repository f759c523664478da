using K.Core.Models;

namespace K.CashierModule.Models
{
    public class OrderPays : BaseModel
    {
    }
}
