/*
 * Selects the warehouse used for delivery on the settings page. LoadData shows the warehouse
 * stored on the current user. When none is stored, it queries the warehouse list and picks the one
 * saved under the WarehouseNo config key, or else the first. ShowQueryDialog lets the user pick
 * another warehouse, and HasChanged compares the picked code with the OldData baseline. Save posts
 * the code, then copies it to the user and to the config file.
 */
using J.Core.Commands;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Views.Dialogs;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// 交货设置
    /// </summary>
    public class DeliveryViewModel : BaseViewModel
    {
        
        private IDataService dataService;
        private IDialogService dialogService;
        /// <summary>
        /// Warehouse code as of the last load or successful save; HasChanged compares
        /// DeliveryModel.Code against it.
        /// </summary>
        private string OldData;
        /// <summary>
        /// 交货数据
        /// </summary>
        public DeliveryModel DeliveryModel { get; set; }
        /// <summary>
        /// 保存
        /// </summary>
        public DelegateCommand SaveCommand { get; set; }
        /// <summary>
        /// 弹窗显示选择仓库
        /// </summary>
        public DelegateCommand ShowQuery { get; set; }
       
        public DeliveryViewModel(J.Core.Ioc.IContainerExtension containerExtension, IDialogService dialogService)
              : base(containerExtension)
        {
            DeliveryModel = new DeliveryModel();
            dataService = containerExtension.Resolve<IDataService>();
            this.dialogService = dialogService;
            SaveCommand = new DelegateCommand(Save);
            ShowQuery = new DelegateCommand(ShowQueryDialog);
        }
        /// <summary>
        /// 查询
        /// </summary>
        public void LoadData()
        {
            DeliveryModel.IsDeliveryEnabled = true;
            // The lookup runs only for a user with no stored warehouse. It goes through
            // TaskExHelper.Run and fills the model from inside its delegate.
            if (string.IsNullOrEmpty( GlobalClass.User.store_house_no))
            {
                HouseModel request = new HouseModel();
                request.token = GlobalClass.User.Token;
                request.operate = "100";
               
                Core.Tools.TaskExHelper.Run(() => {
                    {
                        var data = dataService.StoreHouses(request);
                        if (data.Code == CodeType.Success)
                        {
                            HouseDataModel house = null;
                            // The config key is consulted only when there is more than one
                            // warehouse, and codes are trimmed before comparison. With a single
                            // warehouse, or with no match, the first entry is used.
                            if (data.Data.Count > 1)
                            {
                                string keyNo = ConfigHelper.ReadValue("WarehouseNo");
                                house = data.Data.FirstOrDefault(o => o.store_house_no.Trim() == keyNo);
                            }
                            if (house == null)
                            {
                                house = data.Data[0];
                            }
                            // Txt holds the code and the name separated by a space, for example
                            // "W01 Main"; SaveSetting later strips the code back out of it.
                            DeliveryModel.Txt = house.store_house_no + " " + house.store_house_name;
                            DeliveryModel.Code = house.store_house_no;
                            this.OldData = DeliveryModel.Code;
                        }
                    }
                }, null);
        
            }
            else
            {
                DeliveryModel.Txt = GlobalClass.User.store_house_no + " " + GlobalClass.User.store_house_name;
                DeliveryModel.Code = GlobalClass.User.store_house_no;
            }
            // Sets the baseline to the code shown at this point. The lookup delegate sets it again
            // when it fills in a warehouse, so HasChanged starts out false.
            this.OldData = DeliveryModel.Code;
        }

        public bool HasChanged()
        {
            bool ret = false;
            // Uses string value equality, so picking the same code again still reports no change.
            if (this.OldData != DeliveryModel.Code)
            {
                ret = true;
            }
            return ret;
        }
        /// <summary>
        /// 保存
        /// </summary>
        private void Save()
        {
            //初始化请求参数
            HouseModel request = new HouseModel();
            request.token = GlobalClass.User.Token;
            // The save call sends operate "200" with the chosen code, while the lookup in LoadData
            // uses "100".
            request.operate = "200";
            request.code = DeliveryModel.Code;
            var obj = dataService.StoreHouses(request);
            if (obj.Code == CodeType.Success)
            {
                // The baseline and the user's stored warehouse are updated only when the server
                // accepts the code.
                this.OldData = DeliveryModel.Code;
                SaveSetting(); 
                eventAggregator.GetEvent<Core.Events.SettingMessageEvent>().Publish(Lang.tip_save_suc);

                return;
            }
            eventAggregator.GetEvent<Core.Events.SettingMessageEvent>().Publish(Lang.tip_save_fail);
        }

        private void SaveSetting()
        {
            GlobalClass.User.store_house_no = DeliveryModel.Code;
            // The name is what remains of Txt after the code is removed and the result trimmed:
            // Txt "W01 Main" with Code "W01" gives "Main". Writing WarehouseNo lets a later lookup
            // pick this warehouse again.
            GlobalClass.User.store_house_name =DeliveryModel.Txt.Replace(DeliveryModel.Code, "").Trim();
            ConfigHelper.WriteValue("WarehouseNo", DeliveryModel.Code);
        }

        private void ShowQueryDialog()
        {
            // The dialog receives the current text. On Yes, it returns the chosen warehouse as
            // JSON under "result", and that object's Name and Code replace the shown values. Any
            // other result leaves the model unchanged.
            dialogService.ShowDialog(typeof(DeliveryListView).Name, new DialogParameters("name=" + DeliveryModel.Txt), dr =>
            {
                if (dr.Result == ButtonResult.Yes)
                {
                    var result = dr.Parameters.GetValue<string>("result");
                    var json = JsonConvert.DeserializeObject<Warehouse>(result);
                    DeliveryModel.Txt = json.Name;
                    DeliveryModel.Code = json.Code;
                }
            });
        }
    }
}
