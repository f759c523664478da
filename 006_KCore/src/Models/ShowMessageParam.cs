using K.Core.Definition;
using System;

namespace K.Core.Models
{
    /// <summary>
    /// 弹出框数据类
    /// </summary>
    public class ShowMessageParam
    {
        /// <summary>
        /// 提示框标题
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 提示框消息内容
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 确认按钮的内容
        /// </summary>
        public string OkText { get; set; }

        /// <summary>
        /// 中断按钮文本
        /// </summary>
        public string CancelText { get; set; }
        /// <summary>
        /// 保存按钮文字
        /// </summary>
        public string SaveText { get; set; }

        /// <summary>
        /// 确认按钮快捷键
        /// </summary>
        public QuickKey OkKey { get; set; }
        /// <summary>
        /// 中断按钮快捷键
        /// </summary>
        public QuickKey CancelKey { get; set; }
        /// <summary>
        /// 保存按钮快捷键
        /// </summary>
        public QuickKey SaveKey { get; set; }

        /// <summary>
        /// 确认按钮执行函数
        /// </summary>
        public Func<bool> OkFunc { get; set; }

        /// <summary>
        /// 中断按钮执行函数
        /// </summary>
        public Func<bool> CancelFunc { get; set; }
        /// <summary>
        /// 保存按钮执行函数
        /// </summary>
        public Func<bool> SaveFunc { get; set; }

        /// <summary>
        /// 是否是保存类型
        /// </summary>
        public bool IsSaveType { get; set; }
        /// <summary>
        /// 是否成功反转对话框
        /// </summary>
        public bool IsReversal { get; set; }

        /// <summary>
        /// 是否显示关闭按钮
        /// </summary>
        public bool IsShowClose { get; set; }

        /// <summary>
        /// 弹出框构造函数
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="message">内容</param>
        /// <param name="okText">确认按钮文本</param>
        /// <param name="cancelText">中断按钮文本</param>
        /// <param name="okKey">确认按钮快捷键</param>
        /// <param name="cancelKey">中断按钮快捷键</param>
        /// <param name="isShowClose">是否显示关闭按钮</param>
        /// <param name="isReversal">是否反转弹框</param>
        public ShowMessageParam(string title, string message, string okText, string cancelText, QuickKey okKey = null, QuickKey cancelKey = null, bool isShowClose = false, bool isReversal = false)
        {
            Title = title;
            Message = message;
            OkText = okText;
            CancelText = cancelText;
            OkKey = okKey;
            CancelKey = cancelKey;
            IsSaveType = false;
            IsShowClose = isShowClose;
            IsReversal = isReversal;
            // Default keys: Enter confirms, Esc cancels.
            if (OkKey == null)
            {
                OkKey = QuickKey.NewEnter();
            }
            if (CancelKey == null)
            {
                CancelKey = QuickKey.NewEsc();
            }
        }
        /// <summary>
        /// 弹出框构造函数
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="message">内容</param>
        /// <param name="saveText">保存按钮文本</param>
        /// <param name="saveKey">保存按钮的快捷键</param>
        /// <param name="isShowClose">是否显示关闭</param>
        /// <param name="isReversal">是否反转弹框</param>
        public ShowMessageParam(string title, string message, string saveText, QuickKey saveKey = null, bool isShowClose = false, bool isReversal = true)
        {
            Title = title;
            Message = message;
            SaveText = saveText;
            SaveKey = saveKey;
            IsSaveType = true;
            IsShowClose = isShowClose;
            IsReversal = isReversal;
            if (SaveKey == null)
            {
                // The save button defaults to Esc, not Enter.
                SaveKey = QuickKey.NewEsc();
            }
        }


        /// <summary>
        /// 增加功能函数
        /// </summary>
        /// <param name="funcEnum">0.确定 1.中断 2.保存</param>
        /// <param name="func">返回值bool</param>
        public void AddFunc(ShowMessageFuncEnum funcEnum, Func<bool> func)
        {
            switch (funcEnum)
            {
                case ShowMessageFuncEnum.Ok://0
                    OkFunc = func;
                    break;
                case ShowMessageFuncEnum.Cancel://1
                    CancelFunc = func;
                    break;
                case ShowMessageFuncEnum.Save://2
                    SaveFunc = func;
                    break;
                // Unknown enum values fall back to the save callback.
                default:
                    SaveFunc = func;
                    break;
            }
        }
    }
}
