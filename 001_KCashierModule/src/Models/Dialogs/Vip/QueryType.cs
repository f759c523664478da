namespace K.CashierModule.Models.Dialogs.Vip
{
	/// <summary>
	/// 查询会员（前台结算）接口使用类型
	/// </summary>
	public enum QueryType
	{
		/// <summary>
		/// 校验会员卡号
		/// </summary>
		VipCardNoCheck,
		/// <summary>
		/// 会员折算
		/// </summary>
		VipBilling
	}
}
