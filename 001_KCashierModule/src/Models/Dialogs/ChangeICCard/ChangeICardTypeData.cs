/*
 * Empty subclass that adds nothing to ExchangeTypeData; it only gives
 * ChangeICardTypeModel.TypeList its own element type.
 */
namespace K.CashierModule.Models.Dialogs.ChangeICCard
{
    public class ChangeICardTypeData : ExchangeTypeData
    {
    }
}
