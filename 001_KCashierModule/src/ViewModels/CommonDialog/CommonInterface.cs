using System;

namespace K.CashierModule.ViewModels.CommonDialog
{
	/// <summary>
	/// These interfaces have no access modifier, so they are internal to this assembly.
	/// </summary>
	interface ICommonFunction
	{
		object GetDialogResult();
		bool Enter(Action func);
	}
	/// <summary>
	/// 提供关闭模态窗口的接口
	/// </summary>
	interface ICloseWindow
	{
		bool CloseBaseWindow();
	}
	/// <summary>
	/// 左右切换
	/// </summary>
	interface IMultiTitle
	{
		void Left();
		void Right();
	}
	/// <summary>
	/// 是否开启对扫描枪的监听
	/// </summary>
	interface IScan
	{
		void SetScan(bool isScan);
	}
}
