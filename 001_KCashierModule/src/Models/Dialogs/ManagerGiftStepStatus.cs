/*
 * States for a manager gift step: normal, check, committable, error.
 */
namespace K.CashierModule.Models.Dialogs
{
	public enum ManagerGiftStepStatus
	{
		Normal,
		Check,
		CanCommite,
		Error
	}
}
