/*
 * Lets the cashier bind a salesperson to the sale. LoadData, which does nothing in inventory,
 * queries the salespeople for the item code, ticks the one matching the item's SalesNo and shows
 * the first page. up and down move between pages. search ticks an exact number match and copies it
 * into InputOper. save sends InputOper as operate "6". On success it publishes a tip, a cart
 * refresh and a close event; on SalemanError it passes the message to ShowErrorTip. The list field
 * holds every salesperson, and ListSaleMan holds only the visible page.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Saleman = K.CashierModule.Models.Dialogs.Saleman;

namespace K.CashierModule.ViewModels
{
    public class ModifySaleItemOperViewModel : BaseViewModel
    {
        #region 属性值
        public IDialogService dialogService;
        private IDataService dataService;
        /// <summary>
        /// Set by the view; while null, SalemanError messages from save are not shown.
        /// </summary>
        public Action<string> ShowErrorTip;

        public Models.ModifySaleItemOperModel ModifySaleItemOperModel { get; set; }
        #endregion


        #region 命令
        public DelegateCommand<string> SearchCommand { get; set; }
        public DelegateCommand UpCommand { get; set; }
        public DelegateCommand DownCommand { get; set; }
        public DelegateCommand SaveCommand { get; set; }
        #endregion

        #region 初始化
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="containerExtension"></param>
        public ModifySaleItemOperViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            this.dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();

            this.ModifySaleItemOperModel = new Models.ModifySaleItemOperModel();

            // 命令注册
            this.SearchCommand = new DelegateCommand<string>(search);
            this.UpCommand = new DelegateCommand(up);
            this.DownCommand = new DelegateCommand(down);
            this.SaveCommand = new DelegateCommand(save);
            //这里订阅事件，以便不同界面中的弹窗都能收到这个事件，并把输入营业员设置为 必须输入营业员
            eventAggregator.GetEvent<MustCheckSaleEvent>().Subscribe(() =>
            {
                // Nothing in this class sets the flag back to false.
                ModifySaleItemOperModel.IsMastInputSaleman = true;
            });
        }

        #endregion

        #region 显示窗口
        /// <summary>
        /// Cleared only when LoadData gets a non-empty item code, so an empty code keeps the
        /// previous list.
        /// </summary>
        public List<Saleman> list = new List<Saleman>();
        /// <summary>
        /// 加载
        /// </summary>
        public void LoadData(Models.SaleItem obj)
        {
            if (GlobalClass.CurPageBusiness == Core.Common.BusinessType.Inventory)
                return;

            // An empty item code skips the query and the paging.
            if (!string.IsNullOrEmpty(obj?.Code))
            {
                list.Clear();
                SalemanModel req = new SalemanModel();
                req.token = GlobalClass.User.Token;
                req.code = obj?.Code;
                var res = dataService.QuerySaleman(req);
                if (res is Response<SalemanDataModel> ress && ress.Code == CodeType.Success)
                {
                    // A successful response with null Data or a null list adds nobody.
                    foreach (Model.Responses.Saleman item in ress.Data?.list ?? Enumerable.Empty<Model.Responses.Saleman>())
                    {
                        list.Add(new Saleman() { No = item.no, Name = item.name });
                    }
                    // Only the first salesperson whose number equals the item's SalesNo is ticked.
                    var tempsaleitem = list.Where(x => x.No.Equals(obj.SalesNo)).FirstOrDefault();
                    if (tempsaleitem != null)
                        tempsaleitem.Check = true;
                }

                ModifySaleItemOperModel.CurPage = 1;

                // Only more than 12 people switches to 11 per page and shows the pager; 12 or
                // fewer keep the model's current PageSize.
                if (list.Count > 12)
                {
                    ModifySaleItemOperModel.PageSize = 11;
                    ModifySaleItemOperModel.IsShowPage = true;
                }

                // Ceiling division: 30 people at 11 per page give (30 + 10) / 11 = 3 pages.
                ModifySaleItemOperModel.TotalPage = (list.Count + ModifySaleItemOperModel.PageSize - 1) / ModifySaleItemOperModel.PageSize;
                page(ModifySaleItemOperModel.CurPage);
            }
        }


        /// <summary>
        /// An index past the last page is clamped to TotalPage. The page slice is then rebuilt as a
        /// new collection so the binding refreshes.
        /// </summary>
        void page(int index)
        {
            if (index < 1)
            {
                ModifySaleItemOperModel.CurPage = 1;
            }

            if (index > ModifySaleItemOperModel.TotalPage)
            {
                index = ModifySaleItemOperModel.TotalPage;
                ModifySaleItemOperModel.CurPage = ModifySaleItemOperModel.TotalPage;
            }

            // Page 2 with PageSize 11 skips 11 people and takes the next 11.
            var saleMen = list.Skip((index - 1) * ModifySaleItemOperModel.PageSize).Take(ModifySaleItemOperModel.PageSize);
            ModifySaleItemOperModel.ListSaleMan = new ObservableCollection<Saleman>(saleMen);
        }
        #endregion

        #region 搜索
        private void search(string str)
        {
            // Matching is by exact number. All ticks are cleared first, so a miss leaves nobody
            // ticked and InputOper unchanged.
            var c = list.Where(x => x.No == str).FirstOrDefault();
            list.ForEach(x => x.Check = false);
            if (c != null)
            {
                c.Check = true;
                ModifySaleItemOperModel.ErrorMsg = "";
                ModifySaleItemOperModel.InputOper = c.No;
            }
            else
            {
                ModifySaleItemOperModel.ErrorMsg = "未查询到营业员";
            }
        }
        #endregion

        #region 翻页
        private void up()
        {
            // CurPage changes before page runs, and page only limits the upper end.
            ModifySaleItemOperModel.CurPage--;
            page(ModifySaleItemOperModel.CurPage);
        }

        private void down()
        {
            ModifySaleItemOperModel.CurPage++;
            page(ModifySaleItemOperModel.CurPage);
        }
        #endregion

        #region 保存
        private void save()
        {
            var p = new OperateModel();
            p.token = GlobalClass.User.Token;
            // Sends whatever InputOper holds from the last successful search.
            p.code = ModifySaleItemOperModel.InputOper;
            p.operate = "6";
            var result = dataService.OrderOperate(p);
            if (result is Response<object> ress && ress.Code == CodeType.Success)
            {
                string message = string.Empty;

                // The confirmation tip is built only when InputOper is still in the loaded list;
                // the cart refresh and close happen either way.
                var tempsaleitem = list.Where(x => x.No == ModifySaleItemOperModel.InputOper).FirstOrDefault();
                if (tempsaleitem != null && !string.IsNullOrEmpty(tempsaleitem.No))
                {
                    message = $"绑定营业员成功！本单后续商品加购将为您继续绑定【{tempsaleitem.No}/{tempsaleitem.Name}】营业员！";
                }
                if (!string.IsNullOrEmpty(message))
                {
                    eventAggregator.GetEvent<TipsEvent>().Publish(new TipData() { IconType = "1", Message = message });
                }
                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                eventAggregator.GetEvent<CloseViewEvent>().Publish("ModifySaleItemView");
            }
            else if (result is Response<object> res2ss && res2ss.Code == CodeType.SalemanError)
            {
                ShowErrorTip?.Invoke(res2ss.Message);
            }
        }
        #endregion
    }
}
