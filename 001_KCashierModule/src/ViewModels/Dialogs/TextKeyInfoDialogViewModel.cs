/*
 * Edits an amount in a dialog. OnDialogOpened copies the title, text, balance, description, zero
 * flag and type into InputItemInfoDialogModel, and the type defaults to "amt". save rejects zero
 * unless zero is allowed, and for type "amt" it also rejects amounts above the balance. Each
 * rejection shows an InfoDialog tip and refocuses the input. An accepted amount closes the dialog
 * with Yes and an "amt" parameter.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.Core.Common;
using K.Core.ViewModels;
using K.Service;
using System;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class TextKeyInfoDialogViewModel : BaseViewModel, IDialogAware
    {
        private IDataService dataService;
        private IDialogService dialogService;
        public InputItemInfoDialogModel InputItemInfoDialogModel { get; set; }
        /// <summary>
        /// Set from outside and invoked after each rejection; save calls it without a null check,
        /// so it must be assigned before a save can fail.
        /// </summary>
        public Action txtFocusAction;
        public DelegateCommand SaveCommand { get; set; }
        public string Title => "";
        public event Action<IDialogResult> RequestClose;
        public TextKeyInfoDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            InputItemInfoDialogModel = new InputItemInfoDialogModel();
            SaveCommand = new DelegateCommand(save);
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
        }

        /// <summary>
        /// The tip opens non-modally, with its parameters written as one
        /// "icontype=...&amp;message=..." string.
        /// </summary>
        private void SetTopTips(IconTypes iconType, string msg)
        {
            dialogService.Show("InfoDialog", new DialogParameters($"icontype={iconType}&message={msg}"), null);
        }
        void save()
        {
            // Text that does not parse leaves amt at 0, so "abc" is treated like "0" and rejected
            // unless IsZero is set.
            decimal amt = 0;
            decimal.TryParse(InputItemInfoDialogModel.Txt, out amt);
            if (amt == 0 && !InputItemInfoDialogModel.IsZero)
            {
                SetTopTips(IconTypes.fail, "金额不能修改为0");
                txtFocusAction.Invoke();
                return;
            }
            // Only type "amt" closes the dialog; for any other type a valid amount does nothing.
            if (InputItemInfoDialogModel.Type == "amt")
            {
                // Amt holds the "balance" parameter: with a balance of 50, entering 60 is rejected
                // while 50 is accepted.
                if (amt > InputItemInfoDialogModel.Amt)
                {
                    SetTopTips(IconTypes.fail, "修改金额不能大于可用金额");
                    txtFocusAction.Invoke();
                    return;
                }
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"amt={amt}")));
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

            InputItemInfoDialogModel.Title = parameters.GetValue<string>("title");
            InputItemInfoDialogModel.Txt = parameters.GetValue<string>("txt");
            InputItemInfoDialogModel.Amt = parameters.GetValue<decimal>("balance");
            InputItemInfoDialogModel.Conent = parameters.GetValue<string>("desc");
            InputItemInfoDialogModel.IsZero = parameters.GetValue<bool>("zero");
            InputItemInfoDialogModel.Type = parameters.GetValue<string>("type");
            // Both a missing and an empty type become "amt", so save's amount path is the default.
            if (string.IsNullOrEmpty(InputItemInfoDialogModel.Type))
            {
                InputItemInfoDialogModel.Type = "amt";
            }
        }
    }
}
