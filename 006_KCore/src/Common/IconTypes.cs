 /*
  * Each icon member carries an EnumDescription holding the component resource path of its image.
  */
 using K.Core.Attributes;

 namespace K.Core.Common
 {
     public enum IconTypes
     {
         [EnumDescription(@"/K.WindowShell;component/Images/fail.png")]
         fail,
         [EnumDescription(@"/K.WindowShell;component/Images/warn.png")]
         warn,
         [EnumDescription(@"/K.WindowShell;component/Images/success.png")]
         success
     }
 }
