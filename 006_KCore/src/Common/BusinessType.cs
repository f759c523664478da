 /*
  * Business context tags; None is 0, so CurPageBusiness starts as None.
  */
 namespace K.Core.Common
 {
     public enum BusinessType
     {
         None = 0,
         Inventory = 1, // 盘点
     }
 }
