 /*
  * Names the themes, their two base colours and two shadow resource keys.
  */
 namespace K.Core.Common
 {
     /// <summary>
     /// 主题名（资源字典名）
     /// </summary>
     public enum ThemeKey
     {
         /// <summary>
         /// Numbered from 0 in declaration order, so inserting a member shifts the numbers of those
         /// after it.
         /// </summary>
         BlackTheme,
         WhiteTheme,
         NewBlackTheme,
         NewWhiteTheme,
         FreshBlackTheme,
         FreshWhiteTheme
     }

     /// <summary>
     /// 主题的底色，主题名里含有这个词
     /// </summary>
     public enum ThemeColorType
     {
         Black,
         White
     }

     /// <summary>
     /// 样式字典里阴影效果的资源键
     /// </summary>
     public enum ShadowEffectKey
     {
         EffectShadow4,
         EffectShadow_White
     }
 }
