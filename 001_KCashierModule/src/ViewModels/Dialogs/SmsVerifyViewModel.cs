/*
 * Drives an SMS code check with a ten-minute countdown. OnDialogOpened reads the prompt, the phone
 * and a JSON pay setting. LoadCmd keeps the view and starts a one-second DispatcherTimer that
 * counts WaitTime down, and when it reaches zero the retry button is enabled. VerifyCmd writes the
 * typed code into the pay setting and sends it through dataService.SetPos with operate "400".
 * Success closes the dialog with OK; failure marks the text box as an error. RetryCmd resends the
 * original JSON with operate "300", and a NeedSmsVerify answer restarts the countdown.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views.Dialogs;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Threading;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class SmsVerifyViewModel : BaseViewModel, IDialogAware
    {
        private IDataService dataService;
        private IDialogService dialogService;
       

        public string Title => "短信校验";
        public event Action<IDialogResult> RequestClose;

        private ManagerGiftStepStatus CurrentStepStatus;
        /// <summary>
        /// Created in the constructor and ticking on the UI thread once a second; it is the only
        /// thing that decrements WaitTime.
        /// </summary>
        private DispatcherTimer VerifyTimer;
        private string _currentPhone;
        /// <summary>
        /// The "jsonstr" parameter after marker replacement; RetryMethod resends it unchanged as
        /// req_data.
        /// </summary>
        private string _currentJson;
        /// <summary>
        /// Deserialized from _currentJson with phone overwritten by the "phone" parameter;
        /// VerifyMethod adds sms_code before each submit. It stays null when jsonstr is blank.
        /// </summary>
        private XddPaySetting _currentPaySetting;
        /// <summary>
        /// Set by LoadMethod; VerifyMethod's failure path and TextChangeMethod reach textCode
        /// through it, so the view must have loaded first.
        /// </summary>
        private SmsVerifyView _currentView;


        private string _tipMsg;
        public string TipMsg
        {
            get { return _tipMsg; }
            set
            {
                _tipMsg = value;
                OnPropertyChanged("TipMsg");
            }
        }


        private string _code;
        public string Code
        {
            get { return _code; }
            set
            {
                _code = value;
                OnPropertyChanged("Code");
            }
        }

        /// <summary>
        /// Seconds left before the code expires: 600 ticks of one second is ten minutes.
        /// RetryMethod resets it to 600.
        /// </summary>
        private int _waitTime = 600;

        public int WaitTime
        {
            get { return _waitTime; }
            set
            {
                _waitTime = value;
                OnPropertyChanged("WaitTime");

            }
        }


        string _errorMsg;
        public string ErrorMsg
        {
            get { return _errorMsg; }
            set
            {
                _errorMsg = value;
                OnPropertyChanged("ErrorMsg");
            }
        }

        bool _showState = true;
        public bool ShowState
        {
            get { return _showState; }
            set
            {
                _showState = value;
                OnPropertyChanged("ShowState");
            }
        }

        bool _showExpired = false;
        public bool ShowExpired
        {
            get { return _showExpired; }
            set
            {
                _showExpired = value;
                OnPropertyChanged("ShowExpired");
            }
        }

        bool _isTimer = false;

        /// <summary>
        /// Only a true value acts on VerifyTimer, by starting it; a false value just notifies the
        /// view.
        /// </summary>
        public bool IsTimer
        {
            get { return _isTimer; }
            set
            {
                _isTimer = value;
                if (_isTimer)
                    VerifyTimer?.Start();
                OnPropertyChanged("IsTimer");
            }
        }


        bool _isLoading = false;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }


        bool _isSuccess = false;
        public bool IsSuccess
        {
            get { return _isSuccess; }
            set
            {
                _isSuccess = value;
                OnPropertyChanged("IsSuccess");
            }
        }


        /// <summary>
        /// Gates VerifyMethod. TextChangeMethod sets it from whether Code is non-blank, and
        /// VerifyMethod clears it while a request is in flight so a second click returns early.
        /// </summary>
        bool _isBtnEnabled = false;
        public bool IsBtnEnabled
        {
            get { return _isBtnEnabled; }
            set
            {
                _isBtnEnabled = value;
                OnPropertyChanged("IsBtnEnabled");
            }
        }

        /// <summary>
        /// Becomes true only when the countdown expires or a retry does not get NeedSmsVerify back;
        /// RetryMethod clears it before sending.
        /// </summary>
        bool _isBtnEnabled_Retry = false;
        public bool IsBtnEnabled_Retry
        {
            get { return _isBtnEnabled_Retry; }
            set
            {
                _isBtnEnabled_Retry = value;
                OnPropertyChanged("IsBtnEnabled_Retry");

            }
        }


        #region 按钮对应命令

        public DelegateCommand<SmsVerifyView> LoadCmd { get; set; }

        public DelegateCommand VerifyCmd { get; set; }

        public DelegateCommand RetryCmd { get; set; }


        public DelegateCommand TextChangeCmd { get; set; }


        public DelegateCommand ReturnCmd { get; set; }


        #endregion


        #region 构造方法
        /// <summary>
        /// The timer is built here but not started; LoadMethod starts it once the view calls
        /// LoadCmd.
        /// </summary>
        public SmsVerifyViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();

            LoadCmd = new DelegateCommand<SmsVerifyView>(LoadMethod);
            VerifyCmd = new DelegateCommand(VerifyMethod);
            RetryCmd = new DelegateCommand(RetryMethod);
            TextChangeCmd = new DelegateCommand(TextChangeMethod);
            ReturnCmd = new DelegateCommand(CloseMethod);


            VerifyTimer = new DispatcherTimer();
            VerifyTimer.Interval = TimeSpan.FromSeconds(1);
            VerifyTimer.Tick += VerifyTimer_Tick;

        }


        #endregion


        /// <summary>
        /// Runs on the UI thread. Starting from 600, the 600th tick brings WaitTime to 0, which
        /// shows the expired state, enables retry, updates the tip and stops the timer.
        /// </summary>
        private void VerifyTimer_Tick(object sender, EventArgs e)
        {

            WaitTime--;

            if (WaitTime <= 0)
            {
                ShowExpired = true;
                IsBtnEnabled_Retry = true;
                TipMsg = "验证码已过期，请点击【重试】按钮，重新发送短信校验码！";
                VerifyTimer?.Stop();
            }

        }

        #region 按键处理逻辑
        /// <summary>
        /// The view passes itself in, and setting IsTimer starts the countdown.
        /// </summary>
        private void LoadMethod(SmsVerifyView view)
        {

            _currentView = view;
            IsTimer = true;
        }


        /// <summary>
        /// 校验方法
        /// </summary>
        private void VerifyMethod()
        {
            // Requires both a non-blank code and an enabled button, so a click during a pending
            // request does nothing.
            if (string.IsNullOrWhiteSpace(Code) || !IsBtnEnabled)
            {
                return;
            }

            IsLoading = true;
            IsTimer = false;
            IsBtnEnabled = false;

            // Storing the code on the pay setting makes it part of the serialized req_data below.
            _currentPaySetting.sms_code = Code;

            // Access to the view and RequestClose is routed through
            // Application.Current.Dispatcher, because this lambda is not assumed to run on the UI
            // thread.
            TaskExHelper.Run(() =>
            {
                SetPosModel setmodel = new SetPosModel();
                setmodel.token = K.Core.Common.GlobalClass.User.Token;
                // Submits the whole pay setting, including phone and sms_code, as JSON.
                setmodel.operate = "400";
                setmodel.req_data = JsonConvert.SerializeObject(_currentPaySetting);

                Response<SetPosDataModel> response = dataService.SetPos(setmodel);
                if (response != null && response.Code == CodeType.Success)
                {
                    IsSuccess = true;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
                    });

                }
                else
                {
                    // On failure, the error style, focus and full selection let the user retype at
                    // once. ErrorMsg gets the server message, or null when there was no response.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        _currentView.textCode.Style = Application.Current.Resources["TextBoxBaseStyle_Error"] as Style;
                        _currentView.textCode.Focus();
                        _currentView.textCode.SelectAll();
                    });
                    ErrorMsg = response?.Message;
                }

                // These resets run on both paths, including after the success close has been
                // requested.
                IsLoading = false;
                IsTimer = true;
                IsBtnEnabled = true;
            }, null);


        }

        /// <summary>
        /// Runs the request synchronously. A NeedSmsVerify code means a new SMS was issued, so the
        /// countdown restarts from 600 and the expired state is hidden.
        /// </summary>
        private void RetryMethod()
        {

            if (!IsBtnEnabled_Retry)
            {
                return;
            }
            ErrorMsg = null;
            IsBtnEnabled_Retry = false;

            SetPosModel setmodel = new SetPosModel();
            setmodel.token = K.Core.Common.GlobalClass.User.Token;
            setmodel.operate = "300";
            setmodel.req_data = _currentJson;

            Response<SetPosDataModel> response = dataService.SetPos(setmodel);

            // The tip is replaced by the server message, which is null when there is no response.
            TipMsg = response?.Message;
            if (response != null && response.Code == CodeType.NeedSmsVerify)
            {
                WaitTime = 600;
                IsTimer = true;


                if (VerifyTimer?.IsEnabled == false)
                    VerifyTimer?.Start();

                ShowExpired = false;
                return;
            }
            // Any other outcome leaves the user able to retry again.
            IsBtnEnabled_Retry = true;


        }


        /// <summary>
        /// The first edit after a failed check clears the error and restores the normal text box
        /// style; the verify button follows whether Code is blank.
        /// </summary>
        private void TextChangeMethod()
        {
            if (!string.IsNullOrWhiteSpace(ErrorMsg))
            {

                ErrorMsg = null;
                _currentView.textCode.Style = Application.Current.Resources["TextBoxBaseStyle"] as Style;
            }

            IsBtnEnabled = !string.IsNullOrWhiteSpace(Code);
        }

        private void CloseMethod()
        {
            // A null result tells the caller that nothing was verified.
            RequestClose?.Invoke(null);
        }
        #endregion

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            TipMsg = parameters.GetValue<string>("msg");
            _currentPhone = parameters.GetValue<string>("phone");
            // The string stores "&" as "~#" and "%" as "`#". Since dialog parameters elsewhere are
            // built from "key=value&key=value" text, the markers are turned back into the real
            // characters before parsing.
            _currentJson = parameters.GetValue<string>("jsonstr")?.Replace("~#", "&").Replace("`#", "%");
            if (!string.IsNullOrWhiteSpace(_currentJson))
            {
                _currentPaySetting = JsonConvert.DeserializeObject<XddPaySetting>(_currentJson);
                _currentPaySetting.phone = _currentPhone;
            }


        }
    }
}
