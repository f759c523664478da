 /*
  * Interface languages; GlobalClass.Lang defaults to zh, the first member.
  */
 namespace K.Core.Common
 {
     public enum Langs { zh, en, Lao };
 }
