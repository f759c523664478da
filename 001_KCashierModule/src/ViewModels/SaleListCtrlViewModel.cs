/*
 * Specializes the shared sale list for one control view. It subscribes to CommonEvent: a POS
 * settings save reloads the list through the stored view, and a quick-key save refreshes the keys
 * and the row layout. LoadData remembers the view, runs the base load, then updates the template
 * flag, the quick keys and the shortcut switch. Item names are shown as is, and the
 * previous-amount image follows the cart's mode.
 */
using J.Core.Events;
using J.Core.Ioc;
using K.CashierModule.Models;
using K.CashierModule.Views;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Model.Responses;
using K.Service;
using System;
using System.Windows;

namespace K.CashierModule.ViewModels
{
    public class SaleListCtrlViewModel : SaleListViewModel
    {
        /// <summary>
        /// 数据
        /// </summary>
        public SaleListCtrlModel DataModel { get; set; }
        public Action OnUpdateTemp;
        /// <summary>
        /// The first SaleListCtrlView passed to LoadData, kept so that a settings save can reload
        /// the list.
        /// </summary>
        SaleListCtrlView Ctrl;
        public SaleListCtrlViewModel(IContainerExtension containerExtension, IDataService dataService)
         : base(containerExtension, dataService)
        {
            // Events are told apart by comparing the string payload with the enum member names.
            eventAggregator.GetEvent<CommonEvent>().Subscribe((o) =>
            {
                if (o == EventsType.PosSettingSave.ToString())
                {
                    // A settings save that arrives before any LoadData call is ignored.
                    if (Ctrl != null)
                    {
                        LoadData(Ctrl);
                    }
                }
                else if (o == EventsType.PosQuickKeySave.ToString())
                {
                    
                    UpdateSaleModifyQuickKey();
                    UpdateBySetting();
                }

            });
            DataModel = new SaleListCtrlModel();
        }

        public override void LoadData(object obj)
        {
            // Only the first view is kept; `as` yields null for other objects, so a later call can
            // still set it.
            if (Ctrl == null)
            {
                Ctrl = obj as SaleListCtrlView;
            }
            base.LoadData(obj);

            UpdateSaleTemp();
            UpdateSaleModifyQuickKey();


            IsOpenShortKey = GlobalClass.IsOpenShortKey;
        }

        #region 函数

        protected override void AfterRefresh(CartDataModel result)
        {
            if (result != null)
            {
                // Cart mode "2" selects the light image and any other mode the gray one; a null
                // cart leaves the image unchanged.
                if (result.Previous_amt_mode == "2")
                {
                    DataModel.PreviousInfoRectImg = Application.Current.Resources["PreOrderBdLight"].ToString();
                }
                else
                {
                    DataModel.PreviousInfoRectImg = Application.Current.Resources["PreOrderBdGray"].ToString();
                }
            }
        }

        private void UpdateBySetting()
        {
            UpdateSaleTemp();
            // Inventory pages get a visible 60-wide row-number column; other pages use 30 and hide
            // it.
            if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
            {
                this.SaleListModel.RowWidth = 60;
                this.SaleListModel.ShowRow = true;
            }
            else
            {
                this.SaleListModel.RowWidth = 30;
                this.SaleListModel.ShowRow = false;
            }
        }

        private void UpdateSaleModifyQuickKey()
        {
            base.UpdateQuickKey();
        }

        protected override string CalclName(SaleItem item)
        {
            return item.Name;
        }

        private void UpdateSaleTemp()
        {
            // For example, with HasPreItem set, a label_column of "4" turns the new template on,
            // while "3" or a non-number turns it off.
            if (GlobalClass.HasPreItem && int.TryParse(GlobalClass.Config.label_column, out int col) && col > 3)
            {
                DataModel.ShowNewSaleTemp = true;
            }
            else
            {
                DataModel.ShowNewSaleTemp = false;
            }

            // The callback runs after every update, whether or not the flag changed.
            if (OnUpdateTemp != null)
            {
                OnUpdateTemp();
            }
        }

        #endregion
    }
}
