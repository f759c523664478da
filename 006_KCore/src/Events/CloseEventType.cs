 namespace K.Core.Events
 {
     /// <summary>
     /// 界面关闭事件对象
     /// </summary>
     public enum CloseEventType
     {
         /// <summary>
         /// LoadingView is value 0 and therefore the default of an unassigned field.
         /// </summary>
         LoadingView, MoreView
     }
 }
