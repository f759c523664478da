using K.Core.Models;

namespace K.CashierModule.Models.Dialogs
{
    public class MessageInfo : BaseModel
    {
    }
}
