/*
 * Enums for which date part is edited and for sale operation types.
 */
namespace K.CashierModule.Models
{
	public enum EditType
	{
		None,
		Year,
		Month,
		Day
	}

	public enum EnumSaleOperatorType
	{
		Preferential,//也叫促销
		Modify = 3,
		Discount = 4,
		Give = 5,
		Exchange = 6
	}
}
