 namespace K.Core.IniConfig
 {
     /// <summary>
     /// 会员卡类型
     /// </summary>
     public enum IniEnumCardTypeCode
     {
         /// <summary>
         /// 磁条卡
         /// </summary>
         CK = 1,
         /// <summary>
         /// IC卡
         /// </summary>
         IC = 2
     }
 }
