/*
 * Enums for gift step states and for the kind of payment.
 */
namespace K.CashierModule.Models.CommonDialog.Pay
{
	public enum ManagerGiftStepStatus
	{
		Normal,
		Check,
		CanCommite,
		Error
	}
	public enum PayType
	{
		Sale,
		ReturnOfGoods,
		ReturnOfOrder
	}
}
