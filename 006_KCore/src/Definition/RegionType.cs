 /*
  * String constants naming view regions, declared const so they can be used as compile-time values
  * and attribute arguments.
  */
 namespace K.Core.Definition
 {
     public class RegionType
     {
         public const string MainViewRegion = "MainViewRegion";
         public const string TopViewRegion = "TopViewRegion";
         public const string BottomRegion = "BottomRegion";
         public const string ContentRegion = "ContentRegion";
         public const string RightViewRegion = "RightViewRegion";
     }
 }
