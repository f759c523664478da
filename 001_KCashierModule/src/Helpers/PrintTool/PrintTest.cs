/*
 * Builds the ESC/POS command list for a sample receipt from hard-coded order, item and payment
 * data, so a printer can be checked without a real sale. GetPrintData resets the inherited
 * PosCommandData list and appends commands in print order: header, QR code of the order id, store
 * and cashier lines, item table, payment lines, thank-you text and feed lines. It ends with the
 * inherited CutPaper step before returning that same list. Column widths come from the inherited
 * charWidth and item-width fields, so the layout follows the printer width the base class holds.
 */
#region using

using J.Core.Ioc;
using K.Core.Tools;
using K.Model.Responses;
using K.Service.CommandPrint.EscPos;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Printing;
using ZXing;
using ZXing.Common;

#endregion using

namespace K.CashierModule.Helpers.PrintTool
{
	/// <summary>
	/// 测试类
	/// </summary>
	public class PrintTest : PrintBase
	{
		public PrintTest(IContainerExtension contain) : base(contain) { }

		/// <summary>
		/// 获取测试页打印数据
		/// </summary>
		/// <returns></returns>
		public List<EscPosCommand> GetPrintData(string printName, string printType)
		{
			string orderId = "210824661803012007";
			List<OrderCartListModel> itemInfoList = new List<OrderCartListModel>()
			{
				new OrderCartListModel()
				{
					Name = "测试商品",
					Qty = "1",
					Price = "1.00",
					Amt = "1.00"
				}
			};
			string itemAmount = "1";
			List<PayListModel> paymentDetail = new List<PayListModel>()
			{
				new PayListModel()
				{
					Pay_name = "现金",
					Pay_amt ="1.00"
				}
			};
			string footer = "这是一张测试小票";
			string storeName = "测试门店";
			string operUserName = "测试收银员";
			// Assigns the inherited posId, so the test value stays on this instance after the call
			// returns.
			posId = "888";
			string factoryPayCode = "9999999999999";

			// A new list on each call keeps commands from an earlier call out of this receipt, and
			// EscPosInitialize goes first so the printer starts from its default state.
			PosCommandData = new List<EscPosCommand>();
			PosCommandData.Add(new EscPosInitialize());

			string strData = PrintHelper.FormatStr("打印测试页!", "left", charWidth, true, 16);
			PosCommandData.Add(new EscPosPlainString(strData));

			//begin 打印条码


			Bitmap map = GenerateImageByCode(orderId, 384, 96);


			//end 打印条码
			PosCommandData.Add(new EscPosSetLineAlignment(LineAlignment.MIDDLE));

			// Prints the order id as a QR code, centred by the alignment command added just before
			// it.
			PosCommandData.Add(new EscPosBarcode(BarcodeType.Qrcode, orderId));

			for (int j = 0; j < 1; j++)
			{
				PosCommandData.Add(new EscPosPlainString(Environment.NewLine));
			}
			strData = PrintHelper.FormatStr(footer, "center", charWidth, true);
			PosCommandData.Add(new EscPosPlainString(strData));
			PosCommandData.Add(new EscPosPlainString(Environment.NewLine));
			strData = PrintHelper.FormatStr("打印测试页!", "left", charWidth, true);
			PosCommandData.Add(new EscPosPlainString(strData));
			strData = PrintHelper.FormatStr("NO." + orderId, "left", charWidth, true);
			PosCommandData.Add(new EscPosPlainString(strData));

			strData = PrintHelper.FormatStr("门店:" + storeName, "left", charWidth, true);
			PosCommandData.Add(new EscPosPlainString(strData));
			// Splits the line about two thirds to one third: with a charWidth of 48, n is 16, so
			// the cashier name fills 32 columns and the machine number is right-aligned in the
			// last 16.
			int n = charWidth / 3;
			strData = PrintHelper.FormatStr("收银员:" + operUserName, "left", charWidth - n, false)
					+ PrintHelper.FormatStr("机号:" + posId, "right", n, true); //在开始打印行后面跟上机号
			PosCommandData.Add(new EscPosPlainString(strData));
			strData = PrintHelper.FormatStr("时间:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "left", charWidth, true);
			PosCommandData.Add(new EscPosPlainString(strData));
			//begin 打印商品部分
			PosCommandData.Add(new EscPosPlainString(new string('-', charWidth)));

			decimal total = 0;

			// The name column takes whatever width the quantity, price and subtotal columns leave
			// over, so the header and the item rows line up.
			int _ItemNameWidth = charWidth - _ItemNumWidth - _ItemPriceWidth - _ItemTotalWidth;

			strData =
				(PrintHelper.FormatStr("品名", "left", _ItemNameWidth, false)
				+ PrintHelper.FormatStr("数量", "right", _ItemNumWidth, false)
				+ PrintHelper.FormatStr("单价", "right", _ItemPriceWidth, false)
				+ PrintHelper.FormatStr("小计", "right", _ItemTotalWidth, true));
			PosCommandData.Add(new EscPosPlainString(strData));
			// On paper of 32 columns or fewer each item takes two lines, the name on a full-width
			// line and then code, quantity, price and subtotal in columns; wider paper fits the
			// name and the figures on one row.
			if (charWidth <= 32)
			{
				foreach (OrderCartListModel item in itemInfoList)
				{
					// The total sums the Amt strings as decimals, and a value that is not a number
					// makes Convert.ToDecimal throw; with the single sample item it ends at 1.00.
					total += Convert.ToDecimal(item.Amt);
					string tmpStr = item.Name;
					tmpStr = CommHelper.CutString(tmpStr, false, charWidth);
					PosCommandData.Add(new EscPosPlainString(PrintHelper.FormatStr(tmpStr, "left", charWidth, true, 8, true)));
					strData =
						(PrintHelper.FormatStr(item.Code, "left", _ItemNameWidth, false)
						+ PrintHelper.FormatStr(item.Qty, "right", _ItemNumWidth, false)
						+ PrintHelper.FormatStr(item.Price, "right", _ItemPriceWidth, false)
						+ PrintHelper.FormatStr(item.Amt, "right", _ItemTotalWidth, true));
					PosCommandData.Add(new EscPosPlainString(strData));
				}
			}
			else
			{
				foreach (OrderCartListModel item in itemInfoList)
				{
					total += Convert.ToDecimal(item.Amt);

					// Shortens the name to two less than its column width, and this overwrites the
					// item's own Name.
					item.Name = CommHelper.CutString(item.Name, false, _ItemNameWidth - 2);

					strData =
						(PrintHelper.FormatStr(item.Name, "left", _ItemNameWidth, false, 8, true)
						+ PrintHelper.FormatStr(item.Qty, "right", _ItemNumWidth, false)
						+ PrintHelper.FormatStr(item.Price, "right", _ItemPriceWidth, false)
						+ PrintHelper.FormatStr(item.Amt, "right", _ItemTotalWidth, true));
					PosCommandData.Add(new EscPosPlainString(strData));
				}
			}
			PosCommandData.Add(new EscPosPlainString(new string('-', charWidth)));
			PosCommandData.Add(new EscPosLineFeed());
			// Item count and amount due share the line half and half; the amount due is the summed
			// total, not itemAmount.
			strData = PrintHelper.FormatStr("件数:" + itemAmount, "left", charWidth / 2, false) +
					PrintHelper.FormatStr(String.Format("应付:{0}", total), "right", charWidth / 2, true);
			PosCommandData.Add(new EscPosPlainString(strData));
			//end 打印商品部分

			//begin 打印交易部分

			strData = PrintHelper.FormatStr("打印测试页!", "left", charWidth, true);
			PosCommandData.Add(new EscPosPlainString(strData));
			n = charWidth / 3;
			// The first payment is labelled as the amount received, and any further payments
			// follow on indented lines with their amounts right-aligned in the same last-third
			// column.
			strData = PrintHelper.FormatStr("实收:" + paymentDetail[0].Pay_name, "left", charWidth - n, false, 8, true)
					+ PrintHelper.FormatStr(paymentDetail[0].Pay_amt ?? "", "right", n, true);
			PosCommandData.Add(new EscPosPlainString(strData));

			if (paymentDetail.Count > 1)
			{
				for (int i = 1; i < paymentDetail.Count; i++)
				{
					strData = PrintHelper.FormatStr("     " + paymentDetail[i].Pay_name, "left", charWidth - n, false, 8, true)
							+ PrintHelper.FormatStr(paymentDetail[i].Pay_amt ?? "", "right", n, true);
					PosCommandData.Add(new EscPosPlainString(strData));
				}
			}

			for (int j = 0; j < 1; j++)
			{
				PosCommandData.Add(new EscPosPlainString(Environment.NewLine));
			}
			//商户交易号
			if (!string.IsNullOrEmpty(factoryPayCode))
			{
				// The merchant transaction number line is added only when that code is non-empty.
				strData = PrintHelper.FormatStr("商户交易号:" + factoryPayCode, "left", charWidth, true);
				PosCommandData.Add(new EscPosPlainString(strData));
			}

			//end 打印交易部分

			PosCommandData.Add(new EscPosPlainString(Environment.NewLine));
			strData = PrintHelper.FormatStr("谢谢惠顾,欢迎下次光临!", "center", charWidth, true);
			PosCommandData.Add(new EscPosPlainString(strData));
			//空白行，用于走纸
			for (int i = 0; i < 3; i++)
			{
				PosCommandData.Add(new EscPosPlainString(Environment.NewLine));
			}
			// The cut is appended last, after the feed lines, so the returned list is complete and
			// in print order.
			CutPaper();
			return PosCommandData;
		}
	}
}
