using K.CashierModule.ViewModels;
using K.CashierModule.Models;
using K.Core.Base;
using K.Core.Common;
using K.Core.Methods.Manager;
using K.Core.Utils;
using K.Controls.Controls;
using K.Controls.Properties;
using K.Model.Categories;
using K.Model.Requests;
using K.Service.SystemService;
using K.Service.BusinessService;

using System.Windows;
using System.Windows.Controls;
using System.IO.Ports;
using K.Controls.Controls.Helper;
using K.Core.Common.Data;
using K.Core.Extentions;
using System.Windows.Controls.Primitives;

namespace K.CashierModule.Views
{
    /// <summary>
    /// Interaction logic for SettingView.xaml
    /// </summary>
    public partial class SettingView : UserControl
    {
        /// <summary>
        /// Holds no code-behind logic; the view consists only of its XAML.
        /// </summary>
        public SettingView()
        {
            InitializeComponent();
        }
    }
}
