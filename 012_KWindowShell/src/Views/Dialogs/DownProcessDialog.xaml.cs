using System.Windows.Controls;

namespace K.WindowShell.Views.Dialogs
{
    /// <summary>
    /// DownProcessDialog.xaml 的交互逻辑
    /// </summary>
    public partial class DownProcessDialog : UserControl
    {
        public DownProcessDialog()
        {
            InitializeComponent();
        }
    }
}
