/*
 * Loads the product categories for the current user token, keeps the whole list in memory and
 * exposes one page of it at a time. LoadData fills the full list, sizes the pages from the
 * configured column count and shows page one. The Up and Down commands move the page number, and
 * ListPage clamps it and rebuilds the visible collection. Selecting a category marks it checked
 * and publishes its items through ItemClsClickEvent. LoadData publishes null instead when the
 * first page is empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dtos = K.Service.Dtos;
using J.Core.Commands;
using J.Core.Ioc;
using K.CashierModule.Models;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Service;
using Mapster;
using J.Wpf.Services.Dialogs;
using K.Model.Responses;
using Newtonsoft.Json;
using System.Windows;
using K.CashierModule.Views.Dialogs;
using K.Core.Tools;
using K.Service.Dtos.Ai;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// 商品分类
    /// </summary>
    public class ItemClsViewModel : BaseViewModel
    {

        protected IDataService dataService;
        protected IDialogService dialogService;
        /// <summary>
        /// 商品分类Model
        /// </summary>
        public ItemClsModel ItemClsModel { get; set; }

        /// <summary>
        /// Full unpaged category list. ItemClsModel.ListItemCls only holds the slice for the
        /// current page, which ListPage rebuilds from this list.
        /// </summary>
        public List<ItemCls> ListItemCls = new List<ItemCls>();

        /// <summary>
        /// 选择商品分类Command
        /// </summary>
        public DelegateCommand<object> SelectItemClsCommand { get; set; }

        /// <summary>
        /// 上一页
        /// </summary>
        public DelegateCommand UpCommand { get; set; }

        /// <summary>
        /// 下一页
        /// </summary>
        public DelegateCommand DownCommand { get; set; }

        public ItemClsViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            logger.Info("加载ItemClsViewModel");

            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();

            ItemClsModel = new ItemClsModel();
            SelectItemClsCommand = new DelegateCommand<object>(SelectItemCls);
            UpCommand = new DelegateCommand(Up);
            DownCommand = new DelegateCommand(Down);

            logger.Info("加载ItemClsViewModel完成");
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public virtual void LoadData()
        {
            ItemClsModel.CurrentPage = 1;
            ItemClsModel.With = Convert.ToSingle(GlobalClass.Config.label_width);
            ListItemCls?.Clear();
            ItemClsModel.ListItemCls?.Clear();
            var result = dataService.LableClass(GlobalClass.User.Token);
            if (result.Code == CodeType.Success)
            {
                int i = 0;
                foreach (var item in result.Data.list)
                {
                    var cls = new ItemCls();
                    cls.ItemClsName = item.cls_name;
                    cls.Items = item.Item.Adapt<List<Item>>();
                    // Category width is the configured label width less 10, floored at 0. A
                    // label_width of 120 gives 110, and one of 8 gives 0.
                    cls.With = Convert.ToSingle(GlobalClass.Config.label_width) - 10 < 0 ? 0 : Convert.ToSingle(GlobalClass.Config.label_width) - 10;
                    // Row is the category's position in the full list, not its position within its
                    // page.
                    cls.Row = i;
                    ListItemCls.Add(cls);
                    i++;
                }
                CalcPageSize();
                // Ceiling division: 7 categories with a page size of 4 give 7 % 4 = 3 > 0, so 7 /
                // 4 + 1 = 2 pages. Eight categories give exactly 2.
                ItemClsModel.TotalPage = ListItemCls.Count % ItemClsModel.PageSize > 0 ? ListItemCls.Count / ItemClsModel.PageSize + 1 : ListItemCls.Count / ItemClsModel.PageSize;
            }
            else
            {
                // On failure TotalPage is not recomputed and the full list stays empty, so the
                // page built below is empty as well.
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&title=&message={result.Message}&text=我知道了"), null);
            }
            // With no categories TotalPage is 0, so ListPage sets CurrentPage to 0 and returns.
            // The cleared page collection stays empty and control takes the else branch below.
            ListPage(ItemClsModel.CurrentPage);
            if (ItemClsModel.ListItemCls.Count > 0)
            {
                SelectItemCls(ItemClsModel.ListItemCls[0]);
            }
            else
            {
                // Subscribers receive null rather than an item list when the first page has no
                // category.
                eventAggregator.GetEvent<ItemClsClickEvent>().Publish(null);
            }
        }

        /// <summary>
        /// 计算分页大小
        /// </summary>
        protected virtual void CalcPageSize()
        {
            // When the categories overflow one row of label_column, a page holds one fewer. With
            // label_column 6, ten categories give pages of 5, while six categories give a single
            // page of 6.
            if (ListItemCls.Count > Convert.ToInt32(GlobalClass.Config.label_column))
            {
                ItemClsModel.PageSize = Convert.ToInt32(GlobalClass.Config.label_column) - 1;
            }
            else
            {
                ItemClsModel.PageSize = Convert.ToInt32(GlobalClass.Config.label_column);
            }
        }

        /// <summary>
        /// 选择商品分类
        /// </summary>
        /// <param name="obj"></param>
        protected virtual void SelectItemCls(object obj)
        {
            if (obj is ItemCls)
            {
                var model = obj as ItemCls;
                // Checks are cleared across the full list, so a category left checked on another
                // page is unchecked too.
                ListItemCls.ForEach(x => x.IsCheck = false);
                // The match is by name and only within the current page. With duplicate names the
                // first one on the page is checked. If the category is not on this page, nothing
                // ends up checked and no event is published.
                var cls = ItemClsModel.ListItemCls?.Where(x => x.ItemClsName == model.ItemClsName).FirstOrDefault();
                if (cls != null)
                {
                    cls.IsCheck = true;
                    eventAggregator.GetEvent<ItemClsClickEvent>().Publish(model.Items);
                }
            }
        }

        /// <summary>
        /// 上一页
        /// </summary>
        protected void Up()
        {
            // Going below page 1 is undone by ListPage, which resets CurrentPage to 1 and leaves
            // the shown page as it was.
            ItemClsModel.CurrentPage--;
            ListPage(ItemClsModel.CurrentPage);
        }

        /// <summary>
        /// 下一页
        /// </summary>
        protected void Down()
        {
            // Going past the last page makes ListPage set CurrentPage back to TotalPage without
            // rebuilding the page.
            ItemClsModel.CurrentPage++;
            ListPage(ItemClsModel.CurrentPage);
        }

        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="page"></param>
        protected void ListPage(int page)
        {
            if (page < 1)
            {
                ItemClsModel.CurrentPage = 1;
                return;
            }
            if (page > ItemClsModel.TotalPage)
            {
                ItemClsModel.CurrentPage = ItemClsModel.TotalPage;
                return;
            }
            // Page 2 with a page size of 5 skips 5 categories and takes the next 5; the last page
            // may hold fewer.
            var model = ListItemCls.Skip((page - 1) * ItemClsModel.PageSize).Take(ItemClsModel.PageSize);
            ItemClsModel.ListItemCls = new ObservableCollection<ItemCls>(model);
        }
    }
}
