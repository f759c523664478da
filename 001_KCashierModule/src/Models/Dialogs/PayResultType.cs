namespace K.CashierModule.Models.Dialogs
{
	/// <summary>
	/// Unknown is 0, so a result that was never assigned reads as Unknown.
	/// </summary>
	public enum PayResultType
	{
		Unknown,
		//支付成功
		Success,
		//支付失败
		Fail,
		//超时
		Timeout
	}
}
