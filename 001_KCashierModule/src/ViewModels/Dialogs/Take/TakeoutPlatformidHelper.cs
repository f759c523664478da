/*
 * Maps a takeout platform id string to the pack URI of a bundled image, or to an empty string when
 * no image exists for that id.
 */
namespace K.CashierModule.ViewModels.Dialogs.Take
{
    /// <summary>
    /// 外卖渠道编号对应的图标
    /// </summary>
    public static class TakeoutPlatformidHelper
    {
        /// <summary>
        /// 渠道图标；只有抖音（12）在本程序的图片里有对应图标，其它渠道不显示图标
        /// </summary>
        public static string GetPlatformIcon(string takeoutPlatformId)
        {
            switch (takeoutPlatformId)
            {
                case "12":
                    return "/TelsaTia.CashierModule;component/Images/song_douyin.png";
                // Every other id, null included, falls through to default, so callers always get a
                // string and never null.
                default:
                    return string.Empty;
            }
        }
    }
}
