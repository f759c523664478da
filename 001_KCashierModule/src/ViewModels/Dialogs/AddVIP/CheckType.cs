/*
 * Bit flags for which fields to check; All is 7, all three.
 */
namespace K.CashierModule.ViewModels.Dialogs.AddVIP
{

	public enum CheckType
	{
		Type = 0x00000001,
		Number = 0x00000002,
		Name = 0x00000004,
		All = 0x00000007
	}
}
