/*
 * Backs a payment-failure dialog that shows a message passed by the opener, can play a spoken
 * failure prompt through IVoiceService, and closes with ButtonResult.No when the user confirms.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.Core.ViewModels;
using K.Service;
using System;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class PayFailDialogViewModel : BaseViewModel, IDialogAware
    {
        public PayFailDialogModel PayFailModel { get; set; }
        /// <summary>
        /// commond
        /// </summary>
        public DelegateCommand OkCommand { get; set; }
        public DelegateCommand VoiceCommand { get; set; }
        /// <summary>
        /// Resolved in the constructor; Voice calls it with ?., so a null service just skips the
        /// prompt.
        /// </summary>
        private IVoiceService voiceService;

        public string Title => "11";
        public event Action<IDialogResult> RequestClose;

        public PayFailDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            PayFailModel = new PayFailDialogModel();
            OkCommand = new DelegateCommand(Ok);
            VoiceCommand = new DelegateCommand(Voice);
            voiceService = containerExtension.Resolve<IVoiceService>();
        }

        private void Voice()
        {
            voiceService?.Speaking(VoiceEnum.FourFailMessage);
        }

        private void Ok()
        {
            // Closes with ButtonResult.No and no parameters; this is the only close request this
            // view model raises.
            RequestClose?.Invoke(new DialogResult(ButtonResult.No));
        }

        public bool CanCloseDialog() => true;
        public void OnDialogClosed() { }
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // The message is the only value taken from the opener; any other parameters are
            // ignored.
            PayFailModel.Message = parameters.GetValue<string>("message");
        }
    }
}
