#region using


#endregion using

namespace K.CashierModule.Helpers
{
	/// <summary>
	/// EEC加解密类
	/// </summary>
	public static class EncryptEEC
	{
		/// <summary>
		/// 解密加密后的字符或结果
		/// </summary>
		/// <param name="DecryptStr">解密串</param>
		/// <param name="key">字符串KEY</param>
		/// <param name="DesStr">结果</param>
		/// <returns></returns>
		[System.Runtime.InteropServices.DllImport("Encrypt_EEC.dll")]
		public static extern long Decrypt_CY_Ext(string DecryptStr, string key, byte[] DesStr);
	}
}
