/*
 * Runs a dialog that looks up goods either by item number or by category and then either toggles
 * their preset status through the data service or returns a picked item as a shortcut-key item.
 * OnDialogOpened reads the scene and class number, and every handler then works on the shared
 * PresetItemDialogModel. queryItem fills Items or ClsItems and selects the first row, and
 * select/SelectCls move that selection. itemAddPre acts on the selected row. queryStock calls the
 * stock service on a background task and returns to the UI thread through the dispatcher. A search
 * must run before the add, select or stock commands have a row to act on.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs;
using K.Controls.Controls;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Mapster;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs
{
    /// <summary>
    /// 预设商品对话框VM
    /// </summary>
    public class PresetItemDialogViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// 是否执行了库存查询
        /// </summary>
        public bool IsQueryStock;

        /// <summary>
        /// 场景   0预设商品、分类。1设置快捷键商品
        /// </summary>
        private string scene;

        /// <summary>
        /// 当前分类编号
        /// </summary>
        private string inClsNo;

        /// <summary>
        /// Every request sent through this service carries GlobalClass.User.Token. queryItem and
        /// itemAddPre call it on the calling thread, so the dialog waits for each reply, while
        /// queryStock calls it on a pool task.
        /// </summary>
        private IDataService dataService;

        /// <summary>
        /// Used only to open AuthorizeDialog when the stock query answers with CodeAuth.
        /// </summary>
        private IDialogService dialogService;

        /// <summary>
        /// 取消预设商品提示
        /// </summary>
        private string CancelItemSettingText = Lang.bt_cancel_preset_products;

        /// <summary>
        /// 添加预设商品提示
        /// </summary>
        private string AddItemSettingText = Lang.bt_add_preset_item;

        /// <summary>
        /// 撤默认分类提示
        /// </summary>
        private string CancelPreClsText = Lang.bt_undefault_class;

        /// <summary>
        /// 设为默认分类提示
        /// </summary>
        private string AddPreClsText = Lang.bt_set_as_default_category;

        /// <summary>
        /// Holds all state the view binds to: the query text and type, both result lists, the
        /// selected item, paging, tips, button text and the HasPreItemChanged flag returned on
        /// close.
        /// </summary>
        public PresetItemDialogModel PresetItemDialogModel { get; set; }

        /// <summary>
        /// 关闭对话框
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// 标准查询事件
        /// </summary>
        public DelegateCommand QueryItemCommand { get; set; }

        /// <summary>
        /// 设置预设商品命令
        /// </summary>
        public DelegateCommand ItemAddPreCommand { get; set; }

        /// <summary>
        /// 选择事件
        /// </summary>
        public DelegateCommand<object> SelectCommand { get; set; }

        /// <summary>
        /// 查询库存命令
        /// </summary>
        public DelegateCommand QueryStockCommand { get; set; }

        /// <summary>
        /// 构造
        /// </summary>
        public PresetItemDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            // The model must exist before loadData runs, because loadData writes straight into its
            // QueryTypeList.
            PresetItemDialogModel = new PresetItemDialogModel();
            dataService = containerExtension.Resolve<IDataService>();

            dialogService = containerExtension.Resolve<IDialogService>();

            #region 绑定事件

            CloseCommand = new DelegateCommand(close);
            QueryItemCommand = new DelegateCommand(queryItem);
            ItemAddPreCommand = new DelegateCommand(itemAddPre);
            SelectCommand = new DelegateCommand<object>(select);
            QueryStockCommand = new DelegateCommand(queryStock);

            #endregion 绑定事件

            // Runs in the constructor, so the two query types and the default "0" are in place
            // before OnDialogOpened calls SetOkBtnText.
            loadData();
        }

        /// <summary>
        /// 加载查询方式
        /// </summary>
        private void loadData()
        {
            #region 说明

            /* 设置分类指标是否品号查询
             * kind	是	string	设置分类者：0是，1否（0是按品号查，1是按分类查）
             */

            #endregion 说明

            PresetItemDialogModel.QueryTypeList.Add(new ComBoBoxEntity() { Key = "0", Value = Lang.label_by_commodity });
            // The keys match the kind values sent to the service, so SelectQueryType can be copied
            // into requests unchanged.
            PresetItemDialogModel.QueryTypeList.Add(new ComBoBoxEntity() { Key = "1", Value = Lang.tip_by_commodity_cls });
            // Item-number search is the default, and it stays the only mode in the shortcut scene
            // because OnDialogOpened hides the list there.
            PresetItemDialogModel.SelectQueryType = "0";
        }

        /// <summary>
        /// 关闭对话框
        /// </summary>
        private void close()
        {
            //关闭  返回预设商品是否改变
            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"result={PresetItemDialogModel.HasPreItemChanged}")));
        }

        #region 查询商品

        /// <summary>
        /// 查询商品按钮点击事件
        /// </summary>
        private void queryItem()
        {
            // An empty search box sends nothing and leaves the current results and selection as
            // they are.
            if (string.IsNullOrEmpty(PresetItemDialogModel.Txt))
            {
                return;
            }
            // This flag is only cleared at the end of this method. The empty-text return above
            // exits before it is set.
            PresetItemDialogModel.ShowLoading = true;

            QueryKindPreModel queryModel = new QueryKindPreModel();
            queryModel.code = PresetItemDialogModel.Txt;
            queryModel.token = GlobalClass.User.Token;
            queryModel.kind = PresetItemDialogModel.SelectQueryType;
            // Uses the class number stored on the model in OnDialogOpened.
            queryModel.item_clsno = PresetItemDialogModel.InClsNo;
            var result = dataService.QueryKindPresetItem(queryModel);

            // Both lists and the selection are reset before the reply is read. A failed query
            // therefore leaves an empty dialog and only the tip text.
            PresetItemDialogModel.Items?.Clear();
            PresetItemDialogModel.ClsItems.Clear();
            PresetItemDialogModel.Item = null;

            if (result != null && result.Code == CodeType.Success)
            {
                if (queryModel.kind == "0")//按品号
                {
                    // Computed once and used as the row BorderHeight for every item in this reply.
                    double temp = AutoControl.Calc();
                    //商品列表
                    foreach (var item in result.Data.list)
                    {
                        QueryItem model = item.Adapt<QueryItem>();
                        model.Plu = result.Data.plu;
                        // Any non-empty discount_info marks the row as discounted and is kept as
                        // its display text.
                        model.IsDis = !string.IsNullOrEmpty(item.discount_info);
                        model.Item_ClsNoName = item.Item_ClsName;
                        model.DisInfo = item.discount_info;
                        // State is true for every Sale_Status except "1".
                        model.State = item.Sale_Status != "1";
                        // The service row index is shifted to count from one: a Row of "0" becomes
                        // "1" and "9" becomes "10".
                        model.Row = (Convert.ToInt32(item.Row) + 1).ToString();
                        model.Msg = Lang.bt_check_stock;
                        model.BorderHeight = 1 * temp;
                        model.Key = item.key;//商品内码。11.11预设商品的key.此时已改为预设商品表的自增id值。用于取消或删除
                        PresetItemDialogModel.Items.Add(model);
                    }

                    // The first row is auto-selected so that itemAddPre and queryStock have an
                    // Item without a click. Paging is fixed at one page of one.
                    if (PresetItemDialogModel.Items.Count > 0)
                    {
                        PresetItemDialogModel.Items[0].IsSelect = true;

                        PresetItemDialogModel.Item = PresetItemDialogModel.Items[0];

                        PresetItemDialogModel.IsShowPage = true;
                        PresetItemDialogModel.CurrentPage = 1;
                        PresetItemDialogModel.TotalPage = 1;
                        //设置按钮提示文字
                        SetOkBtnText();
                    }
                }
                else//按类别
                {
                    // A null category list leaves ClsItems empty. In category mode Item stays
                    // null, and the selection lives only in the IsSelect flags.
                    if (result.Data.item_cls != null)
                    {
                        //类别列表
                        foreach (var clsItem in result.Data.item_cls)
                        {
                            QueryItemClsModel newClsItem = new QueryItemClsModel();
                            newClsItem.Row = clsItem.row;
                            newClsItem.Code = clsItem.item_clsno;
                            newClsItem.Name = clsItem.item_clsname;
                            newClsItem.OpText = clsItem.is_preset_item == "1" ? CancelPreClsText : AddPreClsText;//当前已设置为默认分类则显示 撤销默认分类
                            newClsItem.Is_Preset_Item = clsItem.is_preset_item;
                            PresetItemDialogModel.ClsItems.Add(newClsItem);
                        }

                        if (PresetItemDialogModel.ClsItems.Count > 0)
                        {
                            PresetItemDialogModel.ClsItems[0].IsSelect = true;
                            // The first category takes the hotkey state from IsOpenShortKey, the
                            // same rule SelectCls applies on a click.
                            PresetItemDialogModel.ClsItems[0].IsOpenHotKey = IsOpenShortKey;
                            PresetItemDialogModel.IsShowPage = true;
                            PresetItemDialogModel.CurrentPage = 1;
                            PresetItemDialogModel.TotalPage = 1;
                        }
                    }
                }
            }
            else
            {
                // With a null reply the tip becomes null.
                PresetItemDialogModel.TipTxt = result?.Message;
            }
            PresetItemDialogModel.ShowLoading = false;
        }

        #endregion 查询商品

        #region 设置预设商品

        /// <summary>
        /// 设置预设商品
        /// </summary>
        private void itemAddPre()
        {
            PresetItemDialogModel.ShowLoading = true;

            #region 预设商品处理

            // A null or empty scene means the preset dialog. Any other value goes to the
            // shortcut-key path below.
            if (string.IsNullOrEmpty(scene))
            {
                string operate = "0";//设置预设商品操作 0添加，1删除
                string itemClsNo = "";//分类编号，从搜索到的结果取到编号，后面需要用到
                // In item mode the code sent is the row's Key, which the inline comment describes
                // as the preset table id.
                string code = PresetItemDialogModel.Item?.Key;//商品编码 | 分类编码
                // If the query type is "0" but no row is selected, the category branch runs
                // instead. With ClsItems empty, selected is null, and null is not "0", so operate
                // becomes "1".
                if (PresetItemDialogModel.SelectQueryType == "0" && PresetItemDialogModel.Item != null)//按品号
                {
                    // Is_Preset_Item "0" sends operate "0" (add), and any other value sends "1"
                    // (remove). The success branch then stores the opposite flag, so repeated
                    // clicks alternate.
                    operate = PresetItemDialogModel.Item?.Is_Preset_Item == "0" ? "0" : "1";//设置预设商品操作 新的逻辑是此时的Is_Preset_Item.0为取消预设  1为设置成预设
                    itemClsNo = inClsNo;
                }
                else
                {
                    // Category mode sends the selected category's Name as code and its Code as
                    // item_clsno.
                    var selected = PresetItemDialogModel.ClsItems.FirstOrDefault(o => o.IsSelect);
                    operate = selected?.Is_Preset_Item == "0" ? "0" : "1";//设置预设商品操作
                    code = selected?.Name;
                    itemClsNo = PresetItemDialogModel.ClsItems.FirstOrDefault(o => o.IsSelect)?.Code;
                }

                //调用设置预设商品接口
                PreItemAddModel addModel = new PreItemAddModel();
                addModel.token = GlobalClass.User.Token;
                addModel.operate = operate;
                addModel.kind = PresetItemDialogModel.SelectQueryType;
                addModel.item_clsno = itemClsNo;
                addModel.code = code;

                var result = dataService.PreItemAdd(addModel);
                if (result != null && result.Code == CodeType.Success)
                {
                    // Each successful call overwrites the flag, so close reports the value from
                    // the most recent call, not whether any call changed something.
                    PresetItemDialogModel.HasPreItemChanged = result.Data?.changed == "1" ? true : false;

                    PresetItemDialogModel.Icon = EnumHelper.GetEnumDescription(IconTypes.success);
                    PresetItemDialogModel.ShowTip = true;
                    // The tip wording follows the operation sent: "0" shows the add text and "1"
                    // shows the delete text.
                    PresetItemDialogModel.TipTxt = operate == "0" ? Lang.tip_add_success : Lang.tip_deleted_suc;

                    if (PresetItemDialogModel.SelectQueryType == "0")
                    {
                        // After an add, the button offers cancel. After a remove, it offers add
                        // again, which keeps it consistent with SetOkBtnText.
                        PresetItemDialogModel.BtnText = operate == "0" ? CancelItemSettingText : AddItemSettingText;
                        PresetItemDialogModel.Item.Is_Preset_Item = operate == "0" ? "1" : "0";//1是已经预设商品 加入或删除预设商品后都要改变此时Item的属性 用于下次查询时判断显示信息
                    }
                    else
                    {
                        var selected = PresetItemDialogModel.ClsItems.FirstOrDefault(o => o.IsSelect);
                        // The category row's button text and flag are flipped the same way as for
                        // an item.
                        selected.OpText = operate == "0" ? CancelPreClsText : AddPreClsText;
                        selected.Is_Preset_Item = operate == "0" ? "1" : "0";
                    }
                }
                else
                {
                    PresetItemDialogModel.Icon = EnumHelper.GetEnumDescription(IconTypes.fail);
                    PresetItemDialogModel.ShowTip = true;
                    PresetItemDialogModel.TipTxt = result?.Message;
                }
                PresetItemDialogModel.ShowLoading = false;
                // The preset path keeps the dialog open so that more rows can be toggled. Only
                // close ends it and reports HasPreItemChanged.
                return;
            }

            #endregion 预设商品处理

            //关闭  返回设置是商品更新了
            PresetItemDialogModel.ShowLoading = false;
            // Reached only when scene is non-empty, which the shown code sets to "1" for the
            // shortcut-key setting. The dialog then closes and hands back the selected item's Code
            // and Key instead of calling the preset service. With no selected row the dialog stays
            // open.
            if (PresetItemDialogModel.Item == null)
            {
                return;
            }
            // The caller receives the item's Code as value and its Key as itemkey.
            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"value={PresetItemDialogModel.Item.Code}&itemkey={PresetItemDialogModel.Item.Key}")));
        }

        #endregion 设置预设商品

        #region 列表单选

        /// <summary>
        /// 选择事件
        /// </summary>
        /// <param name="obj"></param>
        private void select(object obj)
        {
            // The query type, not the object's type, decides which list is searched. An object of
            // the wrong type is ignored.
            if (PresetItemDialogModel.SelectQueryType == "0")//按品号
            {
                if (obj is QueryItem temp)
                {
                    foreach (var item in PresetItemDialogModel.Items)
                    {
                        item.IsSelect = false;
                    }
                    temp.IsSelect = true;
                    // Only item mode updates Item and the button text. Category clicks change only
                    // the IsSelect flags that itemAddPre reads.
                    PresetItemDialogModel.Item = temp;
                    //设置按钮提示文字
                    SetOkBtnText();
                }
            }
            else//按类别
            {
                SelectCls(obj);
            }
        }

        /// <summary>
        /// 选择分类
        /// </summary>
        /// <param name="obj"></param>
        private void SelectCls(object obj)
        {
            if (obj is QueryItemClsModel temp)
            {
                // Clears selection and hotkey state on every category, so at most one row shows as
                // selected and hot.
                PresetItemDialogModel.ClsItems.ForEach(o =>
                {
                    o.IsSelect = false;
                    o.IsOpenHotKey = false;
                });
                temp.IsSelect = true;
                temp.IsOpenHotKey = IsOpenShortKey;//按下后是否开启快捷键
            }
        }

        #endregion 列表单选

        #region 6.3	查询库存

        private void queryStock()
        {
            // Does nothing until a row is selected. In category mode Item is null, so no stock
            // query runs there.
            if (PresetItemDialogModel.Item != null)
            {
                PresetItemDialogModel.IsStockWait = true;
                // The request runs off the UI thread. Changes to Item.Msg are sent back through
                // Application.Current.Dispatcher.
                Task.Factory.StartNew(() =>
                {
                    PresetItemDialogModel.ShowLoading = true;
                    StockModel model = new StockModel();
                    model.token = GlobalClass.User.Token;
                    // Stock is looked up by the selected row's Key.
                    model.code = PresetItemDialogModel.Item.Key;
                    var result = dataService.Stock(model);
                    // A null result falls through to the error branch.
                    if (result?.Code == CodeType.Success)
                    {
                        PresetItemDialogModel.ShowLoading = false;

                        // Set after a successful reply. This class never reads it again.
                        IsQueryStock = true;//执行渲染

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // The row's "check stock" text is replaced by the inventory label plus
                            // the stock_info returned.
                            PresetItemDialogModel.Item.Msg = Lang.label_commodity_inventory_ + result.Data?.stock_info;
                            PresetItemDialogModel.IsStockWait = false;
                        });
                    }
                    else if (result?.Code == CodeType.CodeAuth)
                    {
                        PresetItemDialogModel.ShowLoading = false;

                        // The authorization dialog opens only when the reply carries auth_name and
                        // auth_type.
                        if (result.Data != null)
                        {
                            #region 授权相关处理

                            string authName = result.Data?.auth_name;
                            string authType = result.Data?.auth_type;
                            string auth_value = "";

                            #endregion 授权相关处理

                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                // Passes the auth type, an empty value and the auth name to
                                // AuthorizeDialog as a key=value query.
                                dialogService.Show("AuthorizeDialog", new DialogParameters($"type={authType}&value={auth_value}&name={authName}"), drs =>
                                {
                                    if (drs.Result == ButtonResult.Yes)
                                    {
                                        // When authorization succeeds, the whole stock query runs
                                        // again from the start.
                                        queryStock();//查询最终会调用了验证方法
                                    }
                                    else
                                    {
                                        PresetItemDialogModel.IsStockWait = false;
                                    }
                                });
                                // Clears the wait flag once Show has returned, in addition to the
                                // callback branches.
                                PresetItemDialogModel.IsStockWait = false;
                            });
                        }
                    }
                    else
                    {
                        PresetItemDialogModel.Icon = EnumHelper.GetEnumDescription(IconTypes.fail);
                        PresetItemDialogModel.ShowLoading = false;
                        PresetItemDialogModel.IsStockWait = false;
                        PresetItemDialogModel.ShowTip = true;
                        PresetItemDialogModel.TipTxt = result?.Message;
                    }
                });
            }
        }

        #endregion 6.3	查询库存

        /// <summary>
        /// 设置按钮提示文字
        /// </summary>
        private void SetOkBtnText()
        {
            //已经添加为预设商品的按钮提示文字显示“取消预设商品”
            if (scene == "1")//按下快捷键
            {
                // The shortcut scene always shows one fixed button text, whatever the item's
                // preset flag.
                PresetItemDialogModel.BtnText = Lang.bt_set_shortcut_items;
            }
            else
            {
                // With no selection, as when the dialog opens, null is not "1", so the add text is
                // shown.
                PresetItemDialogModel.BtnText = PresetItemDialogModel.Item?.Is_Preset_Item == "1" ? CancelItemSettingText : AddItemSettingText;
            }
        }

        #region IDialogAware

        /// <summary>
        /// Empty, so the dialog title comes from PresetItemDialogModel.Title instead.
        /// </summary>
        public string Title { get { return ""; } }

        /// <summary>
        /// Raised by close and by the shortcut branch of itemAddPre. The DialogParameters are built
        /// from key=value strings.
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// The dialog can always be closed.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        /// <summary>
        /// Runs once the dialog is shown and fixes the mode for its whole life. A missing "scene"
        /// leaves it in preset mode.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            scene = parameters.GetValue<string>("scene");
            inClsNo = parameters.GetValue<string>("inClsNo");
            if (scene == "1")
            {
                PresetItemDialogModel.Title = Lang.label_shortcut_key_good_setting;
            }
            else
            {
                PresetItemDialogModel.Title = Lang.label_add_preset_goods;
            }
            PresetItemDialogModel.InClsNo = inClsNo;
            //设置按钮提示文字
            SetOkBtnText();
            // In the shortcut scene the query type list is hidden, so searches stay on item
            // numbers.
            PresetItemDialogModel.HideQueryTypeList = scene == "1";
        }

        #endregion IDialogAware
    }
}
