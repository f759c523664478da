/*
 * Declares an internal class with no members, so it carries no data.
 */
namespace K.CashierModule.Models.Dialogs
{
    internal class ScanOrderDialogModel
    {
    }
}
