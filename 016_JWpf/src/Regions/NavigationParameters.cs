using J.Core.Common;

namespace J.Wpf.Regions
{
    /// <summary>
    /// 导航参数（"a=b&amp;c=d" 查询串，值按原样保存）
    /// </summary>
    public class NavigationParameters : ParametersBase
    {
        public NavigationParameters()
        {
        }

        public NavigationParameters(string query) : base(query)
        {
        }
    }
}
