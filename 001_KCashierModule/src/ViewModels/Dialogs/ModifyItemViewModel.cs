/*
 * Lets the cashier choose a salesperson for one item code and then adds that item to the order.
 * When the dialog opens, the code passed in drives two service queries. Item details fill the
 * shared ModifyItemModel. The salesperson list fills the `list` field, which is shown one page at
 * a time through ListSaleMan. Selection, search and paging only change InputOper, CurrentItem and
 * the visible entries. `save` sends code, price and InputOper through OrderInput and branches on
 * the response's Assist value. LoadCmd must run before `search`, because `search` focuses controls
 * on the stored view.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Data;
using K.Model.Requests;
using K.Service;
using K.Service.Dtos.Ai;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Timers;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class ModifyItemViewModel : BaseViewModel, IDialogAware
    {
        private IDataService dataService;
        private IDialogService dialogService;
        private IAiService _aiService;
        private Speech speech;

        public ModifyItemModel ModifyItemModel { get; set; }
        /// <summary>
        /// The view passes the dialog itself as the parameter, and LoadMethod keeps it so that
        /// `search` can refocus the mask input.
        /// </summary>
        public DelegateCommand<ModifyItemDialog> LoadCmd => new Lazy<DelegateCommand<ModifyItemDialog>>(() =>
        {
            return new DelegateCommand<ModifyItemDialog>(LoadMethod);
        }).Value;
        public string Title
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Raised with ButtonResult.No by `close` and with ButtonResult.Yes after a successful
        /// save.
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        public DelegateCommand<string> SearchCommand { get; set; }
        public DelegateCommand BackCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        /// <summary>
        /// A null parameter makes `save` fall back to the code, price and salesperson held in
        /// ModifyItemModel.
        /// </summary>
        public DelegateCommand<NoPriceParamsModel> SaveCommand { get; set; }

        /// <summary>
        /// 选择营业员
        /// </summary>
        public DelegateCommand<Saleman> SelectItemCmd => new Lazy<DelegateCommand<Saleman>>(() =>
        {
            return new DelegateCommand<Saleman>(SelectItemMethod);
        }).Value;

        /// <summary>
        /// 翻页
        /// </summary>
        public DelegateCommand<FunctionEventArgs<int>> PageUpdatedCmd => new Lazy<DelegateCommand<FunctionEventArgs<int>>>(() =>
        {
            return new DelegateCommand<FunctionEventArgs<int>>(PageUpdatedMethod);
        }).Value;

        private ModifyItemDialog CurrentView;
        /// <summary>
        /// Holds the full salesperson list from the last loadData. ListSaleMan only ever holds one
        /// page or a search result, so paging and search read from here.
        /// </summary>
        public List<Saleman> list = new List<Saleman>();

        public ModifyItemViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            _aiService = containerExtension.Resolve<IAiService>();
            speech = containerExtension.Resolve<Speech>();
            ModifyItemModel = new ModifyItemModel();
            SearchCommand = new DelegateCommand<string>(search);
            BackCommand = new DelegateCommand(back);
            CloseCommand = new DelegateCommand(close);
            SaveCommand = new DelegateCommand<NoPriceParamsModel>(save);
            // Each published NoPriceParamsModel re-runs `save` with its own code, weight, price
            // and salesperson instead of the dialog's inputs. The subscription token is handed to
            // EventHelper together with the event.
            var eventHandler = eventAggregator.GetEvent<ModifyItemCloseLoadingEvent>().Subscribe(o =>
            {
                save(o);
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<ModifyItemCloseLoadingEvent>(), eventHandler);
        }
        private void LoadMethod(ModifyItemDialog _view)
        {
            this.CurrentView = _view;
        }
        /// <summary>
        /// Does nothing when no code was passed in. When the item query fails, the item fields keep
        /// whatever values they held before.
        /// </summary>
        private void loadData()
        {
            if (!string.IsNullOrEmpty(ModifyItemModel.code))
            {
                var itemOtherModel = new ItemOtherModel
                {
                    token = GlobalClass.User.Token,
                    code = ModifyItemModel.code
                };
                var response = dataService.QueryItemOther(itemOtherModel);
                // A success response with null Data sets every item field to null.
                if (response != null && response.Code == Model.Responses.CodeType.Success)
                {
                    ModifyItemModel.No = response.Data?.item_id;
                    ModifyItemModel.Name = response.Data?.name;
                    ModifyItemModel.Unit = response.Data?.unit;
                    ModifyItemModel.Specs = response.Data?.spec;
                    ModifyItemModel.Supplier = response.Data?.item_supname;
                    ModifyItemModel.MerchantName = response.Data?.item_merchantname;
                    ModifyItemModel.ClsNo = response.Data?.item_clsno;
                    ModifyItemModel.ClsName = response.Data?.item_clsname;
                    ModifyItemModel.SaleNo = response.Data?.sale_no;
                    ModifyItemModel.CanInputSaleman = response.Data?.can_input_saleman;
                }

                var salemanModel = new SalemanModel();
                salemanModel.token = GlobalClass.User.Token;
                string packageCode = ModifyItemModel.code;
                // A code may carry a "{#}" suffix, as `save` builds it. Only the part before it
                // identifies the item for the salesperson query, so "2001{#}0.35" becomes "2001".
                if (packageCode.Contains("{#}"))
                {
                    salemanModel.code = packageCode.Substring(0, packageCode.IndexOf("{#}"));
                }
                else
                {
                    salemanModel.code = packageCode;
                }
                // Clearing first keeps `back`, which calls loadData again, from appending
                // duplicates.
                list?.Clear();
                ModifyItemModel.ListSaleMan?.Clear();
                var salemanData = dataService.QuerySaleman(salemanModel);
                if (salemanData != null && salemanData.Code == Model.Responses.CodeType.Success)
                {
                    // The list is read only when Data and its list are present, since the
                    // null-conditional would yield a null sequence.
                    foreach (var item in salemanData.Data?.list ?? Enumerable.Empty<Model.Responses.Saleman>())
                    {
                        list.Add(new Saleman()
                        {
                            No = item.no,
                            Name = item.name
                        });
                    }
                }
                // Up to 12 salespeople fit one page with no pager. Above that, pages hold 11. For
                // example, 25 entries give PageSize 11 and TotalPage (25+10)/11 = 3, while 12
                // entries give PageSize 12 and TotalPage 1. An empty list gives TotalPage 0.
                ModifyItemModel.PageSize = list?.Count > 12 ? 11 : 12;
                ModifyItemModel.IsShowPage = list?.Count > 12;
                ModifyItemModel.CurPage = 1;
                ModifyItemModel.TotalPage = (list.Count + ModifyItemModel.PageSize - 1) / ModifyItemModel.PageSize;
                ModifyItemModel.ListSaleMan = new ObservableCollection<Saleman>(list?.Skip((ModifyItemModel.CurPage - 1) * ModifyItemModel.PageSize).Take(ModifyItemModel.PageSize).ToList());
                // Null when the list is empty.
                ModifyItemModel.CurrentItem = ModifyItemModel.ListSaleMan?.FirstOrDefault();
                // InputOper is only preset when the item's existing SaleNo is in the list.
                // Otherwise it keeps its earlier value, since loadData never resets it.
                if (list.Count > 0 && !string.IsNullOrEmpty(ModifyItemModel.SaleNo))
                {
                    var item = list.Where(x => x.No == ModifyItemModel.SaleNo).FirstOrDefault();
                    if (item != null)
                    {
                        ModifyItemModel.InputOper = item.No;
                    }
                }
            }
        }

        /// <summary>
        /// 选择营业员
        /// </summary>
        /// <param name="obj"></param>
        private void SelectItemMethod(Saleman obj)
        {
            // `search` adds an entry with an empty No whose Name is the localized back text.
            // Picking it clears the chosen salesperson and reloads the full list.
            ModifyItemModel.CurrentItem = obj;
            if (ModifyItemModel.CurrentItem?.Name == Lang.bt_back)
            {
                ModifyItemModel.InputOper = "";
                back();
            }
            else
            {
                ModifyItemModel.InputOper = ModifyItemModel.CurrentItem?.No;
            }
        }
        /// <summary>
        /// 翻页
        /// </summary>
        private void PageUpdatedMethod(FunctionEventArgs<int> obj)
        {
            // obj.Info is the 1-based page number, so page 2 with PageSize 11 skips 11 entries and
            // takes the next 11. CurPage and CurrentItem are left as they were.
            ModifyItemModel.ListSaleMan = new ObservableCollection<Saleman>(list?.Skip((obj.Info - 1) * ModifyItemModel.PageSize).Take(ModifyItemModel.PageSize).ToList());
        }
        private void search(string str)
        {
            // Matches the typed text exactly against salesperson numbers, and the first match
            // wins.
            var item = list.Where(x => x.No == str).FirstOrDefault();
            if (item != null)
            {
                ModifyItemModel.ErrorMsg = "";
                ModifyItemModel.InputOper = item.No;
                // Shows only the match plus a back entry and hides the pager. Picking back then
                // restores the full paged list.
                List<Saleman> newList = new List<Saleman>()
                {
                    item
                };
                newList.Add(new Saleman()
                {
                    No = "",
                    Name = Lang.bt_back
                });
                ModifyItemModel.IsShowPage = false;
                ModifyItemModel.ListSaleMan = new ObservableCollection<Saleman>(newList);
                ModifyItemModel.CurrentItem = item;
            }
            else
            {
                // With no match, the list and the chosen salesperson stay unchanged and only the
                // error text is set.
                ModifyItemModel.ErrorMsg = Lang.tip_no_salesperson;
            }
            // CurrentView is set only by LoadCmd, so this needs the view to have loaded first.
            CurrentView.maskoper.Focus();
            CurrentView.maskoper.SelectAll();
        }
        private void back()
        {
            // Re-queries both services and returns to page 1.
            loadData();
        }
        private void close()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.No));
        }
        private void save(NoPriceParamsModel noPriceParamsModel = null)
        {
            var inputModel = new InputModel();
            inputModel.token = GlobalClass.User.Token;
            // With parameters, the code becomes Code + "{#}" + Weight. For example, Code "2001"
            // and Weight "0.35" give "2001{#}0.35". Price and salesperson fall back to the
            // dialog's inputs field by field.
            inputModel.code = noPriceParamsModel?.Code == null ? ModifyItemModel.code : noPriceParamsModel.Code + "{#}" + noPriceParamsModel.Weight;
            inputModel.scene = "1";
            inputModel.way = "0";
            inputModel.is_add_item_price = "1";
            inputModel.in_price = noPriceParamsModel?.InPrice ?? ModifyItemModel.InputPrice;//输入售价
            inputModel.in_saleman = noPriceParamsModel?.InOperateNo ?? ModifyItemModel.InputOper;
            var inputData = dataService.OrderInput(inputModel);
            if (inputData != null && inputData.Code == Model.Responses.CodeType.Success)
            {
                //秤上条码商品
                if (inputData.Data?.Assist == "0.7")
                {
                    // On Assist "0.7", a weight of zero or less stops the save with a tips dialog.
                    // The check applies when the scale reports a stable reading or when continuous
                    // weighing is on. decimal.Parse throws if Weight is non-empty but not a
                    // number.
                    logger.Info(string.Format("当前稳定状态：{0}", GlobalClass.WeightStableFlag));
                    logger.Info($"当前重量：{GlobalClass.Weight}");
                    //电子秤没有任何反应
                    if (GlobalClass.WeightStableFlag && !string.IsNullOrEmpty(GlobalClass.Weight) && decimal.Parse(GlobalClass.Weight) <= 0)
                    {
                        dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail" +
                            "&title=" + Lang.label_weighing_anomaly +
                            "&message=" + Lang.tip_add_items_to_the_scale +
                            "&text=" + Lang.bt_understand), null);
                        return;
                    }
                    if (GlobalClass.Setting?.Weigh?.is_continuous_weighing == "1" &&
                       !string.IsNullOrEmpty(GlobalClass.Weight) && decimal.Parse(GlobalClass.Weight) <= 0)
                    {
                        dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail" +
                       "&title=" + Lang.label_weighing_anomaly +
                       "&message=" + Lang.tip_add_items_to_the_scale +
                       "&text=" + Lang.bt_understand), null);
                        return;
                    }
                    // The model goes into shared GlobalClass fields rather than into the event.
                    // The event carries the code stripped of any "{#}" suffix. The dialog then
                    // closes with ButtonResult.No.
                    GlobalClass.PageMethod_Weight = "ModifyItem";
                    GlobalClass.PageObject_Weight = ModifyItemModel;
                    var formatBarCode = CommHelper.Split(ModifyItemModel.code, "{#}").FirstOrDefault();
                    var noPriceParamsModel1 = new NoPriceParamsModel()
                    {
                        Code = formatBarCode,
                        InPrice = ModifyItemModel.InputPrice,
                        InOperateNo = ModifyItemModel.InputOper,
                    };
                    eventAggregator.GetEvent<ShowLoadingEvent>().Publish(new ShowLoadingEventArgs()
                    {
                        Operate = "1",
                        NoPriceParamsModel = noPriceParamsModel1
                    });
                    close();
                    return;
                }
                else if (inputData.Data?.Assist == "0.6")
                {
                    //弹窗取整
                    close();
                    // The dialog closes before the original input model is published for rounding.
                    eventAggregator.GetEvent<ShowRoundUpEvent>().Publish(inputModel);
                    return;
                }
                else if (inputData.Data?.Assist == "0.5" || inputData.Data?.Assist == "0.51")
                {
                    // Assist "0.5" and "0.51" open the product entry dialog with the response's
                    // item serialized to JSON, and "0.51" marks it as weighed. Execution then
                    // falls through to the success handling below.
                    bool isWeight = false;
                    if (inputData.Data?.Assist == "0.51")
                    {
                        isWeight = true;
                    }
                    string param1 = JsonConvert.SerializeObject(inputData?.Data?.Item);
                    param1 = CommHelper.ReplaceOrRestoreExceptionString(param1, true);
                    string target = "ProductEntryView";
                    dialogService.ShowDialog("CommonBaseDialog", new DialogParameters($"target={target}&title={Lang.label_product_entry}&row={inputData?.Data?.Item?.Row}&type=q&param2={param1}&isWeight={isWeight}"), dr =>
                    {
                    });
                }
                // Common success path: close with Yes, refresh the cart, clear the category and
                // item selection, and play the success sound.
                ModifyItemModel.ErrorMsg = null;
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                eventAggregator.GetEvent<ItemClsAndItemClearEvent>().Publish();
                speech.SpeechSuccess();//语音播报
                //↓--------AI------------↓

                _aiService.SetFeedBack(new SetFeedBackDto()
                {
                    AICode = inputData.Data?.ai_code,
                    AICodeNew = inputData.Data?.ai_code_new,
                });

                //↓-------------修改营业员提示信息修改---------↓
                var describe = string.Empty;
                // The binding tip needs the chosen number on the currently shown entries, not in
                // the full list. It must also differ from the item's previous SaleNo. The
                // empty-numbered back entry never qualifies.
                var selectItem = ModifyItemModel.ListSaleMan.Where(x => x.No == ModifyItemModel.InputOper).FirstOrDefault();
                if (selectItem != null && !string.IsNullOrEmpty(selectItem.No) && selectItem.No != ModifyItemModel.SaleNo)
                {
                    describe = Lang.tip_binding_salesperson_suc1 + "【" + selectItem.No + "/" + selectItem.Name + "】" + Lang.tip_binding_salesperson_suc2;
                }
                if (!string.IsNullOrEmpty(describe))
                {
                    eventAggregator.GetEvent<TipsEvent>().Publish(new TipData()
                    {
                        IconType = "1",
                        Message = describe
                    });
                    return;
                }
                //↑---------------修改营业员提示信息修改---------↑
            }
            else
            {
                #region 状态码701 交班后
                // inputData may be null here, because the null check only guarded the success
                // branch.
                if (inputData?.Code == Model.Responses.CodeType.WEB_TAKE_OFF_DUTY)
                {
                    // The off-duty response shows a non-modal tip built from the server's title,
                    // message and button text. This dialog stays open.
                    dialogService.Show("TipsDialog", new DialogParameters("icontype=fail" +
                         "&title=" + inputData?.Data?.title +
                         "&message=" + inputData?.Data?.message +
                         "&text=" + inputData?.Data?.ok +
                         "&EnterKeyText=Esc"), null);
                    return;
                }
                #endregion
                else if (inputData?.Code == Model.Responses.CodeType.PRACTICE_MODE_CAN_NOT_HANDOVER)
                {
                    // Practice mode shows a modal warning and also leaves this dialog open.
                    dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn" +
                     "&title=" + Lang.label_practice_tip +
                     "&message=" + inputData.Message +
                     "&text=" + Lang.label_practice_cash_register), dr =>
                     {
                         var result = dr.Result;
                     });
                    return;
                }
                // Any other failure records the message, plays the error sound and closes with No.
                // It then shows a tip whose message has every "{!}" marker removed.
                ModifyItemModel.ErrorMsg = inputData?.Message;
                speech.SpeechSound();//语音播报
                close();
                string message = inputData?.Message?.Replace("{!}", "");
                dialogService.Show("TipsDialog", new DialogParameters("icontype=fail" +
                                                                    "&title=" + Lang.tip_goods_not_sale +
                                                                    "&message=" + message +
                                                                    "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
            }
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {

        }

        /// <summary>
        /// A missing "code" parameter leaves the model empty, and loadData then makes no queries.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            string code = parameters.GetValue<string>("code");
            ModifyItemModel.code = code;
            loadData();
        }
    }
}
