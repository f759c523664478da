/*
 * Holds only theme_type as a string; nothing here restricts its values.
 */
namespace K.Model.Responses
{
    public class GetThemeDataModel
    {
        /// <summary>
        /// 主题类型: red-默认红色、green-青草绿、blue-蓝色、yellow-中国金黄、custom-自定义
        /// </summary>
        public string theme_type { get; set; }
    }
}
