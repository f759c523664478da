using System.Windows.Controls;

namespace K.WindowShell.Views.Dialogs
{
    /// <summary>
    /// UserAuthDialog.xaml 的交互逻辑
    /// </summary>
    public partial class UserAuthDialog : UserControl
    {
        public UserAuthDialog()
        {
            InitializeComponent();
        }
    }
}
