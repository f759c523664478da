/*
 * Runs a product search dialog. A typed or passed-in code goes to the data service on a background
 * task, using the inventory lookup on the inventory page and the ordinary lookup elsewhere. The
 * full reply is kept in ListQueryItem and shown eight rows at a time in DataModel.Items, and each
 * shown page is enriched by a promotion lookup. Arrow keys and the pager move the selection across
 * pages, and once stock has been viewed, every new selection refetches stock while online. Buying
 * the selected item routes the service reply into dialogs or events and closes the dialog through
 * RequestClose.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views.Dialogs;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using K.Service.Dtos.Ai;
using Mapster;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using QueryItemModel = K.CashierModule.Models.Dialogs.QueryItemModel;

namespace K.CashierModule.ViewModels.Dialogs
{
	/// <summary>
	/// 商品查询
	/// </summary>
	public class QueryItemViewModel : BaseViewModel, IDialogAware
	{
		private IWeighService weighService;
		private IAiService _aiService;
		/// <summary>
		/// Plays the success and failure sounds after a purchase attempt.
		/// </summary>
		private Speech _speech;

		/// <summary>
		/// 数据服务
		/// </summary>
		public IDataService dataService;

		/// <summary>
		/// dialog 服务
		/// </summary>
		public IDialogService dialogService;

		/// <summary>
		/// Holds the last searched code; LoadMethod resets it to null.
		/// </summary>
		public string LastTimeStr;

		/// <summary>
		/// Replaced wholesale by the ItemBuyCloseLoadingEvent handler, so bindings must not rely on
		/// the original instance.
		/// </summary>
		public QueryItemModel DataModel { get; set; }

		/// <summary>
		/// 是否是点击库存按钮查询
		/// </summary>
		public bool _isClickStock = false;

		/// <summary>
		/// Set to "up" or "down" before UpDownGoodsItemCmd runs; PageUpdatedMethod reads it to pick
		/// the selected row on the new page, and UpDownGoodsItemMethod clears it when it finishes.
		/// </summary>
		public string hotOperate;

		/// <summary>
		/// Full search result; DataModel.Items only ever holds one page sliced from this list.
		/// </summary>
		private List<QueryItem> ListQueryItem;

		public QueryItemViewModel(IContainerExtension containerExtension)
			: base(containerExtension)
		{
			// 资源解析
			dataService = containerExtension.Resolve<IDataService>();
			dialogService = containerExtension.Resolve<IDialogService>();
			_speech = containerExtension.Resolve<Speech>();
			weighService = containerExtension.Resolve<IWeighService>();
			_aiService = containerExtension.Resolve<IAiService>();

			// 事件
			var itemBuyCloseLoadingEvent = eventAggregator.GetEvent<ItemBuyCloseLoadingEvent>().Subscribe((res) =>
			{
				// Restores the model stashed by the continuous weighing branch of
				// GetOrderInputResult, then retries the purchase with it.
				DataModel = (QueryItemModel)GlobalClass.PageObject_Weight;
				ItemBuyMethod();
			});

			// Hands the subscription token to EventHelper together with its event.
			EventHelper.Instance.AddEvents(eventAggregator.GetEvent<ItemBuyCloseLoadingEvent>(), itemBuyCloseLoadingEvent);

			// Created here so that OnDialogOpened can write the key and button layout into it
			// before the view loads.
			DataModel = new QueryItemModel();
		}

		#region 命令

		/// <summary>
		/// 加载命令
		/// </summary>
		public DelegateCommand<QueryItemView> LoadCmd => new Lazy<DelegateCommand<QueryItemView>>(() =>
		{
			return new DelegateCommand<QueryItemView>(LoadMethod);
		}).Value;

		public DelegateCommand<QueryItem> SelectGoodsItemCmd => new Lazy<DelegateCommand<QueryItem>>(() =>
		{
			return new DelegateCommand<QueryItem>(SelectGoodsItemMethod);
		}).Value;


		public DelegateCommand UpDownGoodsItemCmd => new Lazy<DelegateCommand>(() => 
		{ 
			return new DelegateCommand(UpDownGoodsItemMethod); 
		}).Value;

		public DelegateCommand QueryItemCmd => new Lazy<DelegateCommand>(() => 
		{ 
			return new DelegateCommand(QueryItemMethod); 
		}).Value;

		public DelegateCommand ViewStockCmd => new Lazy<DelegateCommand>(() => 
		{ 
			return new DelegateCommand(ViewStockMethod); 
		}).Value;

		public DelegateCommand ItemBuyCmd => new Lazy<DelegateCommand>(() => 
		{ 
			return new DelegateCommand(ItemBuyMethod); 
		}).Value;

		public DelegateCommand CloseCmd => new Lazy<DelegateCommand>(() => 
		{ 
			return new DelegateCommand(CloseMethod); 
		}).Value;

		public DelegateCommand<FunctionEventArgs<int>> PageUpdatedCmd => new Lazy<DelegateCommand<FunctionEventArgs<int>>>(() => 
		{ 
			return new DelegateCommand<FunctionEventArgs<int>>(PageUpdatedMethod); 
		}).Value;

		#endregion

		#region 加载

		/// <summary>
		/// 当前视图
		/// </summary>
		private QueryItemView CurrentView;

		private void LoadMethod(QueryItemView obj)
		{
			// The view is kept because the pager, list box, text box and dispatcher are all
			// reached through it later.
			CurrentView = obj;

			LastTimeStr = null;
			ListQueryItem = new List<QueryItem>();

			GlobalClass.ScreenWidth = SystemParameters.PrimaryScreenWidth;
			GlobalClass.ScreenHeight = SystemParameters.PrimaryScreenHeight;

			// The virtual keyboard and the "no goods" panel share the same space, so only one of
			// them is shown.
			if (!IsOpenVirtualKeyboard)
			{
				DataModel.ShowNoGoods = true;
				DataModel.ShowKeyboard = false;
			}
			else
			{
				DataModel.ShowNoGoods = false;
				DataModel.ShowKeyboard = true;
			}
			_isClickStock = false;
			DataModel.ShowGoodsInfo = false;
			InitData();
			// QueryFlag is set by OnDialogOpened when a key was passed in, so the search starts
			// without user input.
			if (DataModel.QueryFlag) QueryItemMethod();
			(this.CurrentView.txt).Focus();
			(this.CurrentView.txt).SelectAll();
		}

		/// <summary>
		/// Resets paging to page 1 of 1 with a fixed page size of 8; TotalPage is recomputed once
		/// results arrive.
		/// </summary>
		public void InitData()
		{
			ListQueryItem.Clear();
			DataModel.Items.Clear();
			DataModel.CurrentIndex = 0;
			DataModel.CurrentItem = null;
			DataModel.CurrentPage = 1;
			DataModel.PageSize = 8;
			DataModel.TotalPage = 1;
		}

        /// <summary>
        /// 提示
        /// </summary>
        private void SetTopTips(IconTypes iconType, string msg)
		{
			// Marshalled to the UI thread because ViewStockMethod calls this from a background
			// task.
			Application.Current.Dispatcher.Invoke(() =>
			{
				dialogService.Show("InfoDialog", new DialogParameters($"icontype={iconType}&message={msg}"), null);
			});
		}

		private void SelectGoodsItemMethod(QueryItem obj)
		{
			DataModel.CurrentItem = obj;
			// Stock is refetched on selection only after the stock button has been used once and
			// the heartbeat reports Online_status "1".
			if (GlobalClass.HeartbeatData.Online_status == "1" && _isClickStock)
			{
				ViewStockMethod();
			}
		}

		private void UpDownGoodsItemMethod()
		{
			#region 转上下

			// At row 0 with an earlier page available, pressing up moves to the previous page
			// instead of the previous row.
			if (hotOperate == "up")
			{
				if (DataModel.CurrentIndex - 1 >= 0)
				{
					DataModel.CurrentIndex -= 1;
					if (GlobalClass.HeartbeatData.Online_status == "1" && _isClickStock)
					{
						ViewStockMethod();
					}
				}
				else if (DataModel.CurrentIndex == 0 && CurrentView.pagination.Visibility == Visibility.Visible && CurrentView.pagination.PageIndex > 1)
				{
					CurrentView.pagination.ButtonPrev_OnClick(null, null);
				}
			}
			else if (hotOperate == "down")
			{
				// With 8 rows, index 6 moves to 7; at index 7 the first test fails and the else
				// branch pages forward if a later page exists.
				if (DataModel.CurrentIndex + 1 <= (DataModel.Items?.Count - 1) && DataModel.Items?.Count > 0 && CurrentView.pagination.PageIndex <= DataModel.TotalPage)
				{
					DataModel.CurrentIndex += 1;
					if (GlobalClass.HeartbeatData.Online_status == "1" && _isClickStock)
					{
						ViewStockMethod();
					}
				}
				else if (DataModel.CurrentIndex == DataModel.Items?.Count - 1 && CurrentView.pagination.Visibility == Visibility.Visible && CurrentView.pagination.PageIndex < DataModel.TotalPage)
				{
					CurrentView.pagination.ButtonNext_OnClick(null, null);
				}
			}
			// Cleared so that a later pager click without a key press is treated as neither up nor
			// down.
			hotOperate = "";

			#endregion
		}

		/// <summary>
		/// obj.Info is the new 1-based page number; for page 3 with PageSize 8, rows 16 to 23 are
		/// taken.
		/// </summary>
		private void PageUpdatedMethod(FunctionEventArgs<int> obj)
		{
			if (ListQueryItem?.Count <= 0) return;

			DataModel.Items = new ObservableCollection<QueryItem>((ListQueryItem?.Skip((obj.Info - 1) * DataModel.PageSize))?.Take(DataModel.PageSize));

            if (hotOperate == "up")
            {
                // After paging up, the last row is selected; only the final page can be short, so
                // the previous page always has PageSize rows.
                DataModel.CurrentIndex = DataModel.PageSize - 1;
            }
            else if (hotOperate == "down")
            {
                DataModel.CurrentIndex = 0;
            }
            else
            {
                DataModel.CurrentIndex = 0;
            }

            // Each newly shown page needs its own promotion lookup.
            UpItemPromoteData(obj.Info);

			if (GlobalClass.HeartbeatData.Online_status == "1" && _isClickStock)
			{
				ViewStockMethod();
			}
		}

		/// <summary>
		/// 查询
		/// </summary>
		private void QueryItemMethod()
		{
			// ShowLoading acts as a guard against starting a second search while one is running;
			// the finally block below clears it.
			if (string.IsNullOrEmpty(DataModel.BarCode) || DataModel.ShowLoading) return;
			// Only spaces are trimmed, not tabs or other whitespace.
			DataModel.BarCode = DataModel.BarCode.Trim(' ');
			DataModel.ShowViewStock = true;
			LastTimeStr = DataModel.BarCode;

			InitData();

			var model = new K.Model.Requests.QueryItemModel();
			model.code = DataModel.BarCode;
			model.token = GlobalClass.User.Token;
			DataModel.ShowLoading = true;
			Response<QueryItemDataModel> result = null;
			TaskExHelper.Run(() =>
			{
				// The inventory page uses a separate lookup service but the same reply shape.
				if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
				{
					result = dataService.InventoryItem(model);
				}
				else
				{
					result = dataService.QueryItem(model);
				}

				// Cleared once the results are processed, so a new search can start even if the
				// following steps fail.
				try
				{
				// A null reply or any non-success code falls through to the else branch and shows
				// the reply message.
				if (result is { Code: CodeType.Success })
				{
					foreach (var item in result.Data.list)
					{
						var queryItem = item.Adapt<QueryItem>();
						queryItem.Plu = result.Data.plu;
						queryItem.Sale_Price = item.Sale_Price;
						queryItem.Sale_Msg = item.Sale_Msg;
						queryItem.IsDis = !string.IsNullOrEmpty(item.discount_info);
						queryItem.Item_ClsNoName = item.Item_ClsName;
						queryItem.DisInfo = item.discount_info;
						queryItem.State = item.Sale_Status == "1" ? true : false;
						// Shifts the row number up by one, so "0" becomes "1".
						queryItem.Row = (Convert.ToInt32(item.Row) + 1).ToString();
						// IsQuery "0" marks the row for the promotion lookup in UpItemPromoteData.
						queryItem.IsQuery = "0";
						queryItem.Key = item.key;
						ListQueryItem.Add(queryItem);
					}

					if (ListQueryItem?.Count > 0)
					{
						DataModel.ShowNoGoods = false;
						DataModel.ShowGoodsInfo = true;

						CurrentView.Dispatcher.Invoke(() =>
						{
							// Ceiling division: 17 results with PageSize 8 give (17 + 7) / 8 = 3
							// pages.
							DataModel.TotalPage = (ListQueryItem.Count + DataModel.PageSize - 1) / DataModel.PageSize;

							// CurrentPage is 1 after InitData, so the first eight results are
							// shown.
							DataModel.Items = new ObservableCollection<QueryItem>
							(ListQueryItem?.Skip((DataModel.CurrentPage - 1) * DataModel.PageSize)?.Take(DataModel.PageSize));
							DataModel.CurrentIndex = 0;
						});

						// Runs on the background task, so the promotion request does not block the
						// UI.
						UpItemPromoteData(DataModel.CurrentPage);

			            if (GlobalClass.HeartbeatData.Online_status == "1" && _isClickStock)
			            {
				            ViewStockMethod();
			            }
					}
					else
					{
						DataModel.ShowNoGoods = true;
						DataModel.ShowGoodsInfo = false;
						DataModel.Msg = Lang.tip_no_data_available;
					}
				}
				else
				{
					DataModel.ShowNoGoods = true;
					DataModel.ShowGoodsInfo = false;
					DataModel.Msg = result?.Message;
				}

                DataModel.ItemsCount = ListQueryItem.Count;
				DataModel.ShowKeyboard = false;

				// ContextIdle waits until layout has finished, so the first ListBoxItem has a
				// measured ActualHeight to copy into GoodsItemHeight.
				CurrentView.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
				{
					var item = ControlsSearchHelper.GetChildObject<ListBoxItem>(CurrentView.listbox, null);
					if (item != null) DataModel.GoodsItemHeight = item.ActualHeight;

					(this.CurrentView.txt).Focus();
					(this.CurrentView.txt).SelectAll();
				}));
				}
				finally
				{
					DataModel.ShowLoading = false;
				}
			}, null);
		}

		/// <summary>
		/// 单品促销
		/// </summary>
		public void UpItemPromoteData(int _currentpage)
		{
			// Builds a list of code, sale_price and key entries for the rows on the current page
			// that are still unqueried, sends it as JSON, and writes the matching replies back
			// into those rows by key.
			var objectList = new List<Dictionary<string,string>>();
			foreach (var item in DataModel.Items)
			{
				// Reduces to IsQuery being empty or "0"; rows with any other value are not sent
				// again.
				if (string.IsNullOrWhiteSpace(item.IsQuery) || (!string.IsNullOrWhiteSpace(item.IsQuery) && item.IsQuery == "0"))
				{
					var keyString = new Dictionary<string, string>();
					keyString.Add("code", item.Code);
					keyString.Add("sale_price", item.Sale_Price);
					keyString.Add("key", item.Key);
					objectList.Add(keyString);
				}
			}

			if (objectList?.Count > 0)
			{
				var keys = JsonConvert.SerializeObject(objectList);
				var result2 = dataService.QueryItemPromote(GlobalClass.User.Token, keys);
				if (result2 is { Code: CodeType.Success })
				{
					// Each reply entry is matched against every shown row by Key; a page holds at
					// most eight rows.
					foreach (var promoteResult in result2?.Data)
					{
						for (int i = 0; i < DataModel.Items?.Count; i++)
						{
							if (promoteResult.key == DataModel.Items[i].Key)
							{
								DataModel.Items[i].Code = promoteResult.Code;
								DataModel.Items[i].Sale_Price = promoteResult.Sale_Price;
								DataModel.Items[i].DisInfo = promoteResult.discount_info;
								DataModel.Items[i].IsQuery = promoteResult.is_query;
								DataModel.Items[i].IsDis = !string.IsNullOrEmpty(promoteResult.discount_info);
								DataModel.Items[i].Key = promoteResult.key;
								DataModel.Items[i].Unit = promoteResult.Unit;
							}
						}
					}
				}
				else
				{
					// A failed promotion lookup hides the result list and shows the reply message
					// instead.
					DataModel.Msg = result2?.Message;
			        DataModel.ShowNoGoods = true;
			        DataModel.ShowGoodsInfo = false;
			        DataModel.ShowKeyboard = false;
				}
			}
		}

		/// <summary>
		/// 查看库存
		/// </summary>
		private void ViewStockMethod()
		{
			// Requires a selected item with a key; otherwise the method does nothing.
			if (string.IsNullOrEmpty(DataModel.CurrentItem?.Key)) return;
			// Once set, this flag makes every later selection or page change refetch stock while
			// online; only LoadMethod clears it.
			_isClickStock = true;

			var model = new StockModel();
			model.token = GlobalClass.User.Token;
			model.code = DataModel.CurrentItem.Key;
			TaskExHelper.Run(() =>
			{
				var result = dataService.Stock(model);
				if (result is { Code: CodeType.Success })
				{
					// Hides the stock button and shows the returned stock text on the selected
					// item.
					DataModel.ShowViewStock = false;
					DataModel.CurrentItem.Msg = result.Data?.stock_info;
				}
				else if (result is { Code: CodeType.Permission })
				{
					var name = result.Data?.auth_name;
					var type = result.Data?.auth_type;
					// The permission dialog must open on the UI thread; if it is confirmed with
					// Yes, the whole stock request is retried.
					CurrentView.Dispatcher.BeginInvoke(new Action(() =>
					{
						dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={type}" + $"&value=" + $"&name={name}"), (drs) =>
						{
							if (drs.Result == ButtonResult.Yes)
							{
								ViewStockMethod();
							}
						});
					}));
				}
				else
				{
					// On failure the stock button is shown again so the user can retry.
					DataModel.ShowViewStock = true;
					SetTopTips(IconTypes.warn, result?.Message);
				}
			}, null);
		}

		/// <summary>
		/// 商品购买
		/// </summary>
		private void ItemBuyMethod()
		{
			// The method reads CurrentItem without a null check, so an item must be selected
			// before it is called.
			if (DataModel.ShowLoading) return;
			var model = new InputModel();
			model.token = GlobalClass.User.Token;
			model.scene = "1";
			if (!string.IsNullOrEmpty(GlobalClass.Weight))
			{
				// Appends the scale weight after the "{#}" separator; for example, key "A1" and
				// weight "0.5" give "A1{#}0.5".
				model.code = DataModel.CurrentItem.Key + "{#}" + GlobalClass.Weight;
			}
			else
			{
				model.code = DataModel.CurrentItem.Key;
			}
			// curCode is the value later published to other pages; for Plu "1" items it stays the
			// bare key while the request sends the searched barcode.
			var curCode = DataModel.CurrentItem.Key;
			if (DataModel.CurrentItem?.Plu == "1")
			{
				//库存开启时不能按照底层库存模式, 因为要重新请求接口获取库存等信息, 所以要把code再次赋予条码
				model.code = DataModel.BarCode;
			}
			else if (!string.IsNullOrEmpty(GlobalClass.Weight))
			{
				curCode = curCode + "{#}" + GlobalClass.Weight;
			}
			//way为0等普通标签 1为组合标签10%5%2为商品查询,根据way判断是否走A逻辑(需要用户输入价格情况)
			model.way = "2";

			if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
			{
				var result2 = dataService.Inventory_AddGoods(model);
				if(result2?.Code == CodeType.Success)
				{
					// Only operate "0" closes this dialog and opens the item modify page; any
					// other successful operate leaves the dialog open with no further action.
					if (result2.Data.operate == "0")
					{
						/*底层QueryItemPage已经检测了库存开启状态backSetPrice=3 && 进货价依0处理 不重复请求价格接口 这边不再检测 因为显示到界面上后已直接把进货价和进货金额改为 0.00*/
						CloseMethod();
						eventAggregator.GetEvent<ShowItemModifyPageEvent>().Publish(result2.Data);//参数传选中行的商品信息
						return;
					}
				}
				//状态码- 102=扫码成功 701=商品禁止使用此功能,因为已在PLU同行下载界面过滤,所以这里就重点需要关注701 否则弹出结果提示
				else if (result2?.Code == CodeType.BuyGoodsMsg)
				{
					// A reply with BuyGoodsMsg shows the server's title and message and keeps the
					// search dialog open.
					dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={result2?.Data?.title}&message={result2?.Data?.message}&text={result2?.Data?.ok}&EnterKeyText=Esc"), null);
					return;
				}
				else
				{
					// Removes the "{!}" marker from the message before it is shown.
					if (result2 != null) result2.Message = result2.Message?.Replace("{!}", "");
					_speech.SpeechSound();
					CloseMethod();
					dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title=&message={result2?.Message}&text={Lang.bt_understand}&EnterKeyText=Esc"), null);
					return;
				}
			}
			else
			{
				var result = dataService.OrderInput(model);
				GetOrderInputResult(result, curCode, model.code);
			}
		}

		/// <summary>
		/// Dispatches a purchase reply: a successful reply's Assist value selects a follow-up flow,
		/// and the other reply codes show tips or failure dialogs.
		/// </summary>
		private void GetOrderInputResult(Response<InputDataModel> result, string curCode, string code = null)
		{
			if (result is { Code: CodeType.Success })
			{
				if (result.Data?.Assist == "0.8") //强制进商品维护
				{
					CloseMethod();
					eventAggregator.GetEvent<ItamOtherEvent>().Publish(curCode);
					return;
				}
				else if (result.Data?.Assist == "0.7") //连续称重
				{
					// An empty or negative stable weight, or any such weight while continuous
					// weighing is enabled, blocks the purchase and keeps the dialog open.
					if (GlobalClass.WeightStableFlag == true && !string.IsNullOrEmpty(GlobalClass.Weight) && decimal.Parse(GlobalClass.Weight) <= 0)
					{
						dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_weighing_anomaly}&message={Lang.tip_add_items_to_the_scale}&text={Lang.bt_understand}"), null);
						return;
					}
					else if (GlobalClass.Setting?.Weigh?.is_continuous_weighing == "1" && !string.IsNullOrEmpty(GlobalClass.Weight) && decimal.Parse(GlobalClass.Weight) <= 0)
					{
						dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_weighing_anomaly}&message={Lang.tip_add_items_to_the_scale}&text={Lang.bt_understand}"), null);
						return;
					}
					else
					{
						// Stashes this model and the method name for the loading flow; the
						// ItemBuyCloseLoadingEvent handler in the constructor later restores the
						// model and calls ItemBuyMethod again.
						GlobalClass.PageMethod_Weight = "ItemBuy";
						GlobalClass.PageObject_Weight = DataModel;

						eventAggregator.GetEvent<ShowLoadingEvent>().Publish(new ShowLoadingEventArgs() { Operate = "1" });
					}

					CloseMethod();
					return;
				}
				else if (result.Data?.Assist == "0.6")//人工券码 第二次购买
				{
					CloseMethod();
					eventAggregator.GetEvent<ShowRoundUpEvent>().Publish(DataModel.CurrentItem.Key);
					return;
				}
				//数据库条码无,智能条码有,智能条码新增条码两种场景
				else if (result.Data?.Assist == "0.5" || result.Data?.Assist == "0.51")
				{
					// "0.51" differs from "0.5" only in passing isWeight true to the entry dialog.
					bool isWeight = false;
					if (result.Data?.Assist == "0.51")
					{
						isWeight = true;
					}
					
					var param2 = JsonConvert.SerializeObject(result?.Data?.Item);
					// The item JSON passes through ReplaceOrRestoreExceptionString before it is
					// embedded in the dialog parameter string.
					param2 = CommHelper.ReplaceOrRestoreExceptionString(param2, true);
					var submitTarget = "ProductEntryView";

					dialogService.ShowDialog("CommonBaseDialog", new DialogParameters(string.Format("target={0}&title={1}&row={2}&type=q&param2={3}&isWeight={4}", submitTarget, Lang.label_product_entry, result?.Data?.Item?.Row, param2, isWeight)), dr =>
					{
						// Brings the main window back to the front after the entry dialog closes.
						Application.Current.MainWindow.Activate();
					});
				}

				//商品购买成功
				CloseMethod();
				// Reached on plain success and also after the "0.5" and "0.51" entry dialog, since
				// that branch does not return.
				eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
				_speech.SpeechSuccess();

				//反馈成功
				_aiService.SetFeedBack(new SetFeedBackDto
				{
					AICode = result.Data?.ai_code,
					AICodeNew = result.Data?.ai_code_new
				});
			}
			else if (result?.Code == CodeType.BuyGoodsMsg)
			{
				// Shown non-modally, and this dialog is not closed, so the user can pick another
				// item.
				dialogService.Show("TipsDialog", new DialogParameters($"icontype=fail&title={result?.Data?.title}&message={result?.Data?.message}&text={result?.Data?.ok}&EnterKeyText=Esc"), null);
			}
			else if (result is { Code: CodeType.Practice })//练习老版
			{
				// Choosing No sends a practice prompt request with the same code; only a
				// non-success reply to it is passed back into this method.
				dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={Lang.label_tips}&message={result.Message}&text={Lang.label_practice_cash_register}"), dr =>
				{
					if (dr.Result == ButtonResult.No)
					{
						var model2 = new InputPracticePromptModel();
						model2.token = GlobalClass.User.Token;
						model2.operate = "0";
						model2.code = code;
						model2.scene = "1";
						model2.way = "2";
						var result2 = dataService.OrderInputPracticePrompt(model2);
						if (result2 is not { Code: CodeType.Success })
						{
							GetOrderInputResult(result2, curCode, code);
						}
					}
				});
			}
			else
			{
				// Any other failure strips the "{!}" marker, plays the failure sound, closes the
				// dialog and shows the message.
				if (result != null) result.Message = result.Message?.Replace("{!}", "");
				_speech.SpeechSound();
				CloseMethod();
				dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_sales_fail}&message={result?.Message}&text={Lang.bt_understand}&EnterKeyText=Esc"), null);
			}
		}

		/// <summary>
		/// 关闭
		/// </summary>
		private void CloseMethod()
		{
			// Raises the close request with a null dialog result.
			RequestClose?.Invoke(null);
		}
        #endregion

        #region 接口实现

        /// <summary>
        /// 标题
        /// </summary>
        public string Title => "商品查询";

		public event Action<IDialogResult> RequestClose;

		public bool CanCloseDialog() => true;

		public void OnDialogClosed()
		{

		}

		public void OnDialogOpened(IDialogParameters parameters)
		{
			// Everything after the "{#}" separator is dropped, so "A1{#}0.5" searches for "A1".
			var key = parameters.GetValue<string>("key");
			if (!string.IsNullOrWhiteSpace(key))
			{
				if (key.Contains("{#}"))
				{
					key = CommHelper.Split(key, "{#}")[0];
				}
				DataModel.BarCode = key;
				DataModel.QueryFlag = true;
			}

			var getbtnwidth = parameters.GetValue<string>("btnwidth");
			// Values for the close button width and left margin that cannot be parsed as numbers
			// are ignored, and the defaults are kept.
			if (double.TryParse(getbtnwidth, out double btnwidth))
			{
				DataModel.BtnCloseWidth = btnwidth;
			}
			var getbtnmargin = parameters.GetValue<string>("btnmargin");
			if (double.TryParse(getbtnmargin, out double btnmargin))
			{
				DataModel.BtnCloseMargin = new Thickness(btnmargin, 0, 0, 0);
			}

			// The inventory page takes precedence over return mode when setting the buy button
			// text.
			if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
			{
				DataModel.BuyText = Lang.bt_ok;
				DataModel.IsInventoryMode = true;
			}
			else if (GlobalClass.IsReturnType)
			{
				DataModel.BuyText = Lang.bt_return_goods;
			}

			// Clears any loading state left over from a previous use so that QueryItemMethod is
			// not blocked.
			DataModel.ShowLoading = false;
		}

        #endregion
    }
}
