/*
 * Shows a paged list of messages fetched from the data service, loading page 1 as soon as the view
 * model is constructed rather than when the dialog opens. Each page change runs a new service
 * query for that page and replaces the contents of MessageModel.Messages in place. TotalPage
 * follows the page count the service reports. IsShowMsg marks the empty state and is decided from
 * the first page only.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.Controls.Tools;
using K.Core.ViewModels;
using K.Service;
using System;
using K.Controls.Properties;

namespace K.CashierModule.ViewModels.Dialogs
{
    /// <summary>
    /// 消息界面ViewModel
    /// </summary>
    public class MessageViewModel : BaseViewModel, IDialogAware
    {
        #region 字段
        private readonly IDataService _dataService;
        private readonly IDialogService _dialogService;
        private MessageModel messageModel;
        private bool isShowMsg;

        #endregion

        #region 属性

        public MessageModel MessageModel
        {
            get { return messageModel; }
            set
            {
                messageModel = value;
                base.OnPropertyChanged(nameof(MessageModel));
            }
        }

        public bool IsShowMsg
        {
            get { return isShowMsg; }
            set
            {
                isShowMsg = value;
                base.OnPropertyChanged(nameof(IsShowMsg));
            }
        }

        public DelegateCommand CloseCmd
        {
            get
            {
                // A new command is built on each read, since the Lazy lives inside the getter.
                return new Lazy<DelegateCommand>(() => { return new DelegateCommand(Close); }).Value;
            }
        }


        public DelegateCommand<FunctionEventArgs<int>> PageUpdatedCmd
        {
            get
            {
                return new Lazy<DelegateCommand<FunctionEventArgs<int>>>(() => { return new DelegateCommand<FunctionEventArgs<int>>(PageUpdatedMethod); }).Value;
            }
        }


        #endregion

        #region 构造
        public MessageViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            _dataService = containerExtension.Resolve<IDataService>();
            _dialogService = containerExtension.Resolve<IDialogService>();
            // Runs in the constructor, so the first query happens before OnDialogOpened and needs
            // no dialog parameters.
            LoadData();
        }
        #endregion

        #region  页面指令和方法
        /// <summary>
        /// 加载方法
        /// </summary>
        private void LoadData()
        {
            MessageModel = new MessageModel();
            MessageModel.CurrentPage = 1;
            MessageModel.TotalPage = 1;
            //初始化消息查询
            Querry(1);

            // True only when page 1 came back empty or the query failed; later page changes leave
            // it as it is.
            IsShowMsg = MessageModel.Messages.Count > 0 ? false : true;
        }
        /// <summary>
        /// 消息分页
        /// </summary>
        /// <param name="obj"></param>
        private void PageUpdatedMethod(FunctionEventArgs<int> obj)
        {
            //查询对应页消息
            Querry(obj.Info);
        }

        /// <summary>
        /// 查询消息
        /// </summary>
        /// <param name="pageIndex"></param>
        private void Querry(int pageIndex)
        {
            // Cleared before the call, so a failed query leaves an empty page while TotalPage
            // keeps its previous value.
            MessageModel.Messages.Clear();
            var msg = _dataService.MessageQuerry(MessageModel.PageSize, pageIndex);
            if (msg.Code == Model.Responses.CodeType.Success)
            {
                // total_page arrives as text and is parsed with int.Parse, which throws for text
                // that is not a whole number.
                MessageModel.TotalPage = int.Parse(msg.Data.total_page);
                // A success with no list leaves the page empty but still updates TotalPage.
                if (msg.Data.list !=null)
                {
                    foreach (var item in msg.Data.list)
                    {
                        // Copies each service item field by field into a MessageInfo, with the
                        // server id becoming Index.
                        MessageModel.Messages.Add(new MessageInfo() { Index = item.id, MsgType = item.msg_type, MsgSubType = item.msg_sub_type, Content = item.content, Time = item.time, Status = item.status });
                    }
                }               
            }
        }

        
        /// <summary>
        /// 关闭
        /// </summary>
        private void Close()
        {
            // Closes without a result, so the caller gets no parameters back.
            this.RequestClose?.Invoke(null);
        }

        #endregion
        #region 弹窗

        public string Title => string.Empty;

        public event Action<IDialogResult> RequestClose;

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
