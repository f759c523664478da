/*
 * Code-behind for a WPF setup screen that registers this terminal against an "erp" or "saas"
 * server. Loading captures the view model, shows or hides the merchant field by server type, sets
 * focus, and registers keyboard shortcuts that OnPreviewKeyDown later feeds through
 * QuickKeyManager. Text edits and toggle changes run Grid_TextChanged, which recomputes the view
 * model's BtnIsEnabled. btn_Click builds a RegisterModel and calls the data service on a
 * background task, marshalling dialogs and model state back through the Dispatcher; on success it
 * saves settings and publishes SystemInitSuccessEvent. The temp field carries a force flag from a
 * first attempt into a retry the user confirms.
 */
#pragma warning disable 1591

namespace K.SystemInitModule.Views {
    using J.Wpf.Services.Dialogs;
    using K.Controls.Controls;
    using K.Controls.Controls.Helper;
    using K.Controls.Properties;
    using K.Core.Common;
    using K.Core.Definition;
    using K.Core.Events;
    using K.Core.Tools;
    using K.Model.Requests;
    using K.Model.Responses;
    using K.SystemInitModule.ViewModels;
    using K.SystemInitModule.Views;
    using System;
    using System.CodeDom.Compiler;
    using System.Configuration;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    
    
    /// <summary>
    /// SetMerchantView.xaml 的交互逻辑
    /// </summary>
    public partial class SetMerchantView : UserControl {
        
        /// <summary>
        /// Assigned only in UserControl_Loaded; SetFocuse, posid_TextChanged and the shortcut
        /// actions read this field rather than DataContext, so they depend on Loaded having found a
        /// SetMerchantViewModel.
        /// </summary>
        private SetMerchantViewModel vm;

        /// <summary>
        /// Sent as is_force on each registration; it starts empty and becomes "1" once the user
        /// confirms the re-register prompt, and stays "1" for later attempts from this instance.
        /// </summary>
        private string temp = string.Empty;
        
        public SetMerchantView() {
            this.InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Every key goes to QuickKeyManager first, keyed by this view's type and the numeric
            // Key value, which is how the shortcuts added in UserControl_Loaded get triggered.
            QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(e.Key), null);
            base.OnPreviewKeyDown(e);
        }

        private void Grid_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // TextChanged can fire while bindings fill the boxes before the control is loaded;
            // those early events are ignored, and Loaded runs this method once itself.
            if (!this.IsLoaded)
            {
                return;
            }//退回起始位置导致TextChanged 事件更新状态
            var vm = this.DataContext as SetMerchantViewModel;
            if (vm != null)
            {
                // Type is matched as the literal strings "erp" and "saas"; any other value leaves
                // BtnIsEnabled as it was.
                switch (vm.SetMerchantModel.Type)
                {
                    case "erp":              
                        // For erp the store is always required, and in manual mode the POS id too.
                        // Example: store "A01", IsManual true, posid empty falls through both
                        // else-if tests and disables the button; with IsManual false the same
                        // store enables it.
                        if (string.IsNullOrWhiteSpace(stroe.Text))
                        {
                            vm.BtnIsEnabled = false;
                        }
                        else if (vm.SetMerchantModel.IsManual && !string.IsNullOrWhiteSpace(posid.Text))
                        {
                            vm.BtnIsEnabled = true;
                        }
                        else if (!vm.SetMerchantModel.IsManual && !string.IsNullOrWhiteSpace(stroe.Text))
                        {
                            vm.BtnIsEnabled = true;
                        }
                        else
                        {
                            vm.BtnIsEnabled = false;
                        }
                        break;
                    case "saas":
                        // For saas merchant and store are both required, and posid only when
                        // IsManual is true. Example: merchant "M1", store "S1", IsManual false
                        // enables the button even with posid empty.
                        if (!string.IsNullOrWhiteSpace(merchant.Text) && !string.IsNullOrWhiteSpace(stroe.Text)
                        && (vm?.SetMerchantModel?.IsManual != true || !string.IsNullOrWhiteSpace(posid.Text)))
                        {
                            vm.BtnIsEnabled = true;
                        }
                        else
                        {
                            vm.BtnIsEnabled = false;
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        
        /// <summary>
        /// Runs from the button and from the Ok shortcut and the re-register retry, which pass null
        /// sender and args, so nothing here reads them.
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e) {
            var vm = this.DataContext as SetMerchantViewModel;
            if (vm != null)
            {
                // IsWait is set before the background task starts and cleared in its finally
                // block, so a second click or shortcut during a request returns here instead of
                // sending a duplicate registration.
                if (vm.SetMerchantModel.IsWait)
                {
                    return;
                }

                // The shortcut and retry paths bypass the button itself, so its enabled state is
                // checked again here.
                if (!btn.IsEnabled)
                {
                    return;
                }

                var code = string.Empty;
                // A POS code is sent only when the manual toggle is checked; otherwise Pos_Code
                // goes out as an empty string.
                if (togglebtn.IsChecked.Value)
                {
                    code = vm.SetMerchantModel.PosId;                    
                }

                vm.SetMerchantModel.IsWait = true;

                // Registration, the registry check and the config writes run on a thread-pool
                // task; anything touching UI or bound state is pushed back with Dispatcher.Invoke.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                    RegisterModel model = new RegisterModel();

                    if (vm.SetMerchantModel.Type == EnumDef.ServerType.saas.ToString())
                    {
                        model.Server_Type = EnumDef.ServerType.saas.GetHashCode().ToString();
                        model.Server_Name = vm.SetMerchantModel.Address.Trim();
                    }
                    else
                    {
                        model.Server_Type = EnumDef.ServerType.erp.GetHashCode().ToString();
                        model.Server_Name = vm.SetMerchantModel.Address.Trim() + ":"
                            + vm.SetMerchantModel.Port.Trim();
                    }
                    model.shop_admin_id = vm.SetMerchantModel.Merchant;
                    model.Branch_Code = vm.SetMerchantModel.Store;
                    model.Pos_Code = code;
                    model.is_force = this.temp;

                    // Four outcomes follow: Success, Other (POS code in use), Again (server asks
                    // to confirm re-registration), and anything else including a null result.
                    var result = vm.dataService.Register(model);

                    if (result != null && result.Code == CodeType.Success)
                    {
                        // The device id is ensured in the registry before the new settings are
                        // stored; its own errors are logged and do not stop registration.
                        CheckDeviceID();

                        // The exe config's PosId is changed only if the key already exists;
                        // RefreshSection makes later ConfigurationManager reads see the new value
                        // instead of the cached one.
                        Configuration cfa = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                        var s = cfa.AppSettings.Settings["PosId"];
                        if (s != null)
                        {
                            s.Value = result.Data.Pos_Code;
                            cfa.Save(ConfigurationSaveMode.Modified);
                        }
                        ConfigurationManager.RefreshSection("appSettings");

                        // ServerAddress keeps the combined "address:port" for erp while ServerPort
                        // is also stored separately; the POS code saved is the one the server
                        // returned, not the one typed.
                        ConfigHelper.WriteValue("IsReinitialize", "0");
                        ConfigHelper.WriteValue("Langs", GlobalClass.Lang.ToString());
                        ConfigHelper.WriteValue("PosId", result.Data.Pos_Code);
                        ConfigHelper.WriteValue("ServerAddress", model.Server_Name);
                        ConfigHelper.WriteValue("ServerType", model.Server_Type);
                        ConfigHelper.WriteValue("ServerPort", vm.SetMerchantModel.Port);
                        ConfigHelper.WriteValue("ShopAdmin", model.shop_admin_id);
                        ConfigHelper.WriteValue("Branch", model.Branch_Code);
                        ConfigHelper.WriteValue("IsProxy", "0");
                        ConfigHelper.WriteValue("WarehouseNo", "");
                        ConfigHelper.WriteValue("ErpNo", result.Data.erp_no);
                        ConfigHelper.WriteValue("ErpName", result.Data.erp_name);
                        vm?.logger.Info($"注册页面-------------erpno:{ result.Data.erp_no }---------erpname:{ result.Data.erp_name}");

                        string title = Lang.label_registered_suc,
                            message = Lang.label_pos_no_ + result.Data.Pos_Code,
                            text = Lang.label_go_to_cashier;
                        // Dialogs, regions and events are touched on the UI thread; the main
                        // region is cleared and SystemInitSuccessEvent published only after the
                        // tips dialog call returns.
                        this.Dispatcher.Invoke(() =>
                        {
                            vm.dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=success" +
                    "&title=" + title + "&message=" + message + "&text=" + text + "&logo=true"),
                    null);
                            vm.regionManager.Regions["MainViewRegion"].RemoveAll();
                            vm.eventAggregator.GetEvent<SystemInitSuccessEvent>().Publish();
                        });
                    }
                    else if (result != null && result.Code == CodeType.Other)
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            // The "#" in text separates two button captions, cancel and authorize;
                            // choosing Yes opens UserAuthView with the same server and code values
                            // that were just sent.
                            vm.dialogService.Show("TipsDialog", new DialogParameters("icontype=warn" +
                    "&title=" + Lang.label_channel_occupancy +
                    "&message=" + Lang.tip_current_pos_code_occupy1 + model.Pos_Code + Lang.tip_current_pos_code_occupy2 +
                    "&text=" + Lang.bt_cancel + "#" + Lang.bt_to_authorize),
                    dr =>
                    {
                        if (dr.Result == ButtonResult.Yes)
                        {
                            vm.dialogService.ShowDialog("UserAuthView", new DialogParameters("server_type=" + model.Server_Type
                            + "&server_name=" + model.Server_Name + "&company_code=" + model.Company_Code
                            + "&branch_code=" + model.Branch_Code + "&pos_code=" + model.Pos_Code),
                        null);
                        }
                    });
                        });
                    }
                    else if (result != null && result.Code == CodeType.Again)
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            // Shows the server's message; on Yes temp becomes "1" and btn_Click is
                            // re-run from a background task after a 300 ms wait, on the UI thread,
                            // so the IsWait and enabled guards apply again to the forced attempt.
                            vm.dialogService.Show("TipsDialog", new DialogParameters("icontype=warn" +
                       "&title=" + Lang.label_register_again +
                       "&message=" + result?.Message +
                       "&text=" + Lang.bt_cancel + "#" + Lang.bt_register_continue),
                     dr =>
                     {
                         if (dr.Result == ButtonResult.Yes)
                         {
                             this.temp = "1";
                             Task.Factory.StartNew(() =>
                             {
                                 TaskEx.Delay(300).Wait();
                                 this.Dispatcher.Invoke(() =>
                                 {
                                     btn_Click(null, null);
                                 });
                             });
                         }
                     });
                        });
                    }
                    else
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            // A null result means no response, so a network message is shown;
                            // otherwise the server's own message is used, and focus returns to the
                            // field the user most likely has to correct.
                            vm.SetTopTips(IconTypes.fail, result == null ? Lang.tip_connection_failed_check_network_try_again : result?.Message);
                            this.SetFocuse();
                        });
                    }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions are only logged; no message reaches the user, but the finally
                        // block below still releases IsWait.
                        vm?.logger.Error(ex, "注册失败");
                    }
                    finally
                    {
                    // Runs for every outcome, including exceptions, so the screen is never left
                    // stuck in the waiting state.
                    this.Dispatcher.Invoke(() =>
                    {
                        vm.SetMerchantModel.IsWait = false;
                    });
                    }
                });
            }
        }
        private void SetFocuse()
        {
            // In manual mode the POS id box gets focus, otherwise the store box; Focusable is set
            // first so Focus can succeed.
            if (vm.SetMerchantModel.IsManual)
            {
                posid.Focusable = true;
                posid.Focus();
            }
            else
            {
                stroe.Focusable = true;
                stroe.Focus();
            }
        }
        //检查机器码
        private void CheckDeviceID()
        {
            try
            {
                // Reads the device id from HKLM and, only when it is missing or empty, writes
                // GlobalClass.MAC as the value; a failed read or write is logged and swallowed.
                var reg = new RegistryHelper();
                var deviceid = reg.GetValue(RegistryHelper.KeyType.HKLM,
                    GlobalClass.RegistryDeviceIdKey, GlobalClass.RegistryDeviceName);
                vm?.logger.Info($"————————————SetMerchantView注册表读取为：{deviceid}————————————");
                if (string.IsNullOrEmpty(deviceid))
                {
                    string guid = GlobalClass.MAC;
                    reg.SetValue(RegistryHelper.KeyType.HKLM,
                                GlobalClass.RegistryDeviceIdKey, GlobalClass.RegistryDeviceName, guid);
                }
            }
            catch (Exception ex)
            {
                vm?.logger.Error(ex, "读写注册表错误");
            }
        }
        
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            var vm = this.DataContext as SetMerchantViewModel;
            if (vm != null) {
                this.vm = vm;

                // The case guards compare against the enum names, so these branches match the same
                // "erp" and "saas" strings Grid_TextChanged uses; erp hides the merchant box and
                // starts on the store box.
                switch (vm.SetMerchantModel.Type)
                {
                    case var type when type == EnumDef.ServerType.erp.ToString():
                        merchant.Visibility = Visibility.Collapsed;
                        stroe.Focus();
                        if (vm.SetMerchantModel.IsTextSelectAll)
                        {
                            stroe.SelectAll();
                        }
                        break;
                    case var type when type == EnumDef.ServerType.saas.ToString():
                        merchant.Visibility = Visibility.Visible;
                        merchant.Focus();
                        if (vm.SetMerchantModel.IsTextSelectAll)
                        {
                            merchant.SelectAll();
                        }
                        break;
                }

                // Sets the initial button state from the loaded values; Grid_TextChanged ignores
                // its arguments, so nulls are fine.
                this.Grid_TextChanged(null, null);
            }
            if (!string.IsNullOrEmpty(stroe.Text))//有默认值不进行全选
            {
                // The comparison with false is also false when vm is null, so the caret is moved
                // to the end only when a model exists and select-all is off.
                if (this.vm?.SetMerchantModel.IsTextSelectAll==false)
                {
                    stroe.SelectionStart = stroe.Text.Length;
                }
            }            
            
            // Shortcuts are registered every time Loaded fires; Close runs the view model's
            // UpCommand.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.SetMerchantView_Close, () => { this.vm?.UpCommand.Execute(); });
            // Checks the model values, not the box text, in on-screen order: merchant when
            // visible, then store, then POS id when the toggle is on. The first empty one gets
            // focus and registration starts only when none is empty.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.SetMerchantView_Ok, () =>
            {
                if (merchant.Visibility == Visibility.Visible)
                {
                    if (string.IsNullOrEmpty(this.vm?.SetMerchantModel.Merchant))
                    {
                        merchant.Focus();
                        return;
                    }
                }

                if (string.IsNullOrEmpty(this.vm?.SetMerchantModel.Store))
                {
                    stroe.Focus();
                    return;
                }

                if (togglebtn.IsChecked.Value)
                {
                    if (string.IsNullOrEmpty(this.vm?.SetMerchantModel.PosId))
                    {
                        posid.Focus();
                        return;
                    }
                }
                btn_Click(null, null);
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.SetMerchantView_SetMerchant, () => { merchant.Focus(); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.SetMerchantView_SetStroe, () => { stroe.Focus(); });
            // Mirrors togglebtn_Click from the keyboard: flips the toggle, moves focus to the POS
            // id or back to the first visible field, and recomputes the button state.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.SetMerchantView_OpenPosId, () =>
            {
                togglebtn.IsChecked = !togglebtn.IsChecked;
                if (togglebtn.IsChecked.Value)
                {
                    posid.Focus();
                }
                else
                {
                    if (merchant.Visibility == Visibility.Visible)
                    {
                        merchant.Focus();
                        merchant.SelectAll();
                    }                        
                    else
                    {
                        stroe.Focus();
                        stroe.SelectAll();
                    }
                }
                this.Grid_TextChanged(null, null);
            });
        }

        private void posid_TextChanged(object sender, TextChangedEventArgs e)
        {
            // In manual mode, once the typed POS id differs from SrcPosId, SrcPosId is cleared for
            // good. Example: SrcPosId "001" and the user types "0012", so SrcPosId becomes "" and
            // is not restored by typing "001" again.
            if (this.vm != null && this.vm.SetMerchantModel != null && this.vm.SetMerchantModel.IsManual)
            {
                var str = this.vm.SetMerchantModel.SrcPosId;
                if (!string.IsNullOrEmpty(str))
                {
                    if (posid.Text != str)
                    {
                        this.vm.SetMerchantModel.SrcPosId = "";
                    }
                }
            }
        }

        private void posid_GotFocus(object sender, RoutedEventArgs e)
        {
            // The focus highlight is a brush read by key from application resources and swapped
            // back on LostFocus below.
            this.bdposid.Background = (Brush)Application.Current.Resources["F1C87FF_1C87FF_ED7C32_1C87FF_Brush"];
        }

        private void posid_LostFocus(object sender, RoutedEventArgs e)
        {
            this.bdposid.Background = (Brush)Application.Current.Resources["FFFFFFF20_D4D5DA_FFFFFF20_D4D5DA_Brush"];
        }

        /// <summary>
        /// Turning the toggle on focuses and selects the POS id box and highlights its border;
        /// turning it off sends focus to merchant when visible, otherwise store. The button state
        /// is recomputed in any case.
        /// </summary>
        private void togglebtn_Click(object sender, RoutedEventArgs e)
        {
            if (sender is ToggleButton)
            {
                if ((sender as ToggleButton).IsChecked.GetValueOrDefault())
                {
                    posid.Focus();
                    posid.SelectAll();
                    this.bdposid.Background = (Brush)Application.Current.Resources["F1C87FF_1C87FF_ED7C32_1C87FF_Brush"];
                }
                else
                {
                    if (merchant.Visibility == Visibility.Visible)
                    {
                        merchant.Focus();
                        merchant.SelectAll();
                    }                        
                    else
                    {
                        stroe.Focus();
                        stroe.SelectAll();
                    }
                }
            }
            this.Grid_TextChanged(null, null);
        }
    }
}

#pragma warning restore 1591
