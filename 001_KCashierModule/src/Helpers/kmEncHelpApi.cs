using System;
using System.Runtime.InteropServices;

namespace K.CashierModule.Helpers
{
	/// <summary>
	/// 加解密类
	/// </summary>
	public static class kmEncHelpApi
	{
		/// <summary>
		/// 加密接口
		/// </summary>
		/// <param name="szIn">需要加密的字符串</param>
		/// <param name="pOutBuf">加密后的字符串</param>
		/// <param name="pnOutSize">返回结果</param>
		/// <returns></returns>
		[DllImport("km_enc.dll")]
		public static extern long EncString3(string szIn, out IntPtr pOutBuf, out uint pnOutSize);

		/// <summary>
		/// 解密字符串
		/// </summary>
		/// <param name="szIn">需要解密的字符串</param>
		/// <param name="pOutBuf">解密后的字符串</param>
		/// <param name="pnOutSize">返回结果,为0为成功</param>
		/// <returns></returns>
		[DllImport("km_enc.dll")]
		public static extern long DecString2(string szIn, out IntPtr pOutBuf, out uint pnOutSize);

		/// <summary>
		/// 释放返回结果占用的内存
		/// </summary>
		/// <param name="pData">加密字符串返回的结果</param>
		/// <returns></returns>
		[DllImport("km_enc.dll")]
		public static extern long FreeMemory(IntPtr pData); 
	}
}
