 /*
  * Two implicitly numbered states: Start is 0, Close is 1.
  */
 namespace K.Core.Events
 {
     public enum AliPayOperateType
     {
         Start, Close
     };
 }
