/*
 * Code-behind that only builds the control's XAML-defined content and adds no behaviour of its
 * own.
 */
using K.LoginModule.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace K.LoginModule.Views
{
    /// <summary>
    /// DataSyncView.xaml 的交互逻辑
    /// </summary>
    public partial class DataSyncView : UserControl
    {
        
        public DataSyncView()
        {
            InitializeComponent();
        }

    }
}
