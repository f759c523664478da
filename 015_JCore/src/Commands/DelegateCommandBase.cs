using System;
using System.Windows.Input;

namespace J.Core.Commands
{
    /// <summary>
    /// 命令基类（ICommand，始终可执行）
    /// </summary>
    public abstract class DelegateCommandBase : ICommand
    {
        /// <summary>
        /// Handlers are discarded because CanExecute is always true, so there is never anything to
        /// re-query.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Receives the raw ICommand parameter. Each subclass decides how to convert it.
        /// </summary>
        protected abstract void ExecuteCore(object parameter);

        bool ICommand.CanExecute(object parameter)
        {
            return true;
        }

        void ICommand.Execute(object parameter)
        {
            ExecuteCore(parameter);
        }
    }
}
