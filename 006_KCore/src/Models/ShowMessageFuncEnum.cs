 namespace K.Core.Models
 {
     /// <summary>
     /// 弹出框按钮类型
     /// </summary>
     public enum ShowMessageFuncEnum
     {
         /// <summary>
         /// 没有按钮
         /// </summary>
         None = 0,
         /// <summary>
         /// 确定按钮
         /// </summary>
         Ok = 1,

         /// <summary>
         ///取消按钮
         /// </summary>
         Cancel = 2,

         /// <summary>
         /// 保存按钮
         /// </summary>
         Save = 3
     }
     /// <summary>
     /// None is -1, so the default of an unset field is KeyboardMode (0), not None.
     /// </summary>
     public enum OperateModeEnum
     {
         None = -1,
         KeyboardMode = 0,
         TouchMode = 1,
         MixedMode = 2,
         /// <summary>
         /// 存酒模式（本版本没有设为此模式的地方，收银界面的优惠券提示按它判断）
         /// </summary>
         存酒模式 = 3
     }
 }
