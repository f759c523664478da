/*
 * Attribute holding a full Size and a SmallSize, which BaseViewModel.ReSetLang chooses between by
 * screen ratio and scales by language.
 */
using System;

namespace K.Core.ViewModels
{
    public class LangFontSizeAttribute : Attribute
    {
        public double Size { get; set; }

        public double SmallSize { get; set; }

        public LangFontSizeAttribute(double size, double smallSize)
        {
            Size = size;
            SmallSize = smallSize;
        }
    }
}
