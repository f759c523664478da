/*
 * Handles the AI product-recognition side of the checkout screen, the sizing of the preset goods
 * panel, and the exit and return-mode flows. Recognition results reach AiResult, which switches to
 * the AI tab and queries preset goods for the recognised codes; AiWeightStableHandle then reprices
 * those same items once the scale settles. A long press sets the shared DataModel.IsEdit state,
 * which the take-photo, apply-photo and delete actions work under and ExistAIEditMethod clears.
 * Layout helpers derive row and column counts from the label_column setting, then measure the
 * rendered containers later on the dispatcher. Exit paths confirm with the user before closing the
 * AI service, the devices and the process.
 */
using Mapster;
using K.CashierModule.Views;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Views.V2;
using K.Controls;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Models;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Data;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using K.Service.Dtos.Ai;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace K.CashierModule.ViewModels.V2
{
    public partial class CashViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// 隐藏临时键盘
        /// </summary>
        public void HidePreGoodsKeyborder()
        {
            // Nothing is restored when the temporary keyboard is not showing, so fonts and focus
            // stay untouched.
            if (!DataModel.ShowKeyQuery)
            {
                return;
            }
            // Restores the height and the bottom margin used while the keyboard is hidden;
            // BottomMargin is a value kept by the class.
            DataModel.ShowKeyHeight = 394;
            DataModel.TotalMargin = new Thickness(0, 0, 0, BottomMargin);
            DataModel.ShowKeyQuery = false;
            // The query text and its error are cleared so the keyboard starts empty the next time
            // it opens.
            DataModel.KeyQueryStr = string.Empty;
            DataModel.KeyQueryErrorMsg = string.Empty;
            // Cart font sizes follow cart_font_size: "1" gives 32/36 with a pay total of 70 in
            // English or 80 otherwise, "2" gives 36/40 with 78 or 88. Any other value leaves the
            // sizes as they were.
            if(GlobalClass.Config.cart_font_size=="1")
            {
                DataModel.GoodsList_SmallTotal_FontSize28 = 32;
                DataModel.GoodsList_SmallTotal_FontSize32 = 36;
                DataModel.PayTotalSize = GlobalClass.Lang == Langs.en ? 70: 80;
            }
            else if (GlobalClass.Config.cart_font_size == "2")
            {
                DataModel.GoodsList_SmallTotal_FontSize28 = 36;
                DataModel.GoodsList_SmallTotal_FontSize32 = 40;
                DataModel.PayTotalSize = GlobalClass.Lang == Langs.en ?78 : 88;
            }
            // Focus is returned only after the layout values are reset.
            SetTextFocus();
        }
        /// <summary>
        /// 重量稳定后选中数据
        /// </summary>
        /// <param name="noPriceParams"></param>
        private void WeightStabilization_SelectItem(NoPriceParamsModel noPriceParams)
        {
            // The stable weight is written onto the item before branching, so both the box path
            // and the normal selection path see it.
            Item item = noPriceParams?.Item as Item;
            item.CurWeight = noPriceParams?.Weight;
            //  1、扫码/输入枪 --> 2、选择箱码 ---> 3、放称 
            //2.选择箱码
            if (GlobalClass.PageMethod_Weight == "SelectItemBox")
            {
                // Adds the box goods using the item key, the weight and the chosen box number. On
                // failure the server message is shown in a PosSaveView dialog and nothing else
                // happens.
                var boxResult = dataService.AddBoxGoods(item.Key, noPriceParams?.Weight, item.Result_BoxNo);
                if (boxResult.Code != CodeType.Success)
                {
                    var pm = new DialogParameters($"text={Lang.label_tips}&msg= {boxResult.Message}&saveerror=1");
                    dialogService.ShowDialog(nameof(PosSaveView), pm, null);
                    return;
                }
                if (boxResult.Code == CodeType.Success)
                {
                    // When the response has assist "0.6" and operate "0", the box weight is kept
                    // globally and ShowRoundUp takes over. The cart refresh, AI feedback and
                    // speech below are then skipped.
                    if (boxResult.Data?.assist == "0.6")
                    {
                        if (boxResult.Data?.operate == "0")
                        {
                            GlobalClass.BoxWeight = boxResult.Data?.box_weight;
                            ShowRoundUp(item?.Key);
                            return;
                        }
                    }
                }
                // On any other success the cart is refreshed and the old and new AI codes are sent
                // back as feedback before the success sound plays.
                RefreshCart();
                _aiService.SetFeedBack(new SetFeedBackDto()
                {
                    AICode=item.Result_AiNo,
                    AICodeNew=item.Result_AiNoNew
                });
                speech.SpeechSuccess();
            }
            //1.扫码/输入枪
            else
            {
                SelectPreGoodsItemMethod(item);
            }
        }
        /// <summary>
        /// 动态计算预设商品项的高度
        /// </summary>
        public void CalculatePreGoodsItemHeight()
        {
            // With images shown, the preset grid has 1 row while the keyboard is open, 2 rows when
            // the end tab list shows, and 3 rows otherwise. Without images it has 2 rows with the
            // keyboard and 4 without.
            if (DataModel.ShowPreImg)
            {
                DataModel.PreGoodsRow = DataModel.ShowKeyQuery ? 1 : DataModel.ShowEndTabList ? 2 : 3;
            }
            else
            {
                DataModel.PreGoodsRow = DataModel.ShowKeyQuery ? 2 : 4;
            }
            // Convert.ToInt32 throws if label_column is not numeric.
            DataModel.PreGoodsColumns = Convert.ToInt32(GlobalClass.Config.label_column);
            // Measuring is queued at ContextIdle so the containers have been laid out with the new
            // row and column counts before their actual sizes are read.
            CurrentView.Dispatcher.BeginInvoke(new Action(()=> {
                var listboxItem = CurrentView.preGoodsList.GetChildObject<ListBoxItem>();
                if (listboxItem != null)
                {
                    // Twelve is taken off each side; a 200 by 150 container gives items of 188 by
                    // 138.
                    DataModel.PreGoodsItemWidth = listboxItem.ActualWidth - 12;
                    DataModel.PreGoodsItemHeight = listboxItem.ActualHeight - 12;
                }
                // The tab pagination size is copied as-is, without the 12 subtraction.
                var itemContainer = CurrentView.tablistPagination.GetChildObject<ListBoxItem>();
                if (itemContainer != null)
                {
                    DataModel.TabListitemWidth = itemContainer.ActualWidth;
                    DataModel.TabListitemHeight = itemContainer.ActualHeight;
                }
            }), DispatcherPriority.ContextIdle);
            // ReCalcFontSize queues at Render priority, which the dispatcher runs ahead of the
            // ContextIdle measurement queued above.
            ReCalcFontSize();
        }

        /// <summary>
        /// 重新计算预设字体样式
        /// </summary>
        private void ReCalcFontSize()
        {
            CurrentView.Dispatcher.BeginInvoke(new Action(() =>
            {
                var listBox = CurrentView.preGoodsList;
                // Only realised containers are handled; ContainerFromIndex returns null for
                // virtualised items, which keep their current font.
                for (int i = 0; i < listBox.Items.Count; i++)
                {
                    var container = listBox.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                    if (container != null)
                    {
                        // Defaults depend on ShowPreImg_RowStr: "2" gives font 24 with line height
                        // 28, and any other value gives 26 with 32.
                        var DefaultFont = DataModel.ShowPreImg_RowStr == "2" ? 24 : 26;
                        var LineHeight = DataModel.ShowPreImg_RowStr == "2" ? 28 : 32;
                        // The container index is used to index PreGoodsList, so the list box items
                        // and PreGoodsList must be in the same order.
                        var txt = container.GetChildObject<TrimmingTextBlock>("txt");
                        // In small-font mode, a name that the TrimmingTextBlock had to trim drops
                        // to font 20 with line height 22; every other name gets the default.
                        if(DataModel.IsSmallFont&&txt?.IsTextTrimmed==true)
                        {
                            DataModel.PreGoodsList[i].NameFont = 20;
                            DataModel.PreGoodsList[i].LineHeight = 22;
                        }
                        else
                        {
                            DataModel.PreGoodsList[i].NameFont = DefaultFont;
                            DataModel.PreGoodsList[i].LineHeight = LineHeight;
                        }
                    }
                }
            }), DispatcherPriority.Render);
        }
        /// <summary>
        /// Maps label_column to the tab count and end-list column count, then sets the panel width
        /// to 144 per tab. For example, "5" gives 7 tabs and a width of 1008. An unlisted value
        /// keeps the previous TabItemCount, and the width is recomputed from it.
        /// </summary>
        private void CalculatePrePanelWidth()
        {
            switch (GlobalClass.Config.label_column)
            {
                case "3":
                    DataModel.TabItemCount = 4;
                    DataModel.EndListItemColumns = 4;
                    break;
                case "4":
                    DataModel.TabItemCount = 5;
                    DataModel.EndListItemColumns = 6;
                    break;
                case "5":
                    DataModel.TabItemCount = 7;
                    DataModel.EndListItemColumns = 7;
                    break;
                case "6":
                    DataModel.TabItemCount = 8;
                    DataModel.EndListItemColumns = 9;
                    break;
                default:
                    break;
            }
            DataModel.PrePanelWidth = 144 * DataModel.TabItemCount;
        }
        /// <summary>
        /// 批量赋值TAB背景值
        /// </summary>
        /// <param name="list"></param>
        private void AssignBackgroundColors(ObservableCollection<TabDataModel> list)
        {
            // Backgrounds alternate per row of numColumns items. With 4 columns, indices 0–3 get
            // the first brush, 4–7 get the second, and 8–11 get the first again. A null list runs
            // no iterations, because the comparison with a null count is false.
            int numColumns = Convert.ToInt32(GlobalClass.Config.label_column);
            for (int i = 0; i < list?.Count; i++)
            {
                Brush backgroundColor = (i / numColumns) % 2 == 0 ? (Brush)Application.Current.Resources["FFFFFF10_EEEFF1_Brush"] : (Brush)Application.Current.Resources["FFFFFFF20_E3E4E8_Brush"];
                list[i].TabBackground = backgroundColor;
            }
        }

        /// <summary>
        /// 初始化AI
        /// </summary>
        private void InitAI()
        {
            try
            {
                logger.Info("初始化AI");
                // Operate "100" requests the AI settings for the logged-in user.
                var requestModel = new SettingWeightModel()
                {
                    token = GlobalClass.User.Token,
                    operate = "100",
                };
                var result = dataService.SettingAIWeigh(requestModel);
                logger.Info("获取AI设置" + JsonConvert.SerializeObject(result));
                if (result.Code == CodeType.Success)
                {
                    // PicPerCount comes from local configuration; a missing or non-numeric value
                    // keeps the current global.
                    if (int.TryParse(ConfigHelper.ReadValue("PicPerCount"), out var picPerCount))
                    {
                        GlobalClass.PicPerCount = picPerCount;
                    }
                    logger.Info($"AI图片匹配批次数量：{GlobalClass.PicPerCount}");
                    logger.Info($"AI原置信度：{GlobalClass.LowerConfidence}");
                    // The server sends confidence as a percentage, so "85" becomes 0.85. When the
                    // server sends none, a stored value of 1 or more is treated as a percentage
                    // and divided by 100, while a value already below 1 is kept. A non-numeric
                    // string throws into the catch below.
                    if (!string.IsNullOrEmpty(result.Data.min_confidence))
                    {
                        GlobalClass.LowerConfidence = Convert.ToDouble(result.Data.min_confidence) / 100;
                    }
                    else if (string.IsNullOrEmpty(result.Data.min_confidence) && GlobalClass.LowerConfidence >= 1)
                    {
                        GlobalClass.LowerConfidence = GlobalClass.LowerConfidence / 100;
                        logger.Info($"后端返回置信度为空，计算后置信度：{GlobalClass.LowerConfidence}");
                    }
                    // The remaining settings overwrite their globals only when the server sends a
                    // non-empty value.
                    if (!string.IsNullOrEmpty(result.Data.min_ident_weight))
                    {
                        GlobalClass.LowerRecognitionWeight = Convert.ToDouble(result.Data.min_ident_weight);
                    }
                    if (!string.IsNullOrEmpty(result.Data.voice_mode))
                    {
                        GlobalClass.VoiceType = result.Data.voice_mode;
                    }
                    if (!string.IsNullOrEmpty(result.Data.is_show_pic))
                    {
                        GlobalClass.IsShowPic = result.Data.is_show_pic;
                    }
                    // When AI is open, every listed session id is registered and the current
                    // session is connected synchronously. Init then runs on a separate task so
                    // this method does not wait for it.
                    if (result.Data.is_open == "1")
                    {
                        if (result.Data.ai_list != null)
                        {
                            var sessions = result.Data.ai_list.Select(x => x.id)
                                .ToList();
                            _aiService.AddSessions(sessions);
                        }
                        if (!string.IsNullOrEmpty(result.Data.current))
                        {
                            _aiService.Connect(result.Data.current);
                            var task = new Task(()=> {
                                _aiService.Init();
                            });
                            task.Start();

                        }
                    }
                    // These switches apply whatever the open state is, so a closed setting turns
                    // AI and amount display off.
                    _aiService.SwitchAi(result.Data.is_open == "1");
                    _aiService.SwitchAiAmountShow(result.Data.is_show_amount == "1");
                }

            }
            catch (Exception ex)
            {
                // Failures are only logged; globals assigned before the exception keep their new
                // values.
                logger.Error("初始化AI失败" + ex.Message);
            }

        }

        /// <summary>
        /// AI结果处理
        /// </summary>
        /// <param name="aiResultData"></param>
        private void AiResult(AiResultData aiResultData, bool isEdit = false)
        {
            // Invoke runs synchronously on the application dispatcher because the body changes
            // DataModel and view controls; the caller waits until it finishes.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Results are dropped while AI is off, during inventory business, or while an AI
                // item is being edited.
                if (!_aiService.IsOpenAi()|| GlobalClass.CurPageBusiness == BusinessType.Inventory || DataModel.IsEdit)
                {
                    return;
                }
                if (DataModel.TabList?.Count > 0)
                {
                    logger.Info(JsonConvert.SerializeObject(DataModel.TabList));
                    // The first tab flagged IsAI becomes current; if none is flagged the current
                    // tab becomes null and no scroll happens.
                    var firstItem = DataModel.TabList.FirstOrDefault(x => x.IsAI);
                    logger.Info(firstItem?.TabName);
                    DataModel.CurrentTabItem = firstItem;
                    if (DataModel.CurrentTabItem != null)
                    {
                        CurrentView.tabList?.ScrollIntoView(DataModel.CurrentTabItem);
                    }
                    if (DataModel.ShowEndTabList)
                    {
                        RefreshEndTabListData(DataModel.CurrentTabItem?.TabNo);
                    }
                    DataModel.IsShowAIItems = true;
                    // Code "0" means recognition succeeded. A non-empty list is sent as a
                    // comma-joined code key with weight 0. An empty list clears the AI goods and
                    // queries with an empty key and the result weight, but only when the first tab
                    // is "pos_ai".
                    if (aiResultData.Code == "0")
                    {
                        if (aiResultData.Items.Count > 0)
                        {
                            RefreshCurrentTabGoodsData_Query(false, true, string.Join(",", aiResultData.Items),true, 0);
                        }
                        else
                        {
                            var aiTab = DataModel.TabList.FirstOrDefault();
                            if (aiTab != null && aiTab.TabNo == "pos_ai")
                            {
                                DataModel.PreGoodsAIList?.Clear();
                                RefreshCurrentTabGoodsData_Query(false, true, "", false, aiResultData.Weight);
                            }
                        }
                    }
                    else
                    {
                        // On any other code the AI goods are cleared, and a non-empty message is
                        // shown, but only when the first tab is "pos_ai".
                        var aiTab = DataModel.TabList.FirstOrDefault();
                        if (aiTab != null && aiTab.TabNo == "pos_ai")
                        {
                            DataModel.PreGoodsAIList?.Clear();
                            if (!string.IsNullOrEmpty(aiResultData.Message))
                            {
                                DataModel.KeyQueryErrorMsg = aiResultData.Message;
                            }
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// 修改预设菜单Ai的显示样式
        /// </summary>
        /// <param name="isAI"></param>
        private void UpdatePreGoodsStyle(bool isAI)
        {
            // Rows are 2 with AI pictures and 3 without, for every column setting. Columns are 2
            // for label_column 3 or 4, 3 for 5, 4 for 6, and 2 otherwise. For example, 5 columns
            // with pictures gives a 2 by 3 grid.
            if (isAI)
            {
                DataModel.IsShowAIPic = (GlobalClass.IsShowPic == "1");
                DataModel.IsShowAIItems = true;
                switch (Convert.ToInt32(GlobalClass.Config.label_column))
                {
                    case 3: DataModel.PreGoodsAIRow = GlobalClass.IsShowPic== "1"?2: 3; DataModel.PreGoodsAIColumns = 2; break;
                    case 4: DataModel.PreGoodsAIRow =  GlobalClass.IsShowPic == "1" ? 2 : 3; DataModel.PreGoodsAIColumns = 2; break;
                    case 5: DataModel.PreGoodsAIRow =  GlobalClass.IsShowPic == "1" ? 2 : 3; DataModel.PreGoodsAIColumns = 3; break;
                    case 6: DataModel.PreGoodsAIRow =  GlobalClass.IsShowPic == "1" ? 2 : 3; DataModel.PreGoodsAIColumns = 4; break;

                    default: DataModel.PreGoodsAIRow = GlobalClass.IsShowPic == "1" ? 2 : 3; DataModel.PreGoodsAIColumns = 2; break;
                }
            }
            else
            {
                DataModel.IsShowAIItems = false;
            }
        }

        /// <summary>
        /// Ai预设商品项目单击
        /// </summary>
        /// <param name="obj"></param>
        private void SelectPreAIGoodsItemMethod(object obj)
        {
            // Clicks are ignored while the photo panel is open, and a click on the item being
            // edited does nothing.
            if(DataModel.ShowTakePic)
            {
                return;
            }
            if (obj is Item aiItem)
            {
                if (aiItem.Edit)
                {
                    return;
                }
                // A click on another item first leaves edit mode and then selects the item as an
                // ordinary preset.
                ExistAIEditMethod();
                if(!DataModel.IsEdit)
                {
                    SelectPreGoodsItemMethod(aiItem);
                }
            }
        }
        /// <summary>
        /// 进入ai识别数据编辑
        /// </summary>
        /// <param name="obj"></param>
        private void ShowAiEditMethod(object obj)
        {
            logger.Info("长按进入AI编辑");
            if (obj is Item aiItem)
            {
                //学习
                var currentAi = _aiService.CurrentAiType();
                // Editing is entered only when the current AI type supports deletion. Exactly one
                // item is left with Edit set, because all others are cleared first.
                if (currentAi != null && currentAi.SupportDelete)
                {
                    DataModel.PreGoodsAIList.ForEach(x => x.Edit = false);
                    aiItem.Edit = true;
                    DataModel.IsEdit = true;
                }
            }
        }
        /// <summary>
        /// 退出AI数据编辑
        /// </summary>
        private void ExistAIEditMethod()
        {
            // Leaving edit mode also closes the photo panel, so the take-photo, apply and delete
            // actions all end here or in ApplyPicMethod.
            if (DataModel.IsEdit)
            {
                logger.Info("退出AI编辑");
                if (DataModel.PreGoodsAIList.Count > 0)
                {
                    DataModel.PreGoodsAIList.ForEach(x => x.Edit = false);
                }
                DataModel.ShowTakePic = false;
                DataModel.IsEdit = false;
            }
        }
        /// <summary>
        /// 拍照操作
        /// </summary>
        /// <param name="obj"></param>
        private void TackPicMethod(object obj)
        {
            try
            {
                // isTackPic blocks re-entry while a capture is running; the finally block always
                // resets it.
                if (isTackPic)
                {
                    return;
                }
                isTackPic = true;
                if (obj is Item item)
                {
                    // The tapped item is stored so a later "ReTackPic" or ApplyPicMethod knows
                    // which item the photo belongs to. The keyboard is hidden and edit mode is set
                    // before the capture.
                    DataModel.TakePicitem = item;
                    DataModel.ShowTakePic = true;
                    HidePreGoodsKeyborder();
                    DataModel.IsEdit = true;
                    SetPic();
                }
                else
                {
                    var text = obj as string;
                    // The string "ReTackPic" re-captures for the item already stored and does not
                    // change the edit state.
                    if (text != null && text == "ReTackPic")
                    {
                        SetPic();
                    }
                }
            }
            finally
            {
                isTackPic = false;
            }

        }

        private void SetPic()
        {
            // Clears the previous camera message, selects camera 0 and requests a scaled frame.
            // Code "0" decodes the base64 image into the preview, and any other code shows the
            // returned message.
            DataModel.CameraMessage = string.Empty;
            _aiService.SetCamera(0);
            var imgbase = _aiService.GetScaleBitmap();
            if (imgbase.Code == "0")
            {
                var img = ControlHelper.decodeBase64ToImage(imgbase.ImageBase64);
                CurrentView.img.Source = img;
            }
            else
            {
                DataModel.CameraMessage = imgbase.Message;
            }
        }
        /// <summary>
        /// 替换图片
        /// </summary>
        private void ApplyPicMethod()
        {
            try
            {
                // Saves the preview to AiPicPath under the item key, replacing any earlier picture
                // for that key. The matching AI item is then pointed at the new file.
                if (DataModel.TakePicitem != null && CurrentView.img.Source != null)
                {
                    var path = Path.Combine(GlobalClass.AiPicPath, DataModel.TakePicitem.Key + ".jpg");
                    ImageHelper.SaveImageSourceAsPng(CurrentView.img.Source, path);
                    var tempItem = DataModel.PreGoodsAIList.FirstOrDefault(x => x.Key == DataModel.TakePicitem.Key);
                    if (tempItem != null)
                    {
                        tempItem.AiImageUrl = path;
                    }
                }
            }
            finally
            {
                // Edit mode and the photo panel are always closed, even when no image was present
                // or saving threw.
                DataModel.ShowTakePic = false;
                DataModel.PreGoodsAIList.ForEach(x => x.Edit = false);
                DataModel.IsEdit = false;
            }
        }
        /// <summary>
        /// 删除AI学习结果
        /// </summary>
        private void DeleteAIItemMethod(object obj)
        {
            try
            {
                // isDelete blocks a second delete while one is running; the finally block resets
                // it and leaves edit mode.
                if (isDelete)
                {
                    return;
                }
                isDelete = true;
                if(obj is Item item)
                {
                    // The deletion is sent with the item's code, its new AI code and its name.
                    var res = _aiService.DeleteOrClearData(new K.Service.Dtos.Ai.DeleteDto()
                    {
                        AICode=item.Code,
                        AICodeNew=item.Result_AiNoNew,
                        Name=item.Name
                    });
                    // On success the item is removed and the remaining codes are replayed through
                    // AiResult as a successful result. Items is null when nothing remains. When
                    // Status is false, no tip is shown and only edit mode is left.
                    if (res.Status)
                    {
                        DataModel.PreGoodsAIList.Remove(item);
                        var items = DataModel.PreGoodsAIList.Count > 0 ? DataModel.PreGoodsAIList.Select(x => x.Code).ToList() : null;
                        var aiResultData = new AiResultData()
                        {
                            Code = "0",
                            Items = items
                        };
                        AiResult(aiResultData, isEdit: true);
                        SetTopTips(IconTypes.success, "删除学习结果成功！");
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and reported as a failure tip; the finally block still
                // runs.
                logger.Info("删除学习异常" + ex.ToString());
                SetTopTips(IconTypes.fail, "删除学习异常！");
            }
            finally
            {
                isDelete = false;
                ExistAIEditMethod();
            }
        }
        /// <summary>
        /// AI重量稳定后处理单价及小计
        /// </summary>
        /// <param name="param"></param>
        private void AiWeightStableHandle(AiWeightStableData param)
        {
            logger.Info("DataModel.CurrentTabItem?.TabNo:" + DataModel.CurrentTabItem?.TabNo);
            // Repricing happens only while the "pos_ai" tab is current and AI items are listed.
            if (DataModel.CurrentTabItem?.TabNo != "pos_ai" || DataModel.PreGoodsAIList.Count <= 0)
            {
                return;
            }
            var showKeyboard = DataModel.ShowKeyQuery;
            // Asks for AI preset pricing at the stable weight. The key is every AI item code
            // joined by commas, and the page and show_mode follow whether the keyboard is open.
            var queryPreItem = new QueryPreItemModel
            {
                token = GlobalClass.User.Token,
                is_ai = "1",
                mode = "0",
                key = string.Join(",", DataModel.PreGoodsAIList.Select(x => x.Code)),
                qty = param.Weight,
                page = showKeyboard ? DataModel.CurrentPage_PreGoods_Keyboard : DataModel.CurrentPage_PreGoods,
                show_mode = showKeyboard ? "1" : "0"
            };
            var resPreItem = dataService.GetPresetList(queryPreItem);
            if (resPreItem.Code != CodeType.Success)
            {
                return;
            }
            // Price, amount and unit are copied from each response row whose code matches; if
            // several rows match, the last one wins. The amount is displayed only when it is
            // non-empty.
            foreach (var item in DataModel.PreGoodsAIList)
            {
                foreach (var pre in resPreItem.Data.List.Where(p => p.Code == item.Code))
                {
                    item.Sale_Price = pre.Sale_Price;
                    item.SaleAmount = pre.amount;
                    item.Unit = pre.Unit;
                    item.IsShowSaleAmount = !string.IsNullOrEmpty(item.SaleAmount);
                }
            }
        }
        /// <summary>
        /// 手动检测重量
        /// </summary>
        private void ManualDetectMethod()
        {
            // Detection runs on the thread pool so the UI thread is not held while the scale is
            // read.
            Task.Factory.StartNew(() =>
            {
                _weightHelper.ManualDetect();
            });
        }
        /// <summary>
        /// 购物车动画
        /// </summary>
        private void Animation()
        {
            Storyboard storyboard = new Storyboard();
            // Width and height shrink from the current size to 0 over 0.3 seconds.
            // FillBehavior.Stop returns the list box to its base size once the storyboard ends.
            DoubleAnimation shrinkAnimationWidth = new DoubleAnimation(CurrentView.goodsListbox.ActualWidth, 0, new Duration(TimeSpan.FromSeconds(0.3)), FillBehavior.Stop);
            DoubleAnimation shrinkAnimationHeight = new DoubleAnimation(CurrentView.goodsListbox.ActualHeight, 0, new Duration(TimeSpan.FromSeconds(0.3)), FillBehavior.Stop);
            Storyboard.SetTarget(shrinkAnimationWidth, CurrentView.goodsListbox);
            Storyboard.SetTargetProperty(shrinkAnimationWidth, new PropertyPath(FrameworkElement.WidthProperty));
            storyboard.Children.Add(shrinkAnimationWidth);

            Storyboard.SetTarget(shrinkAnimationHeight, CurrentView.goodsListbox);
            Storyboard.SetTargetProperty(shrinkAnimationHeight, new PropertyPath(FrameworkElement.HeightProperty));
            storyboard.Children.Add(shrinkAnimationHeight);

            // The cart is refreshed only after the shrink completes, so the new contents appear at
            // full size.
            storyboard.Completed += (o, e) =>
            {
                CurrentView.Dispatcher.Invoke(new Action(() =>
                {
                    RefreshCart();
                }));
            };
            storyboard.Begin();
        }
        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="obj"></param>
        private void CloseMethod(string obj)
        {
            // The "return" argument leaves return mode instead of closing the application.
            if (obj == "return")
            {
                ExitReturnMethod();
                return;
            }
            DataModel.IsShowSetting=false;
            DataModel.IsShowMoreOperate = false;
            // After the exit check passes, the video overlay shows the exit text for 200 ms; the
            // sleep blocks the calling thread for that time.
            if (ExitVerify(isExitModule: true, isExitApp: true, Lang.label_app_out))
            {
                videoSuperposerService.ClearTxt();
                videoSuperposerService.Show(Lang.label_exit_system);
                Thread.Sleep(200);
                videoSuperposerService.Leave();
                // When Branch_24hour is "1", confirming also runs a shift before stopping the
                // user. Otherwise the steps are the same.
                if (GlobalClass.Config.Branch_24hour == "1")
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={Lang.label_exit_app}&message={Lang.label_shift_and_exit}&text={Lang.bt_cancel}#{Lang.bt_ok}&logo=true"), (dr) =>
                    {
                        if (dr.Result == ButtonResult.Yes)
                        {
                            // Shutdown order is: close AI, shift, stop the user, close devices,
                            // end km_readcard, run the shutdown helper, then kill this process.
                            // The kill ends execution, so it must stay last.
                            _aiService.Close();
                            dataService.Shift();
                            dataService.UserStop();
                            containerExtension.Resolve<K.CashierModule.Helpers.DeviceHelper>().CloseDevice();
                            CommHelper.KillProcess("km_readcard");
                            ShutdownHelper.ShutdownMethod();
                            Process.GetCurrentProcess().Kill();
                        }
                    });
                }
                else
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={Lang.label_exit_app}&message={Lang.tip_exit_app_or_not}&text={Lang.bt_cancel}#{Lang.bt_ok}&logo=true"), (dr) =>
                    {
                        if (dr.Result == ButtonResult.Yes)
                        {
                            _aiService.Close();
                            dataService.UserStop();
                            containerExtension.Resolve<K.CashierModule.Helpers.DeviceHelper>().CloseDevice();
                            CommHelper.KillProcess("km_readcard");
                            ShutdownHelper.ShutdownMethod();
                            Process.GetCurrentProcess().Kill();
                        }

                    });

                }
            }
        }
        /// <summary>
        /// 退出退货模式
        /// </summary>
        private void ExitReturnMethod()
        {
            // In pre-pack mode, a non-empty sale list requires confirmation; leaving happens only
            // when the dialog result is ButtonResult.No. With no sale items it leaves at once.
            if (GlobalClass.IsPrePackType)
            {
                if (DataModel.SaleItemList != null && DataModel.SaleItemList.Count() > 0)
                {
                    var param = new ShowMessageParam(Lang.label_tips, Lang.label_exitrefundmode, Lang.bt_cancelexit, Lang.bt_okexit, QuickKey.NewF1(), QuickKey.NewF2(), false, false);
                    if (ShowMessage(param).Result == ButtonResult.No)
                    {
                        ExitPrePack();
                    }
                }
                else
                {
                    ExitPrePack();
                }
            }
            else
            {
                // Otherwise operate "200" is sent to the return endpoint, and the cart is
                // refreshed on success or the server message is shown.
                var request = new RefundModel();
                request.token = GlobalClass.User.Token;
                request.operate = "200";
                var result = dataService.ReturnItem(request);
                if (result.Code == CodeType.Success)
                {
                    RefreshCart();
                }
                else
                {
                    SetTopTips(IconTypes.warn, result?.Message);
                }
            }
        }
        /// <summary>
        /// 退出反包装模式
        /// </summary>
        private void ExitPrePack()
        {
            // Operate "200" ends price-tag mode. On success the cart, the quick keys and the VIP
            // fast-pay display are refreshed in that order.
            var request = new ChangePriceTagModel();
            request.token = GlobalClass.User.Token;
            request.operate = "200";
            var result = dataService.ChangePriceTag(request);
            if (result.Code == CodeType.Success)
            {
                RefreshCart();
                RefreshWorkQuickKey();
                ShowVipFastPay();
            }
            else
            {
                SetTopTips(IconTypes.warn, result?.Message);
            }
        }
    }
}
