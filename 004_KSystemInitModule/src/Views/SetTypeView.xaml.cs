/*
 * Code-behind for a view with two bordered choices, bderp and bdsaas, whose Tag values are passed
 * to the SetTypeViewModel's TypeCommand. On load it keeps the view model and may apply a type
 * already held in the shared settings. When reinitializing, it highlights a border chosen from
 * config. It also registers close and choice actions with QuickKeyManager, to which every key
 * press is forwarded. A mouse click on a border highlights it and runs the command after a short
 * delay.
 */
using J.Wpf.Regions;
using K.SystemInitModule.ViewModels;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;

namespace K.SystemInitModule.Views
{
    /// <summary>
    /// Interaction logic for SetTypeView.xaml
    /// </summary>
    public partial class SetTypeView : UserControl, INavigationAware
    {
        private SetTypeViewModel vm;

        public SetTypeView()
        {
            InitializeComponent();
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            Core.Definition.QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(e.Key));
            base.OnPreviewKeyDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is SetTypeViewModel vm)
            {
                this.vm = vm;
                this.Focusable = true;
                this.Focus();

                // A stored server_type is applied at once unless the view was reached by going
                // back. A value of "1" maps to "saas" and any other non-empty value maps to "erp".
                if (!string.IsNullOrEmpty(Core.Common.GlobalClass.ShareSetting?.server_type) && !vm.IsBack)
                {
                    var server_type = Core.Common.GlobalClass.ShareSetting.server_type == "1"? "saas":"erp";
                    vm.Type(server_type);
                }

                // When the config key IsReinitialize is "1", the border matching ServerType gets
                // the resource brush: bdsaas for "1", bderp for anything else.
                if (Controls.Controls.Helper.ConfigHelper.ReadValue("IsReinitialize") == "1")
                {
                    if (Controls.Controls.Helper.ConfigHelper.ReadValue("ServerType") == "1")
                    {
                        bdsaas.BorderBrush = (Brush)Application.Current.Resources["F1C87FF_1C87FF_ED7C32_1C87FF_Brush"];
                    }
                    else
                    {
                        bderp.BorderBrush = (Brush)Application.Current.Resources["F1C87FF_1C87FF_ED7C32_1C87FF_Brush"];
                    }
                }

                Core.Definition.QuickKeyManager.Instance.AddKeyOperate(Core.Definition.QuickKeyDefined.SetTypeView_Close, () =>
                {
                    vm?.UpCommand.Execute();
                });

                Core.Definition.QuickKeyManager.Instance.AddKeyOperate(Core.Definition.QuickKeyDefined.SetTypeView_Erp, () =>
                {
                    bderp.BorderBrush = (Brush)Application.Current.Resources["F1C87FF_1C87FF_ED7C32_1C87FF_Brush"];
                    // If Tag is null, null is passed to the command.
                    vm.TypeCommand.Execute(bderp.Tag?.ToString());
                });

                Core.Definition.QuickKeyManager.Instance.AddKeyOperate(Core.Definition.QuickKeyDefined.SetTypeView_Saas, () =>
                {
                    bdsaas.BorderBrush = (Brush)Application.Current.Resources["F1C87FF_1C87FF_ED7C32_1C87FF_Brush"];
                    vm.TypeCommand.Execute(bdsaas.Tag?.ToString());
                });



            }
        }

        private void bderp_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.DataContext is SetTypeViewModel vm)
            {
                if (e.Source is Border bd)
                {
                    // The brush is set on the UI thread right away. The command runs from a
                    // background task after 200 ms and is marshalled back with Dispatcher.Invoke,
                    // so the highlight can show before the command acts.
                    bd.BorderBrush = (Brush)Application.Current.Resources["F1C87FF_1C87FF_ED7C32_1C87FF_Brush"];

                    Task.Factory.StartNew(() => {
                        Core.Tools.TaskEx.Delay(200).Wait();
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            vm?.TypeCommand.Execute(bd.Tag?.ToString());
                        }));
                    });
                }
            }
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning false means this instance never reports itself as a match for a navigation
            // request.
            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

    }
}
