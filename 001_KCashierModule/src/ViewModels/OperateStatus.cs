namespace K.CashierModule.ViewModels
{
	/// <summary>
	/// 操作状态模型
	/// </summary>
	public enum OperateStatus
	{
		/// <summary>
		/// 默认
		/// </summary>
		None = 0,
		/// <summary>
		/// 操作中
		/// </summary>
		Operating = 1,
		/// <summary>
		/// 操作结束
		/// </summary>
		Completed = 2
	}
}
