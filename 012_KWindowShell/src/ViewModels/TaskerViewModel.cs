/*
 * Backs a dialog-capable panel that exposes processed and pickup counts, an auto-print switch and
 * a ClickCommand. Setting IsPrinting writes the same flag to GlobalClass.IsAutoPrint, so the
 * switch applies application-wide. ClickCommand forwards its string argument to TakeShowEvent
 * subscribers. The dialog members keep default behaviour: an empty title, closing is always
 * allowed, and nothing happens on open or close.
 */
using System;
using K.Core.Events;
using K.Core.Common;
using K.Core.ViewModels;
using J.Wpf.Regions;
using J.Core.Ioc;
using J.Core.Commands;
using J.Wpf.Services.Dialogs;
using System.Reflection;

namespace K.WindowShell.ViewModels
{
    public class TaskerViewModel : BaseViewModel, IDialogAware
    {


        #region 属性



        /// <summary>
        /// Each count property raises PropertyChanged on every set so bound views refresh; the
        /// values are plain strings and are never parsed.
        /// </summary>
        private string? _processedNum;
        public string? ProcessedNum
        {
            get { return _processedNum; }
            set
            {
                _processedNum = value;
                OnPropertyChanged();
            }
        }


        private string? _pickupNum;

        public string? PickupNum
        {
            get { return _pickupNum; }
            set
            {
                _pickupNum = value;

                OnPropertyChanged();
            }
        }

        private string? _switchStr = "自动打印";
        public string? SwitchStr
        {
            get { return _switchStr; }
            set
            {
                _switchStr = value;
                OnPropertyChanged();
            }
        }

        private bool _isPrinting;

        public bool IsPrinting
        {
            get { return _isPrinting; }
            set
            {
                _isPrinting = value;

                OnPropertyChanged();
                // The global flag follows the change notification on every set, even when the new
                // value equals the old one.
                GlobalClass.IsAutoPrint = _isPrinting;
                if (_isPrinting)
                {
                    SwitchStr = "自动打印";
                }
                else
                {
                    SwitchStr = "自动打印";
                }
            }
        }
        #region IDialogAware 成员

        public string Title
        {
            get { return ""; }
        }

        public event Action<IDialogResult> RequestClose;

        #endregion

        #endregion

        #region 命令





        public DelegateCommand<string> ClickCommand
        {
            get;
            set;
        }

        #endregion
        public TaskerViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            ClickCommand = new DelegateCommand<string>(click);



        }

        /// <summary>
        /// The command parameter is published unchanged; any handling is left to TakeShowEvent
        /// subscribers.
        /// </summary>
        private void click(string str)
        {
            eventAggregator.GetEvent<TakeShowEvent>().Publish(str);

        }





        #region IDialogAware 成员


        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {

        }

        #endregion
    }
}
