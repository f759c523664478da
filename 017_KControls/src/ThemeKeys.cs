namespace K.Controls
{
    /// <summary>
    /// 主题中颜色资源的名称
    /// </summary>
    public static class APPColor
    {
        public const string CommonGreenBrush = nameof(CommonGreenBrush);
        public const string FF3BD23_FA8233_ED7C32_FA8233_Brush = nameof(FF3BD23_FA8233_ED7C32_FA8233_Brush);
        public const string FFFFFF30_B8BABE_FFFFF30_B8BABE_Brush = nameof(FFFFFF30_B8BABE_FFFFF30_B8BABE_Brush);
        public const string FFFFFF45_848789_FFFFF45_848789_Brush = nameof(FFFFFF45_848789_FFFFF45_848789_Brush);
        public const string FFFFFF80_31353C_FFFFF80_31353C_Brush = nameof(FFFFFF80_31353C_FFFFF80_31353C_Brush);
    }

    /// <summary>
    /// 主题中图标资源的名称
    /// </summary>
    public static class APPIcon
    {
        public const string FreshfoodBackIcon = nameof(FreshfoodBackIcon);
        public const string KeyboardBackIcon = nameof(KeyboardBackIcon);
        public const string TouchBackIcon = nameof(TouchBackIcon);
    }
}
