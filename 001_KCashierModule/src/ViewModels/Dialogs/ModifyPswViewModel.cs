namespace K.CashierModule.ViewModels.Dialogs
{
	/// <summary>
	/// 方向枚举
	/// </summary>
	public enum KeyWay
	{
		/// <summary>
		/// Up is 0, so a KeyWay field that is never set defaults to Up.
		/// </summary>
		Up,
		Down,
		Left,
		Right
	}

	/// <summary>
	/// 修改密码枚举
	/// </summary>
	public enum EnumModifyPswType
	{
		//通用修改密码
		Normal,
		//新增会员
		AddVip,
		//前台切换
		Cashier,
		// VIP购卡支付修改密码
		VipPay
	}
}
