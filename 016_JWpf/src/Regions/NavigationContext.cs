/*
 * Carries one navigation request: the region it happens in, the target view name, and its
 * parameters, which become an empty set when null is passed so handlers can read them without a
 * null check.
 */
namespace J.Wpf.Regions
{
    /// <summary>
    /// 导航上下文
    /// </summary>
    public class NavigationContext
    {
        public NavigationContext(IRegion region, string target, NavigationParameters parameters)
        {
            Region = region;
            Target = target;
            Parameters = parameters ?? new NavigationParameters();
        }

        /// <summary>
        /// 导航所在区域
        /// </summary>
        public IRegion Region { get; }

        /// <summary>
        /// 导航目标名称
        /// </summary>
        public string Target { get; }

        /// <summary>
        /// 导航参数
        /// </summary>
        public NavigationParameters Parameters { get; }
    }
}
