using System;

namespace J.Core.Commands
{
    /// <summary>
    /// 无参数命令
    /// </summary>
    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action _executeMethod;

        public DelegateCommand(Action executeMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        public void Execute()
        {
            _executeMethod();
        }

        /// <summary>
        /// 执行命令（参数不使用）
        /// </summary>
        public void Execute(object parameter)
        {
            // Any parameter is ignored, including a non-null one.
            Execute();
        }

        /// <summary>
        /// Called through ICommand.Execute. The UI parameter is dropped.
        /// </summary>
        protected override void ExecuteCore(object parameter)
        {
            Execute();
        }
    }

    /// <summary>
    /// 带参数命令
    /// </summary>
    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> _executeMethod;

        public DelegateCommand(Action<T> executeMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        public void Execute(T parameter)
        {
            _executeMethod(parameter);
        }

        /// <summary>
        /// 以默认参数执行命令
        /// </summary>
        public void Execute()
        {
            // default(T) is null for reference types and zero or false for value types.
            Execute(default(T));
        }

        protected override void ExecuteCore(object parameter)
        {
            Execute(Cast(parameter));
        }

        /// <summary>
        /// 界面传入的参数转为 T（null 为默认值；XAML 中的字符串参数按 T 转换）
        /// </summary>
        private static T Cast(object parameter)
        {
            if (parameter == null)
            {
                return default(T);
            }
            // A value that already is T (or a subtype) is returned without conversion.
            if (parameter is T value)
            {
                return value;
            }
            // Unwraps Nullable so int? converts as int, because Convert.ChangeType cannot target a
            // Nullable type.
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type.IsEnum)
            {
                // Enum names match case-sensitively here, so "Red" parses but "red" throws.
                return (T)Enum.Parse(type, parameter.ToString());
            }
            // Uses the current culture. A value that cannot be converted throws instead of
            // yielding default.
            return (T)Convert.ChangeType(parameter, type);
        }
    }
}
