/*
 * Drives a dialog that gets a card number by device read or typed input and returns it to the
 * opener. LoadData clears the text and sets which controls show. Read starts a device read whose
 * callback fills QueryTxt on the UI thread and closes with OK when no message came back. InputNo
 * closes with OK when text was typed, and Close calls BreakOperate and closes with Cancel. Both OK
 * paths go through Complete, which passes the number as the cardno parameter.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs.ChangeICCard;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.ViewModels;
using K.Service;
using System;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs.ChangeICCard
{
    /// <summary>
    /// 读卡查询：读卡器读卡或手输卡号，确定后把卡号返回给调用方
    /// </summary>
    public class ReadICardQueryViewModel : BaseViewModel, IDialogAware
    {
        private ICardDeviceService cardService;

        public event Action<IDialogResult> RequestClose;

        public string Title => Lang.label_change_card;

        /// <summary>
        /// 读卡方式："1" 打开即读卡
        /// </summary>
        public string ReadType { get; set; }

        public ChangeCardModel DataModel { get; set; }

        public DelegateCommand LoadCommand { get; set; }
        public DelegateCommand ReadCommand { get; set; }
        public DelegateCommand InputNoCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }

        public ReadICardQueryViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            cardService = containerExtension.Resolve<ICardDeviceService>();
            DataModel = new ChangeCardModel();
            LoadCommand = new DelegateCommand(LoadData);
            ReadCommand = new DelegateCommand(Read);
            InputNoCommand = new DelegateCommand(InputNo);
            CloseCommand = new DelegateCommand(Close);
        }

        public void LoadData()
        {
            DataModel.QueryTxt = "";
            DataModel.QueryTxtErr = "";
            DataModel.IsShowReadCard = GlobalClass.HasCard;
            // Copied from the base IsOpenVirtualKeyboard at load time.
            DataModel.IsShowKeyBoard = IsOpenVirtualKeyboard;
        }

        /// <summary>
        /// 读卡，读到卡号即返回
        /// </summary>
        public void Read()
        {
            try
            {
                cardService.Read((t) =>
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // With no result key, the dialog stays open and the fields are unchanged.
                        if (t == null || !t.ContainsKey("result"))
                        {
                            return;
                        }
                        DataModel.QueryTxt = t["result"];
                        DataModel.QueryTxtErr = t.ContainsKey("message") ? t["message"] : "";
                        // A non-empty message keeps the dialog open with the read number and the
                        // message shown; only a read with no message closes it.
                        if (string.IsNullOrEmpty(DataModel.QueryTxtErr))
                        {
                            Complete();
                        }
                    });
                });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 手输卡号确定
        /// </summary>
        public void InputNo()
        {
            // Only null or empty text is rejected; whitespace passes and is returned as typed.
            if (string.IsNullOrEmpty(DataModel.QueryTxt))
            {
                DataModel.QueryTxtErr = Lang.tip_enter_old_member_card;
                return;
            }
            Complete();
        }

        private void Complete()
        {
            // Example: a QueryTxt of "12345" gives DialogParameters built from "cardno=12345". If
            // nothing subscribes to RequestClose, the call does nothing, and unlike Close no
            // BreakOperate call is made here.
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters($"cardno={DataModel.QueryTxt}")));
        }

        public void Close()
        {
            cardService.BreakOperate();
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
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
            ReadType = parameters.GetValue<string>("readType");
        }
    }
}
