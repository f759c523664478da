namespace J.Core.Ioc
{
    /// <summary>
    /// 容器：既可注册也可解析
    /// </summary>
    public interface IContainerExtension : IContainerProvider, IContainerRegistry
    {
    }
}
