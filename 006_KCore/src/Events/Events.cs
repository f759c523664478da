/*
 * Declares the application's publish/subscribe event types and the payload classes some of them
 * carry. Each event class derives from PubSubEvent, whose generic argument fixes what a publisher
 * passes and subscribers receive; the non-generic ones carry no payload. None of the event classes
 * adds members, so separate types only keep subscriptions apart: PayInputFinishEvent and
 * PaySuccessEvent both carry DialogResult yet are subscribed to separately. The payload classes
 * are plain settable properties with no logic.
 */
using J.Core.Events;
using J.Wpf.Services.Dialogs;
using K.Core.Definition;
using K.Core.Models;
using K.Model.Data;
using System;

namespace K.Core.Events
{
	/// <summary>
	/// The payload type is MessageManager, so a BusTipMsgManager can also be published here, and
	/// subscribers see it only as the base type unless they cast.
	/// </summary>
	public class CommonActionEvent : PubSubEvent<MessageManager>
	{
	}

	/// <summary>
	/// Extends MessageManager with the title, icon, operator text and key label needed for a
	/// business tip, and is the payload of BusTipActionEvent.
	/// </summary>
	public class BusTipMsgManager : MessageManager
	{
		public string OperatorDesc { get; set; }
		
		/// <summary>
		/// Every new instance starts with "Esc" here unless the publisher sets another value.
		/// </summary>
		public string EnterKeyText { get; set; } = "Esc";

		public string Title { get; set; }

		public string IconType { get; set; }

		/// <summary>
		/// 是否显示成功的提示
		/// </summary>
		public bool ShowSuccessTips { get; set; }
	}

	/// <summary>
	/// Typing the payload as BusTipMsgManager lets subscribers read the extra tip fields without a
	/// cast.
	/// </summary>
	public class BusTipActionEvent : PubSubEvent<BusTipMsgManager>
	{
	}

	public class CommonShowDetailEvent : PubSubEvent<ShowDetailEntity>
	{
	}

	public class ShowDetailEntity
	{
		// 状态改变的原因
		public string Status { get; set; }

		public string ButtonText { get; set; }
	}

	public class CommonShowTipMsgEvent : PubSubEvent<TipMsgEntity>
	{
	}

	public class TipMsgEntity
	{
		public string Message { get; set; }

		/// <summary>
		/// 是否默认展示成功的提示
		/// </summary>
		public string IsNotifySuccess { get; set; }
	}

	public class CommonChangeKeyBoraTypeEvent : PubSubEvent<Boolean>
	{
	}

	public class DataGridJumpRowEvent : PubSubEvent<string>
	{
	}

	public class DataSyncSuccessEvent : PubSubEvent
	{
	}

	public class DoubleScreenShowEvent : PubSubEvent<string>
	{
	}

	public class ExchangeGoodsEvent : PubSubEvent
	{
	}

	public class ExitEvent : PubSubEvent<string>
	{
	}

	/// <summary>
	/// For events typed to Object, any value can be published, and each subscriber must cast it; a
	/// mismatched type shows up only at run time.
	/// </summary>
	public class FastUnionPayEvent : PubSubEvent<Object>
	{
	}

	public class HeartbeatEvent : PubSubEvent<Object>
	{
	}

	public class HideKeybordEvent : PubSubEvent
	{
	}

	public class ItamOtherEvent : PubSubEvent<string>
	{
	}

	public class ItemBuyCloseLoadingEvent : PubSubEvent<Object>
	{
	}

	public class ItemClsAndItemClearEvent : PubSubEvent
	{
	}

	public class ItemClsClickEvent : PubSubEvent<Object>
	{
	}

	public class LoadVipPayListEvent : PubSubEvent<string>
	{
	}

	public class LoginSuccessEvent : PubSubEvent
	{
	}

	/// <summary>
	/// ModifyItemCloseLoadingEvent, SelectitemCloseLoadingEvent and ShowLoadingEventArgs all use
	/// NoPriceParamsModel, so changing that model affects all three.
	/// </summary>
	public class ModifyItemCloseLoadingEvent : PubSubEvent<NoPriceParamsModel>
	{
	}

	public class ModifySaleItemEvent : PubSubEvent<Object>
	{
	}

	public class MustCheckSaleEvent : PubSubEvent
	{
	}

	public class NewTakeEvent : PubSubEvent
	{
	}

	/// <summary>
	/// The four DialogResult events, for pay, recharge, refund and pay success, are separate types,
	/// so a handler for one is not called when another is published.
	/// </summary>
	public class PayInputFinishEvent : PubSubEvent<DialogResult>
	{
	}

	public class RechargePayInputFinishEvent : PubSubEvent<DialogResult>
	{
	}

	public class RefundPayInputFinishEvent : PubSubEvent<DialogResult>
	{
	}

	public class FastPaymentEvent : PubSubEvent<Object>
	{
	}

	public class PayParametersEvent : PubSubEvent<string>
	{
	}

	public class PaySuccessEvent : PubSubEvent<DialogResult>
	{
	}

	public class PayWaitHideEvent : PubSubEvent<string>
	{
	}

	public class VipPayWaitHideEvent : PubSubEvent<string>
	{
	}

	public class PollPayEvent : PubSubEvent<string>
	{
	}

	public class PollVipPayEvent : PubSubEvent<string>
	{
	}

	public class TipsEvent : PubSubEvent<TipData>
	{

	}
	/// <summary>
	/// Carries an icon type and message as TipsEvent's payload; it has the same two fields that
	/// BusTipMsgManager also declares.
	/// </summary>
	public class TipData
	{
		public string IconType { get; set; }

		public string Message { get; set; }
	}

	public class PrintCountTakeEvent : PubSubEvent<string>
	{
	}

	public class RefreshBusSheetCartEvent : PubSubEvent<Object>
	{
	}

	public class SheetScanItemCodeEvent : PubSubEvent<Object>
	{
	}

	public class RefreshBusSheetCartExEvent : PubSubEvent<Object>
	{
	}

	public class ShowItemModifyPageEvent : PubSubEvent<Object>
	{
	}

	public class InventoryDetailOverEvent : PubSubEvent<Object>
	{
	}

	public class RefreshCartEvent : PubSubEvent<Object>
	{
	}

	public class CashierGetFocuseEvent : PubSubEvent<Object>
	{
	}

	public class RefreshDoubleScreenEvent : PubSubEvent<Object>
	{
	}

	public class RefreshOrderQueryEvent : PubSubEvent<Object>
	{
	}

	public class RefreshOrderQueryStateEvent : PubSubEvent<Object>
	{
	}

	public class RefreshTakeEvent : PubSubEvent
	{
	}

	public class RefreshVipPayListEvent : PubSubEvent<Object>
	{
	}

	public class ResetEvent : PubSubEvent<string>
	{
	}

	public class ScanCloseLoadingEvent : PubSubEvent
	{
	}

	public class ScanCodeEvent : PubSubEvent<Object>
	{
	}

	public class SelectitemCloseLoadingEvent : PubSubEvent<NoPriceParamsModel>
	{
	}

	/// <summary>
	/// Unlike most events here, this one carries an enum, so subscribers receive a typed operating
	/// mode rather than text.
	/// </summary>
	public class SetPosOperateModeEvent : PubSubEvent<OperateModeEnum>
	{
	}

	public class SettingMessageEvent : PubSubEvent<string>
	{
	}

	public class SettingMsgExEvent : PubSubEvent<object>
	{
	}

	public class ShowAnimationEvent : PubSubEvent<string>
	{
	}

	public class ShowCouponsEvents : PubSubEvent<Object>
	{
	}

	public class SelectCouponsEvents : PubSubEvent<Object>
	{
	}

	public class ResetCouponsEvents : PubSubEvent<Object>
	{
	}

	public class ShowLoadingEvent : PubSubEvent<ShowLoadingEventArgs>
	{
	}

	/// <summary>
	/// Bundles the operation name, an untyped parent object and an optional no-price model into the
	/// single payload that ShowLoadingEvent allows.
	/// </summary>
	public class ShowLoadingEventArgs
	{
		public string Operate { get; set; }

		public Object Parent { get; set; }

		public NoPriceParamsModel NoPriceParamsModel { get; set; }
	}

	public class ShowLoadingExEvent : PubSubEvent<string>
	{
	}

	public class ShowMaskEvent : PubSubEvent
	{
	}

	public class ShowRoundUpEvent : PubSubEvent<Object>
	{
	}



	public class ShowViewEvent : PubSubEvent<Object> {
	}

	public class SystemInitSuccessEvent : PubSubEvent
	{
	}

	public class TakeBallStatusEvent : PubSubEvent<String>
	{
	}

	public class TakeShowEvent : PubSubEvent<string>
	{
	}

	public class VipPayEvent : PubSubEvent<string>
	{
	}

	public class WorkFunctionEvent : PubSubEvent<WorkInfo>
	{
	}

	/// <summary>
	/// Holds the payload for WorkFunctionEvent: which workbench is active, as an enum, and a
	/// free-text scene name.
	/// </summary>
	public class WorkInfo
	{
		/// <summary>
		/// 标识 首页还是收银页
		/// </summary>
		public WorkBenchEnum WorkBenchEnum { get; set; }
		/// <summary>
		///场景
		/// </summary>
		public string Scene { get; set; }

	}
}
