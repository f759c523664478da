/*
 * Backs a dialog that lists items passed in as a JSON "data" parameter and lets the cashier delete
 * them one at a time. OnDialogOpened builds PreItemEditModel from that JSON. DeleteItem asks
 * IAiService to delete an item's data; on success it removes the item, sends the remaining codes
 * to other views through AiResultEvent and shows a tip. The dialog closes itself once the list is
 * empty.
 */
using Newtonsoft.Json;
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs;
using K.Core.Common;
using K.Core.Events;
using K.Core.Models;
using K.Core.ViewModels;
using K.Service;
using K.Service.Dtos.Ai;
using System;
using System.Collections.Generic;
using System.Linq;
using J.Wpf.Services.Dialogs;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class PreItemEditViewModel : BaseViewModel, IDialogAware
    {
        private readonly IAiService _aiService;
        private PreItemEditModel preItemEditModel;
        public PreItemEditModel PreItemEditModel
        {
            get
            {
                return preItemEditModel;
            }
            set
            {
                preItemEditModel = value;
                OnPropertyChanged(nameof(PreItemEditModel));
            }
        }

        public DelegateCommand<object> DeleteItemCommand { get; set; }
        public string Title => "";

        public event Action<IDialogResult> RequestClose;

        public PreItemEditViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            _aiService = containerExtension.Resolve<IAiService>();
            DeleteItemCommand = new DelegateCommand<object>(DeleteItem);
        }

        /// <summary>
        /// With GlobalClass.HasPreItem set, Width is label_column times label_width; for example
        /// "4" and "120" give 480. A value that does not parse counts as 0, so Width becomes 0.
        /// MarWidth receives the border width, which is 1 with pre items and 0 without.
        /// </summary>
        public void LoadData()
        {
            int marWidth = 0, boderWidth = 1;
            if (GlobalClass.HasPreItem)
            {
                int labelColumn;
                int.TryParse(GlobalClass.Config.label_column, out labelColumn);
                int labelWidth;
                int.TryParse(GlobalClass.Config.label_width, out labelWidth);
                marWidth = labelColumn * labelWidth;
            }
            else
            {
                boderWidth = 0;
            }
            PreItemEditModel.Width = marWidth;
            PreItemEditModel.MarWidth = boderWidth;
        }

        private void DeleteItem(object obj)
        {
            // Anything that is not an Item, including null, is ignored.
            var item = obj as Item;
            if (item == null)
            {
                return;
            }
            try
            {
                logger.Info($"AICodeNew:{item.Result_AiNoNew}");
                DeleteDto delete = new DeleteDto();
                delete.AICode = item.Code;
                delete.AICodeNew = item.Result_AiNoNew;
                delete.Name = item.Name;
                DeleteDto dtoDelete = delete;
                // The list changes only after the service reports success. On failure the item
                // stays and no event or tip is sent.
                if (_aiService.DeleteOrClearData(dtoDelete).Status)//删除数据
                {
                    PreItemEditModel.ListItem.Remove(item);
                    // Once the last item is gone, other views receive null rather than an empty
                    // list, with Code "0" in both cases.
                    List<string> codelist = PreItemEditModel.ListItem.Count > 0 ? PreItemEditModel.ListItem.Select(x => x.Code).ToList() : null;
                    AiResultData resultData = new AiResultData { Code = "0", Items = codelist };
                    eventAggregator.GetEvent<AiResultEvent>().Publish(resultData);//更新ai识别界面
                    eventAggregator.GetEvent<TipsEvent>().Publish(new TipData { IconType = "1", Message = "删除学习结果成功！" }); //删除成功提示语
                }
                // Checked after every attempt, including a failed delete. It closes with a null
                // result when no items remain.
                if (PreItemEditModel.ListItem.Count <= 0)
                {
                    RequestClose?.Invoke(null);
                }
            }
            catch (Exception)
            {
                // Any exception from the service or from publishing becomes an error tip. If it
                // came before the removal, the list is unchanged.
                eventAggregator.GetEvent<TipsEvent>().Publish(new TipData { IconType = "3", Message = "删除学习异常！" });  //删除异常提示语
            }
        }


        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // The "data" parameter must hold ItemClsAndItemModel JSON. Only the list and size
            // settings are copied, and the model is replaced as a whole so the setter raises the
            // property change.
            var itemClsAndItemModel = JsonConvert.DeserializeObject<ItemClsAndItemModel>(parameters.GetValue<string>("data"));
            PreItemEditModel = new PreItemEditModel()
            {
                ListItem = itemClsAndItemModel.ListItem,
                SingleWidth = itemClsAndItemModel.SingleWidth,
                SingleHeight = itemClsAndItemModel.SingleHeight,
                NameFontSize = itemClsAndItemModel.NameFontSize,
                CodeFontSize = itemClsAndItemModel.CodeFontSize,
                PriceFontSize = itemClsAndItemModel.PriceFontSize,
                PriceDecFontSize = itemClsAndItemModel.PriceDecFontSize
            };
        }
    }
}
