namespace J.Wpf.Regions
{
    /// <summary>
    /// 参与导航的视图或视图模型
    /// </summary>
    public interface INavigationAware
    {
        /// <summary>
        /// 导航到此视图后调用
        /// </summary>
        void OnNavigatedTo(NavigationContext navigationContext);

        /// <summary>
        /// 区域中已有的此视图能否作为本次导航目标（false 时新建视图）
        /// </summary>
        bool IsNavigationTarget(NavigationContext navigationContext);

        /// <summary>
        /// 离开此视图前调用
        /// </summary>
        void OnNavigatedFrom(NavigationContext navigationContext);
    }
}
