 namespace K.Core.Definition
 {
     /// <summary>
     /// Members carry no explicit values, so inserting one mid-list shifts every later value;
     /// append new events at the end if values are ever stored or compared numerically.
     /// </summary>
     public enum EventsType
     {
         None,
         WebSocketClosed,
         UpdateWeightSetting,
         VipBilling,
         WeightBusinessChanged,
         UpdateVideoSuperposerSetting,
         UpdateVipEidtPay,
         OpenClosePrint,
         VipPayFailCommite,
         VoucherPayFailCommite,
         GiftPayFailCommite,
         CustomPayFailCommite,
         RefreshCartEx,
         WholeAllowance,
         WholeDiscount,
         CheckDiscounts,
         IntegralDump,
         IntegralExchangeTip,
         InventoryRepeatCommite,
         FirstRefreshPosSettingSave,
         PosSettingSave,
         PosQuickKeySave,
         PosIdChanged,
         CashierPayAndPaymentFinished,
         GiftCoupon,
         ChangeCashFontSize,
         VipRegister
     }
 }
