/*
 * Base class for view models: derived properties call OnPropertyChanged so bound controls refresh.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace K.Core.Models
{
    /// <summary>
    /// 界面数据模型基类，属性改变时通知绑定的控件
    /// </summary>
    public class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 通知属性已改变；不传名称时取调用者的属性名
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null-conditional call means nothing is raised while no handler is attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
