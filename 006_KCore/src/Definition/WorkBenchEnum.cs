 /*
  * Declares two command enums: GoodsEditEnum for edits to the current item and WorkBenchEnum for
  * workbench buttons.
  */
 namespace K.Core.Definition 
 {
     public enum GoodsEditEnum
     {
         UpdateNumber,		    //修改数量
         DeleteItem,				//删除当前商品
         GiveItem,				//赠送
         UpdatePrice,			//修改价格
         UpdateAmt,              //修改金额
         Discount,               //折扣
         Exchange,               //换码
         SalesMan                //修改承运员
     }
     /// <summary>
     /// 工作台按钮类型
     /// </summary>
     public enum WorkBenchEnum
     {
         /// <summary>
         /// No member has an explicit value, so members number from 0 in declaration order.
         /// Inserting or reordering a member changes the integer of every later one, which matters
         /// wherever these numbers are stored or compared.
         /// </summary>
         WholeCancel,
         WholeDiscount,
         OrderDiscount,
         Shelling,
         ClearZero,
         CheckDiscounts,
         ReWeight,
         OrderRemark,
         ReturnGoods,
         RepeatPrint,
         OrderQuery,
         TakeOut,
         QueryVip,
         OpenRecharge,
         VipRegister,
         OpenTherCash,
         GiftCoupon,
         PrinterStatus,
         ClassShift,
         DayShift,
         OpenInventory,
         UnionPay,
         Practice,
         PayIn,
         StorePay,
         Cashs,
         VipCreditSettleMethod,
         IntegralDumpMethod,
         PriceTag,
         VipOpenCard,
         VipAdjustIntegral,
         ChangeICards,
         ModifyVipInfo,
         ReplaceCard,
         RefundCard,
         Minimize,
         OrderBargain

     }
 }
