 /*
  * Two-member enum, implicitly numbered: Separate is 0, One is 1.
  */
 namespace K.Core.Definition
 {
     public enum SacleType{Separate,One};
 }
