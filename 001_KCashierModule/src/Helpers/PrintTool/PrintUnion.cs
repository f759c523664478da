/*
 * Turns a prepared text file into ESC/POS commands for a unified-payment receipt: initialize, one
 * blank line, the file's full text wrapped to charWidth, blank feed rows, then a paper cut.
 */
#region using

using J.Core.Ioc;
using K.Core.Tools;
using K.Model.Responses;
using K.Service.CommandPrint.EscPos;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

#endregion using

namespace K.CashierModule.Helpers.PrintTool
{
	/// <summary>
	/// 统一支付打印小票
	/// </summary>
	public class PrintUnion : PrintBase
	{
		public PrintUnion(IContainerExtension contain) : base(contain) { }

		/// <summary>
		/// 声明打印小票数据（统一支付）
		/// </summary>
		public List<EscPosCommand> GetPrintData(PayDataModel payDataModel, string filePath)
		{
			PosCommandData = new List<EscPosCommand>();
			// A missing file yields an empty list, with no initialize or cut command.
			if (File.Exists(filePath))
			{
				//初始化命令
				PosCommandData.Add(new EscPosInitialize());

				//打印换行
				for (int i = 0; i < 1; i++)
				{
					PosCommandData.Add(new EscPosPlainString(Environment.NewLine));
				}

				// The file is read with Encoding.Default, so it must be saved in that encoding to
				// print correctly.
				string strData = File.ReadAllText(filePath, Encoding.Default);
				PosCommandData.Add(new EscPosPlainString(strData, charWidth, PlainStringAlignment.Both));

				//空白行，用于走纸
				PrintNullRow();
				CutPaper();  //切纸
			}

			return PosCommandData;
		}
	}
}
