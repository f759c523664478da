namespace K.CashierModule.Views.Dialogs
{
	/// <summary>
	/// 皮肤主题
	/// </summary>
	public enum Theme
	{
		/// <summary>
		/// “黑色”主题
		/// </summary>
		Black,
		/// <summary>
		/// “白色”主题
		/// </summary>
		White,
		/// <summary>
		/// 金色黑色主题
		/// </summary>
		BlackNew,
		/// <summary>
		/// 金色白色主题
		/// </summary>
		WhiteNew,
		/// <summary>
		/// 蟹黄
		/// </summary>
		BlackFresh,
		/// <summary>
		/// 奶白
		/// </summary>
		WhiteFresh

	}
}
