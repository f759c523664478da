using System.Windows;

namespace K.Controls.Tools
{
    /// <summary>
    /// 带一个参数的路由事件参数（翻页、状态切换等）
    /// </summary>
    /// <typeparam name="T">参数类型</typeparam>
    public class FunctionEventArgs<T> : RoutedEventArgs
    {
        public FunctionEventArgs(T info)
        {
            Info = info;
        }

        public FunctionEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }

        /// <summary>
        /// 参数
        /// </summary>
        public T Info { get; set; }
    }
}
