/*
 * Code-behind for a settings view that only builds its XAML content through InitializeComponent
 * and adds no logic of its own.
 */
using K.CashierModule.ViewModels;
using K.CashierModule.Models;
using K.Core.Common;
using K.Controls.Controls;
using K.Controls.Properties;
using K.Model.Requests;

using System.Windows;
using System.Windows.Controls;
using System.IO.Ports;
using K.Controls.Controls.Helper;
using System.Windows.Controls.Primitives;

namespace K.CashierModule.Views
{
    /// <summary>
    /// Interaction logic for SettingView.xaml
    /// </summary>
    public partial class SettingView : UserControl
    {
        public SettingView()
        {
            InitializeComponent();
        }
    }
}
