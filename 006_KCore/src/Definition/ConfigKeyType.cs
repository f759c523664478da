/*
 * Collects string constants that name configuration settings: scale serial port, video superposer,
 * card reader, printer and printer serial port, UnionPay terminal, POS identity and mode, version,
 * branch and click counts, plus one instance field for the scale type.
 */
using System;

namespace K.Core.Definition
{
	public class ConfigKeyType
	{
		/// <summary>
		/// Each constant's value is the literal key text, so renaming a constant is harmless, but
		/// editing its string changes which key every user of that constant reads or writes.
		/// </summary>
		public const string SacleType = "SacleType";
		public const string SacleCom = "SacleCom";
		public const string SacleBaundRate = "SacleBaundRate";
		public const string SacleDataBits = "SacleDataBits";
		public const string SacleParity = "SacleParity";
		public const string SacleStopBits = "SacleStopBits";
		//智店
		public const string AIShopid = "AIShopid";

		/// <summary>
		/// This is the only instance member; everything else is a const reached through the class
		/// name, so only this field has a separate value in each ConfigKeyType object.
		/// </summary>
		public SacleType SacleTypeInfo;

		public const string VideoSuperposer_Type = "VideoSuperposer_Type";
		public const string VideoSuperposer_IP = "VideoSuperposer_IP";
		public const string VideoSuperposer_Port = "VideoSuperposer_Port";
		public const string VideoSuperposer_Code = "VideoSuperposer_Code";
		/// <summary>
		/// From here on, some values differ from their member names, such as CardTypeName holding
		/// "CardType" and ComPrintComName holding "PrintCom", so search by the string when tracing
		/// a key.
		/// </summary>
		public const string CardTypeName = "CardType";
		public const string CardComName = "CardCom";
		public const string CardTrackName = "CardTrack";
		public const string PrintType = "PrintType";
		public const string PrintName = "PrintName";
		public const string PrintInterval = "PrintInterval";
		public const string CashBoxInterval = "CashBoxInterval";
		public const string GuestInterval = "GuestInterval";
		// 打印机串口
		public const string ComPrintComName = "PrintCom";
		// 打印机波特率
		public const string ComPrintBaudRateName = "PrintComBaudRate";
		// 打印机数据位
		public const string ComPrintDataBitsName = "PrintComDataBits";
		// 打印机校验位
		public const string ComPrintParityName = "PrintComParity";
		// 打印机停止位
		public const string ComPrintStopBitsName = "PrintComStopBits";
		// 银联商务终端号
		public const string UnionPayCode = "UnionPayCode";
		// 银联商务端口
		public const string UnionPayCom = "UnionPayCom";
		// 建议按钮列表列数
		public const string PreItemColCount = "PreItemColCount";
		// pos 号
		public const string PosId = "PosId";
		// 当前pos机使用的模式
		public const string OperateMode = "OperateMode";
		
		// 组织拼接起来的ID，ERP使用
		public const string BranchIdAndPosId = "BranchIdAndPosId";

		// 最后一次启动时，保存的本次运行的版本控制号，用于初始化时，检查有没有大的更新，就清理数据库。
		public const string Version = "Version";

		// SAAS门店id
		public const string Branch = "Branch";

		//点击图片更新次数，更新改图片配置的点击数量
		public const string PicPerCount = "PicPerCount";

	}
}
