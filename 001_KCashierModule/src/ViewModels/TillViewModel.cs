/*
 * Edits the cash box settings: port, open command, pulse interval and the IsPrintCash flag, backed
 * by the config keys BoxPort, BoxCommand and CashBoxInterval. The constructor runs LoadData, which
 * builds fixed option lists, puts any stored value missing from them first, and records
 * oldIsPrintCash. HasChanged compares the model with the stored config and that baseline. Save
 * validates and writes the values, and test opens the drawer through Print. IsPrintCash is never
 * written to config; on load it is derived from whether BoxPort is empty.
 */
using J.Core.Commands;
using J.Core.Ioc;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.Controls.Controls.Helper;
using K.Core.Common;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Label = K.Controls.Properties.Lang;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// 钱箱配置界面ViewModel
    /// </summary>
    public class TillViewModel : BaseViewModel
    {
        /// <summary>
        /// 钱箱设置model
        /// </summary>
        public TillModel TillModel { get; set; }

        /// <summary>
        /// Baseline for IsPrintCash, which has no config key. It is set in LoadData and again after
        /// a successful Save so that HasChanged can detect edits.
        /// </summary>
        private bool oldIsPrintCash;

        public DelegateCommand SaveCommand { get; set; }

        public DelegateCommand TestCommand { get; set; }


        /// <summary>
        /// 钱箱设置构造函数
        /// </summary>
        /// <param name="containerExtension"></param>
        public TillViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            TillModel = new TillModel();
            SaveCommand = new DelegateCommand(Save);
            TestCommand = new DelegateCommand(test);
            LoadData();
        }

        /// <summary>
        /// 加载用户数据
        /// </summary>
        public void LoadData()
        {
            // Serial ports come from CommHelper, followed by fixed non-serial port names.
            TillModel.ComList = new ObservableCollection<string>(CommHelper.GetComList());
            TillModel.ComList.Add("Usb");
            TillModel.ComList.Add("Lpt1");
            TillModel.ComList.Add("Lpt2");
            TillModel.ComList.Add("Lpt3");
            TillModel.ComList.Add("Lpt4");
            TillModel.ComList.Add("DLL1");
            TillModel.Port = ConfigHelper.ReadValue("BoxPort");
            // An empty stored port is shown as the localized "none" label and turns IsPrintCash
            // on.
            if (string.IsNullOrEmpty(TillModel.Port))
            {
                TillModel.Port = Label.label_none;
                TillModel.IsPrintCash = true;
            }
            else
            {
                TillModel.IsPrintCash = false;
            }
            oldIsPrintCash = TillModel.IsPrintCash;
            //干脆写死
            TillModel.IntervalList?.Clear();
            TillModel.IntervalList.Add("50");
            TillModel.IntervalList.Add("100");
            TillModel.IntervalList.Add("150");
            TillModel.IntervalList.Add("200");
            TillModel.IntervalList.Add("250");
            TillModel.IntervalList.Add("300");

            TillModel.CommandList?.Clear();
            // Commands are kept as comma-separated number strings, exactly as stored under
            // BoxCommand.
            TillModel.CommandList?.Add("27,112,0,96,96");
            TillModel.CommandList?.Add("27,112,0,10,200");
            TillModel.CommandList?.Add("27,112,0,60,255");
            TillModel.CommandList?.Add("27,64,27,112,0,96,96");

            var _CashboxInterval = ConfigHelper.ReadValue("CashBoxInterval");
            if (!string.IsNullOrEmpty(_CashboxInterval))
            {
                // CheckInterval treats non-numeric text as acceptable, so only an unlisted number
                // is inserted first: "75" is inserted, while "abc" and "100" are not.
                if (!CheckInterval(_CashboxInterval))
                {
                    TillModel.IntervalList.Insert(0, _CashboxInterval);
                }
            }
            TillModel.CashboxInterval = _CashboxInterval;
            // Non-numeric or non-positive values fall back to "100". A stored "-5" is still
            // inserted into the list above, but the selection becomes "100".
            if (!int.TryParse(_CashboxInterval, out int a) || a <= 0)
            {
                TillModel.CashboxInterval = "100";
            }

            //过滤已在列表的，列表外的放在首条
            var _Command = ConfigHelper.ReadValue("BoxCommand");
            // A stored command that is not a preset is inserted first so it can still be selected.
            if (!TillModel.CommandList.Contains(_Command))
            {
                TillModel.CommandList.Insert(0, _Command);
            }

            TillModel.Command = _Command;


        }

        /// <summary>
        /// Returns true for non-numeric text; for a number it returns whether that exact string is
        /// already in IntervalList.
        /// </summary>
        private bool CheckInterval(string _interval)
        {
            bool isOk = true;
            if (int.TryParse(_interval, out int a))
            {
                isOk = TillModel.IntervalList.Any(p => p == _interval);
            }
            return isOk;
        }

        /// <summary>
        /// Maps the "none" label to an empty port and treats a missing stored interval as "100",
        /// matching LoadData's default. So a fresh config with the model at "100" reports no
        /// change.
        /// </summary>
        public bool HasChanged()
        {
            var res = false;
            var oldPort = ConfigHelper.ReadValue("BoxPort");
            var oldPrintType = ConfigHelper.ReadValue("BoxCommand");
            var oldInterval = ConfigHelper.ReadValue("CashBoxInterval");

            var _port = TillModel.Port == Label.label_none ? "" : TillModel.Port;

            if (string.IsNullOrWhiteSpace(oldInterval))
            {
                oldInterval = "100";
            }

            if (oldPort != _port || oldPrintType != TillModel.Command || oldInterval != TillModel.CashboxInterval || oldIsPrintCash!=TillModel.IsPrintCash)
            {
                res = true;
            }
            return res;
        }
        #region 保存
        private void Save()
        {
            // The interval is normalised and written before the port check, so it is saved even
            // when the checks below stop the save.
            if (!int.TryParse(TillModel.CashboxInterval, out int a) || a <= 0)
            {
                TillModel.CashboxInterval = "100";
            }
            ConfigHelper.WriteValue("CashBoxInterval", TillModel.CashboxInterval);

            var _port = TillModel.Port;
            if (TillModel.Port == Label.label_none)
            {
                _port = "";
            }

            // An empty port is accepted only with IsPrintCash on; otherwise the failure message is
            // shown and port and command stay unwritten.
            if (string.IsNullOrEmpty(_port) && !TillModel.IsPrintCash )
            {
                eventAggregator.GetEvent<SettingMessageEvent>().Publish(Label.tip_save_failed_port_must_be_selected);
                return;
            }

            //保存配置
            ConfigHelper.WriteValue("BoxPort", _port);//串口

            ConfigHelper.WriteValue("BoxCommand", TillModel.Command);//指令

            eventAggregator.GetEvent<SettingMessageEvent>().Publish(Label.tip_save_suc);
            // Refreshing the baseline makes HasChanged report false until the next edit.
            oldIsPrintCash = TillModel.IsPrintCash;
        }
        #endregion

        #region 测试

        private void test()
        {
            // Print is resolved from the container on each test.
            var Print = containerExtension.Resolve<Print>();
            // With sale printing enabled the drawer is triggered through PrintRetail; otherwise
            // UsbOpenCashBox is called directly.
            if (GlobalClass.EnableSalePrint)
            {
                Print.PrintRetail(null,false,true, true);
            }
            else
            {
                Print.UsbOpenCashBox();
            }
        }
        #endregion
    }
}
