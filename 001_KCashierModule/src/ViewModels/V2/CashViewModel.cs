/*
 * Holds the cashier screen view model's working state and exposes the screen's actions as bindable
 * commands. The fields keep the timers, services, helpers and flags shared by the checkout flow,
 * and each command property wires one view action to a handler method by name. Every command
 * getter builds a new Lazy around a new DelegateCommand and reads its Value at once, so each read
 * returns a separate command instance bound to the same handler. Parameter types follow the source
 * of the action: strings from buttons, FunctionEventArgs from paging and toggle events, Item and
 * TabDataModel from list selections, and object for the AI panel actions.
 */
using J.Core.Commands;
using J.Core.Modularity;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Views;
using K.CashierModule.Views.V2;
using K.Controls.Controls;
using K.Controls.Tools;
using K.Core.Definition;
using K.Core.Extensions;
using K.Core.Models;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Data;
using K.Service;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Security.Policy;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Resources;
using System.Windows.Threading;
using Timer = System.Timers.Timer;
using K.Controls.Controls.Helper;

namespace K.CashierModule.ViewModels.V2
{
    /// <summary>
    /// 收银员界面
    /// </summary>
    public partial class CashViewModel : BaseViewModel, INavigationAware
    {
        #region 字段

        /// <summary>
        /// Typed as the concrete CashView, the same type that LoadCmd passes to its handler as the
        /// command parameter.
        /// </summary>
        private CashView CurrentView;

        /// <summary>
        /// 轮询服务定时器
        /// </summary>
        private Timer _timer;

        /// <summary>
        /// 称重定时器
        /// </summary>
        private Timer _weightTimer;

        /// <summary>
        /// 加载动画定时器
        /// </summary>
        private DispatcherTimer _loadingTimer;

        /// <summary>
        /// 加载商品详情定时器
        /// </summary>
        private DispatcherTimer _goodsInfoTimer;

        /// <summary>
        /// WebSocket辅助工具类
        /// </summary>
        private WebSocketHelper _webSocketHelper;

        //数据服务
        private IDialogService dialogService; //对话框

        /// <summary>
        /// Like most of the services below, this is held as an interface. The code here does not
        /// assign it, so it stays null until it is set.
        /// </summary>
        private IWeighService weighService; //称重相关

        /// <summary>
        /// AI service interface. The AI panel commands near the end of the class (ExistAIEditCmd
        /// through DeleteAIItemCmd and ManualDetectCmd) are the view actions that belong to this
        /// area.
        /// </summary>
        private IAiService _aiService;

        private IDataService dataService; //数据

        private ICardDeviceService cardService; //银行服务

        private IVideoSuperposerService videoSuperposerService; //叠加视频

        private IModuleManager moduleManager; //模块加载管理

        private IVoiceService voiceService; //语音包管理

        /// <summary>
        /// Declared readonly, so it can be assigned only in its declaration or a constructor and
        /// cannot be replaced while the view model lives.
        /// </summary>
        private readonly INfcService _nfcService; //获取是否插入 NFC

        //操作类
        private Print print;

        /// <summary>
        /// Speech object kept next to print as one of the class's helper objects, rather than with
        /// the injected services above it.
        /// </summary>
        private Speech speech; //语音对象

        /// <summary>
        /// This is a string rather than an enum, so any comparison against it depends on the exact
        /// text stored.
        /// </summary>
        private string _sacletype; //称重类型
        /// <summary>
        /// An int that starts at 0. Nothing here bounds it, so any code that increments it must
        /// watch for overflow if it runs indefinitely.
        /// </summary>
        private int count; //计数器
        private bool IsClickPreItem; //是否点击预加载商品项
        /// <summary>
        /// Starts at 0 and is counted separately from count, so resetting one does not affect the
        /// other.
        /// </summary>
        private int reconnections; //重连次数
        private bool isResetApp; //重置操作
        private bool IsAfterLoginValid; //是否登入成功进行相应处理
        /// <summary>
        /// Readonly like _nfcService, so the same weighing helper instance is used for the whole
        /// life of the view model.
        /// </summary>
        private readonly WeightHelper _weightHelper; //称重辅助类
        /// <summary>
        /// Flag that carries the result of an earlier weighing into the next decision. It starts
        /// false, so the first weighing is treated as having no lighter reading before it.
        /// </summary>
        private bool hasLessThanLowerRecognitionWeight; //是否之前称重的重量小于识别重量

        /// <summary>
        /// Together with hasLessThanLowerRecognitionWeight, this decides whether recognition runs.
        /// Per the note, when this flag is set, recognition runs even below the lower weight limit.
        /// </summary>
        private bool
            IsContinueWeight; //是否密集称重 (如果当前称重的称重结果与前一次相比重量变化不大或没有预加载商品，无论当前重量是否小于下限重量都需要AI识别,用于解决餐吧的密集称重问题)

        /// <summary>
        /// Starts false. It distinguishes barcode scanner input from other input, for example text
        /// typed through InputCmd.
        /// </summary>
        private bool IsScanInput; //是否条码枪输入

        private string shareSettingMsg; //客屏展示信息

        private bool IsClickUpdateBtn; //是否点击更新按钮

        /// <summary>
        /// Both widths start at 0.0 until assigned, so any layout math that reads them before
        /// assignment works with zero.
        /// </summary>
        private double BtnVipWidth;
        private double BtnHoldWidth;
        /// <summary>
        /// Initialised at declaration, so it is never null even before loading. Keys are strings,
        /// which allows lookup by a button's string parameter, such as the one FunClickCommand
        /// delivers.
        /// </summary>
        private Dictionary<string, WorkBenchEnum> funProDic = new Dictionary<string, WorkBenchEnum>();

        /// <summary>
        /// Also created at declaration. Like funProDic, duplicate string keys cannot coexist, so
        /// adding an existing key with Add would throw.
        /// </summary>
        private Dictionary<string, GoodsEditEnum> _goodsDic =
            new Dictionary<string, GoodsEditEnum>();

        //无价格参数初始化缓存
        private NoPriceParamsModel _noPriceParamsModel;

        /// <summary>
        /// Kept apart from isDelete, so the take-picture and delete AI states can be tracked
        /// independently.
        /// </summary>
        private bool isTackPic; //是否拍照 AI

        private bool isDelete; //是否删除 AI

        private bool isUpgradeComlete; //是否于升级完成

        #endregion 字段

        /// <summary>
        /// A plain auto-property with a public setter: reassigning it raises no change notification
        /// by itself, and the whole model can be swapped from outside.
        /// </summary>
        public CashierModel DataModel { get; set; }

        #region 命令 - 基本启动流程命令

        /// <summary>
        /// 收银员界面载入命令([LoadCmd])
        /// 备注：主程序启动-->收银员界面载入-->判断和服务器连接是否中断-->真实启动服务
        /// </summary>
        public DelegateCommand<CashView> LoadCmd
        {
            // The getter creates a new Lazy and reads Value immediately, so nothing is deferred or
            // cached. Each access yields a fresh DelegateCommand around LoadMethod, and that
            // method receives the bound CashView.
            get
            {
                return new Lazy<DelegateCommand<CashView>>(() =>
                    new DelegateCommand<CashView>(LoadMethod)).Value;
            }
        }

        /// <summary>
        /// 关闭应用程序命令([CloseCmd])
        /// </summary>
        public DelegateCommand<string> CloseCmd
        {
            get
            {
                // Passes the command's string parameter straight to CloseMethod, so the view
                // decides which value reaches the close handler.
                return new Lazy<DelegateCommand<string>>(() =>
                    new DelegateCommand<string>(CloseMethod)).Value;
            }
        }

        #endregion 命令 - 基本启动流程命令

        #region 命令 - 对搜索商品名称框响应

        /// <summary>
        /// 输入商品名称进行搜索命令([InputCmd])
        /// </summary>
        public DelegateCommand<string> InputCmd
        {
            get
            {
                // Typed as string, so InputMethod receives the search text as the parameter the
                // view binds.
                return new Lazy<DelegateCommand<string>>(() =>
                    new DelegateCommand<string>(InputMethod)).Value;
            }
        }

        #endregion 命令 - 对搜索商品名称框响应

        #region 命令 - 点击菜单跳转按钮

        /// <summary>
        /// 点击菜单跳转按钮命令['SelectMenuCmd']
        /// 备注：点击左侧菜单各个页面的跳转按钮
        /// </summary>
        public DelegateCommand<string> SelectMenuCmd
        {
            // The string parameter identifies the menu target, and the same handler
            // SelectMenuMethod serves every menu button.
            get
            {
                return new Lazy<DelegateCommand<string>>(() =>
                    new DelegateCommand<string>(SelectMenuMethod)).Value;
            }
        }

        #endregion 命令 - 点击菜单跳转按钮

        #region 命令 - 单指针商品列表页面相关点击响应

        /// <summary>
        /// 编辑商品命令(['EditGoodsCmd'])
        /// 备注：点击单指针列表商品后选择[编辑]对商品进行编辑
        /// </summary>
        public DelegateCommand<string> EditGoodsCmd
        {
            get
            {
                // Gives EditGoodsMethod the string parameter supplied with the edit action.
                return new Lazy<DelegateCommand<string>>(() =>
                    new DelegateCommand<string>(EditGoodsMethod)).Value;
            }
        }

        /// <summary>
        /// 点击[标品]跳转到第一映入商品界面命令(['CashGoodsPageUpdatedCmd'])
        /// </summary>
        public DelegateCommand<string> CashGoodsPageUpdatedCmd
        {
            get
            {
                // Uses a string parameter, unlike EndTabPageUpdatedCmd below, which takes an int
                // event argument.
                return new Lazy<DelegateCommand<string>>(() =>
                    new DelegateCommand<string>(CashGoodsPageUpdatedMethod)).Value;
            }
        }

        /// <summary>
        /// 点击[非标]跳转到第二映入商品界面命令(['EndTabPageUpdatedCmd'])
        /// </summary>
        public DelegateCommand<FunctionEventArgs<int>> EndTabPageUpdatedCmd
        {
            get
            {
                // The handler receives FunctionEventArgs carrying an int, the value produced by
                // the control's page update event, instead of a plain string.
                return new Lazy<DelegateCommand<FunctionEventArgs<int>>>(() =>
                    new DelegateCommand<FunctionEventArgs<int>>(EndTabPageUpdatedMethod)).Value;
            }
        }

        /// <summary>
        /// 点击预加载商品跳转到相应手柄列表页面命令(['PreGoodsListPageUpdatedCmd'])
        /// </summary>
        public DelegateCommand<string> PreGoodsListPageUpdatedCmd
        {
            get
            {
                // The same pattern as the keyboard variant below, but it is bound to a separate
                // handler, so the two layouts can react differently.
                return new Lazy<DelegateCommand<string>>(() =>
                    new DelegateCommand<string>(PreGoodsListPageUpdatedMethod)).Value;
            }
        }

        /// <summary>
        /// 键盘版点击预加载商品跳转到相应手柄列表页面命令(['Keyboard_PreGoodsListPageUpdatedCmd'])
        /// </summary>
        public DelegateCommand<string> Keyboard_PreGoodsListPageUpdatedCmd
        {
            get
            {
                // Keyboard layout counterpart of PreGoodsListPageUpdatedCmd, routed to
                // Keyboard_PreGoodsListPageUpdatedMethod.
                return new Lazy<DelegateCommand<string>>(() =>
                    new DelegateCommand<string>(Keyboard_PreGoodsListPageUpdatedMethod)).Value;
            }
        }

        /// <summary>
        /// 删除订单命令(['DeleOrderCmd'])
        /// </summary>
        public DelegateCommand DeleOrderCmd
        {
            get
            {
                // A non-generic command, so DeleOrderMethod takes no parameter and must act on
                // state already held by the view model.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(DeleOrderMethod)).Value;
            }
        }

        /// <summary>
        /// 整单打折命令(['WholeAllowanceCmd'])
        /// </summary>
        public DelegateCommand<string> WholeAllowanceCmd
        {
            get
            {
                // Whole-order discount, passed a string parameter from the view.
                return new Lazy<DelegateCommand<string>>(() =>
                    new DelegateCommand<string>(WholeAllowanceMethod)).Value;
            }
        }

        #endregion 命令 - 单指针商品列表页面相关点击响应

        #region 命令 - 应用程序工具栏执行命令

        /// <summary>
        /// 工具栏:暂停交易【暂时闲置】
        /// </summary>
        public DelegateCommand UnloadCmd
        {
            get
            {
                // Still bound to UnloadMethod, so invoking it from the view runs that handler.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(UnloadMethod)).Value;
            }
        }

        /// <summary>
        /// 工具栏:设置命令(SettingCmd)
        /// </summary>
        public DelegateCommand SettingCmd
        {
            get
            {
                // The command name and the handler name differ here: SettingCmd routes to
                // ShowSettingMethod.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(ShowSettingMethod)).Value;
            }
        }

        /// <summary>
        /// 工具栏:版本更新(UpdateCmd)
        /// </summary>
        public DelegateCommand UpdateCmd
        {
            get
            {
                // Parameterless, so UpdateMethod uses only view model state. The IsClickUpdateBtn
                // field is the flag tied to this button.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(UpdateMethod)).Value;
            }
        }

        /// <summary>
        /// 工具栏:消息提示(MessageCmd)
        /// </summary>
        public DelegateCommand MessageCmd
        {
            get
            {
                // MessageCmd routes to ShowMessageMethod.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(ShowMessageMethod)).Value;
            }
        }

        /// <summary>
        /// 工具栏:收银机自检(TestCmd)
        /// </summary>
        public DelegateCommand TestCmd
        {
            get
            {
                // Self-test action, parameterless, routed to TestMethod.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(TestMethod)).Value;
            }
        }

        /// <summary>
        /// 工具栏:客屏发送H5图文信息(WebCmd)
        /// </summary>
        public DelegateCommand WebCmd
        {
            get
            {
                // Routed to WebMethod with no parameter. The customer display content is tracked
                // in the shareSettingMsg field.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(WebMethod)).Value;
            }
        }

        #endregion 命令 - 应用程序工具栏执行命令

        #region 命令 - 功能响应

        /// <summary>
        /// 点击进入[会员查询]功能命令(VipQueryCmd)
        /// </summary>
        public DelegateCommand VipQueryCmd
        {
            get
            {
                // Member query command, parameterless, routed to VipQueryMethod.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(VipQueryMethod)).Value;
            }
        }

        /// <summary>
        /// 点击进入[挂单管理]功能命令(HandOrderCmd)
        /// </summary>
        public DelegateCommand HandOrderCmd
        {
            get
            {
                // Opens held order management through HandOrderMethod.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(HandOrderMethod)).Value;
            }
        }

        /// <summary>
        /// 点击进入[商品调价]功能命令(QueryItemCmd)
        /// </summary>
        public DelegateCommand QueryItemCmd
        {
            get
            {
                // QueryItemCmd routes to QueryItemMethod. Its summary describes it as price
                // adjustment, whatever its name suggests.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(QueryItemMethod)).Value;
            }
        }

        /// <summary>
        /// 点击进入[更多功能]功能命令(MoreCmd)
        /// </summary>
        public DelegateCommand MoreCmd
        {
            get
            {
                // Opens the "more functions" area. ClosePopMoreCmd further down is the matching
                // close action.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(MoreMethod)).Value;
            }
        }

        /// <summary>
        /// 用于主页面直接点现金支付使用(PaymentCmd)
        /// </summary>
        public DelegateCommand PaymentCmd
        {
            get
            {
                // Direct cash payment from the main page, with no parameter.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(PaymentMethod)).Value;
            }
        }

        /// <summary>
        /// 显示当前可用优惠命令(ShowDiscountsCmd)
        /// </summary>
        public DelegateCommand ShowDiscountsCmd
        {
            get
            {
                // Shows the discounts currently available, routed to ShowDiscountsMethod.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(ShowDiscountsMethod)).Value;
            }
        }

        /// <summary>
        /// 单指针商品列表向上
        /// </summary>
        public DelegateCommand UpGoodsItemCmd
        {
            get
            {
                // UpGoodsItemCmd, DownGoodsItemCmd and SelectGoodsItemCmd form a parameterless
                // navigation trio over the goods list, so the handlers must track the current
                // position themselves.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(UpGoodsItemMethod)).Value;
            }
        }

        /// <summary>
        /// 单指针商品列表向下
        /// </summary>
        public DelegateCommand DownGoodsItemCmd
        {
            get
            {
                // Moves down the list, the counterpart of UpGoodsItemCmd.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(DownGoodsItemMethod)).Value;
            }
        }

        /// <summary>
        /// 单指针商品列表选中
        /// </summary>
        public DelegateCommand SelectGoodsItemCmd
        {
            get
            {
                // Confirms the current list entry. It takes no Item, unlike SelectPreGoodsItemCmd,
                // which receives the selected Item directly.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(SelectGoodsItemMethod)).Value;
            }
        }

        /// <summary>
        /// 隐私抹零切换命令(ChangeRoundingCmd)
        /// </summary>
        public DelegateCommand ChangeRoundingCmd
        {
            get
            {
                // Toggles rounding, with no parameter passed.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(ChangeRoundingMethod)).Value;
            }
        }

        /// <summary>
        /// 快捷键会员支付(VipFastPayCmd)
        /// </summary>
        public DelegateCommand VipFastPayCmd
        {
            get
            {
                // Keyboard shortcut path for member payment, routed to VipFastPayMethod.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(VipFastPayMethod)).Value;
            }
        }

        /// <summary>
        /// 显示提示条命令(PreImgClickCmd)
        /// </summary>
        public DelegateCommand PreImgClickCmd
        {
            get
            {
                // Tied to IsClickPreItem in meaning only by name. The command itself passes
                // nothing to PreImgClickMethod.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(PreImgClickMethod)).Value;
            }
        }

        /// <summary>
        /// 单指针商品选择执行命令(SelectPreGoodsItemCmd)
        /// </summary>
        public DelegateCommand<Item> SelectPreGoodsItemCmd
        {
            get
            {
                // A typed Item parameter means the view must bind an Item, because a parameter of
                // another type cannot be used as Item by the handler.
                return new Lazy<DelegateCommand<Item>>(() =>
                    new DelegateCommand<Item>(SelectPreGoodsItemMethod)).Value;
            }
        }

        /// <summary>
        /// 首页标签列表选择标签执行命令(AllTabListSelectCmd)
        /// </summary>
        public DelegateCommand<TabDataModel> AllTabListSelectCmd
        {
            get
            {
                // AllTabListSelectCmd, SelectTabItemCmd and SelectEndTabItemCmd all take a
                // TabDataModel but go to three different handlers.
                return new Lazy<DelegateCommand<TabDataModel>>(() =>
                    new DelegateCommand<TabDataModel>(AllTabListSelectMethod)).Value;
            }
        }

        /// <summary>
        /// 选择tab标题(SelectTabItemCmd)
        /// </summary>
        public DelegateCommand<TabDataModel> SelectTabItemCmd
        {
            get
            {
                // Selects a tab title, passing the TabDataModel to SelectTabItemMethod.
                return new Lazy<DelegateCommand<TabDataModel>>(() =>
                    new DelegateCommand<TabDataModel>(SelectTabItemMethod)).Value;
            }
        }

        /// <summary>
        /// 选择二级标签列表选择标签执行命令(SelectEndTabItemCmd)
        /// </summary>
        public DelegateCommand<TabDataModel> SelectEndTabItemCmd
        {
            get
            {
                // Second-level tab selection, handled by SelectEndTabItemMethod.
                return new Lazy<DelegateCommand<TabDataModel>>(() =>
                    new DelegateCommand<TabDataModel>(SelectEndTabItemMethod)).Value;
            }
        }

        /// <summary>
        /// 首页列表改变的命令(AllListPageUpdatedCmd)
        /// </summary>
        public DelegateCommand<FunctionEventArgs<int>> AllListPageUpdatedCmd
        {
            get
            {
                // Like EndTabPageUpdatedCmd, it receives FunctionEventArgs with an int value.
                return new Lazy<DelegateCommand<FunctionEventArgs<int>>>(() =>
                    new DelegateCommand<FunctionEventArgs<int>>(AllListPageUpdatedMethod)).Value;
            }
        }

        /// <summary>
        /// 拍照显示状态事件(TakeShowCmd)
        /// </summary>
        public DelegateCommand<FunctionEventArgs<string>> TakeShowCmd
        {
            get
            {
                // Takes FunctionEventArgs carrying a string for the picture display state.
                return new Lazy<DelegateCommand<FunctionEventArgs<string>>>(() =>
                    new DelegateCommand<FunctionEventArgs<string>>(TakeShowMethod)).Value;
            }
        }

        /// <summary>
        /// 右侧菜单栏选中事件(TogleBtnCheckCmd)
        /// </summary>
        public DelegateCommand<FunctionEventArgs<bool>> TogleBtnCheckCmd
        {
            get
            {
                // The toggle command routes to AutoPrintMethod, so every toggle bound to it runs
                // that one handler with FunctionEventArgs carrying a bool.
                return new Lazy<DelegateCommand<FunctionEventArgs<bool>>>(() =>
                    new DelegateCommand<FunctionEventArgs<bool>>(AutoPrintMethod)).Value;
            }
        }

        /// <summary>
        /// 功能点击按钮事件(FunClickCommand)
        /// </summary>
        public DelegateCommand<string> FunClickCommand
        {
            get
            {
                // The property is named FunClickCommand rather than ending in Cmd, and it routes
                // to FunsMethod with the clicked function's string.
                return new Lazy<DelegateCommand<string>>(() =>
                    new DelegateCommand<string>(FunsMethod)).Value;
            }
        }

        /// <summary>
        /// 关闭更多按钮(ClosePopMoreCmd)
        /// </summary>
        public DelegateCommand ClosePopMoreCmd
        {
            get
            {
                // Closes the "more" popup opened through MoreCmd.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(ClosePopMoreMethod)).Value;
            }
        }

        /// <summary>
        /// AI面板退出
        /// </summary>
        public DelegateCommand ExistAIEditCmd
        {
            get
            {
                // Exits the AI panel through ExistAIEditMethod, with no parameter.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(ExistAIEditMethod)).Value;
            }
        }

        /// <summary>
        /// 选择预加载AI面板商品
        /// </summary>
        public DelegateCommand<object> SelectPreAIGoodsItemCmd
        {
            get
            {
                // The AI panel commands take object, so each handler must check and cast the
                // parameter it receives.
                return new Lazy<DelegateCommand<object>>(() =>
                    new DelegateCommand<object>(SelectPreAIGoodsItemMethod)).Value;
            }
        }

        /// <summary>
        /// 显示AI编辑
        /// </summary>
        public DelegateCommand<object> ShowAiEditCmd
        {
            get
            {
                // Shows the AI edit panel with an untyped object parameter.
                return new Lazy<DelegateCommand<object>>(() =>
                    new DelegateCommand<object>(ShowAiEditMethod)).Value;
            }
        }

        /// <summary>
        /// 拍照
        /// </summary>
        public DelegateCommand<object> TackPicCmd
        {
            get
            {
                // The take-picture action. The isTackPic field is the flag associated with this AI
                // step.
                return new Lazy<DelegateCommand<object>>(() =>
                    new DelegateCommand<object>(TackPicMethod)).Value;
            }
        }

        /// <summary>
        /// 应用确认
        /// </summary>
        public DelegateCommand ApplyPicCmd
        {
            get
            {
                // Parameterless confirmation, so ApplyPicMethod must rely on state set by the
                // earlier picture step.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(ApplyPicMethod)).Value;
            }
        }

        /// <summary>
        /// 删除AI项
        /// </summary>
        public DelegateCommand<object> DeleteAIItemCmd
        {
            get
            {
                // Deletes an AI item. The isDelete field is the flag associated with this action.
                return new Lazy<DelegateCommand<object>>(() =>
                    new DelegateCommand<object>(DeleteAIItemMethod)).Value;
            }
        }

        /// <summary>
        /// 手动探测点击事件
        /// </summary>
        public DelegateCommand ManualDetectCmd
        {
            get
            {
                // Manual detection trigger, parameterless, routed to ManualDetectMethod.
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(ManualDetectMethod)).Value;
            }
        }

        #endregion 命令 - 功能响应
    }
}
