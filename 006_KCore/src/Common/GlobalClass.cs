 /*
  * Holds process-wide application state as static members, so every caller in the app domain reads
  * and writes the same device identity, login session, settings caches, scale readings, theme and
  * paths. Most members are plain auto-properties or public fields with no validation or locking,
  * and AiMatchImages is the one concurrent collection. A few members compute their values:
  * OperateMode pushes its choice into the keyboard and shortcut flags, IsNewUI and IsFresh are
  * derived from CurrentTheme, and AppVer and the path fields are fixed at type initialization.
  * EnumDescriptionAttribute, declared alongside, attaches a text value to enum members such as
  * IconTypes.
  */
 using K.Core.Definition;
 using K.Core.Models;
 using K.Model.Responses;
 using System.Collections.Generic;
 using System.IO;
 using System;
 using System.Collections.Concurrent;

 namespace K.Core.Common
 {
     public class GlobalClass
     {
         public static string RegistryDeviceName
         {
             get { return "DeviceMac"; }
         }
         public static string RegistryDeviceIdKey
         {
             get { return "ClousPosDevice"; }
         }
         /// <summary>
         /// 1.银联正扫   2.银联反扫  3.易接口
         /// </summary>
         public static string UnionPayType { get; set; } = "0";                      //兼容不同的保存格式
         public static bool IsOpenShortKey { get; set; } = true;                    //快捷键是否打开
         public static bool IsOpenVirtualKeyboard { get; set; } = true;                    //是否打开虚拟键盘
         public static bool IsPrintUnionPay { get; set; }                      //是否打印银联小票
         public static bool IsNotQuickRefund { get; set; }                  //退货是否未快速退款

         /// <summary>
         /// These weight strings start as empty rather than null, so string operations on them
         /// succeed before any reading is stored.
         /// </summary>
         public static string Weight = "";
         public static string PageMethod_Weight = "";
         public static string BoxWeight = "";
         public static string StorehouseShow { get; set; }              //库位

         public static double BtnVipWidth = 0;
         public static double BtnHoldWidth = 0;
         public static double BtnGoodsWidth = 0;
         public static double BtnWorkWidth = 0;
         ///<summary>
         ///第一次启动用
        ///</summary>
        public static bool IsActive { get; set; }
         public static bool ServiceRun { get; set; }								            
         public static string CPU { get; set; }
         public static string BIOS { get; set; }
         public static string MAC { get; set; }
         public static string MACALL { get; set; }
         public static double ScreenWidth { get; set; }
         public static double ScreenHeight { get; set; }							            
         public static Langs Lang { get; set; } = Langs.zh;
         public static string DeviceId { get; set; }
        /// <summary>
        /// The backing field starts as MixedMode without running the setter. The initial true
        /// values of IsOpenVirtualKeyboard and IsOpenShortKey match what MixedMode would set, so
        /// the flags agree with the mode from the start.
        /// </summary>
        private static OperateModeEnum operateMode = OperateModeEnum.MixedMode;
        /// <summary>
        /// Setting the mode overwrites both input flags, so any direct change made earlier to
        /// IsOpenVirtualKeyboard or IsOpenShortKey is lost. Set the mode first, then adjust a flag
        /// afterwards if it must differ.
        /// </summary>
        public static OperateModeEnum OperateMode 
         { 
             get { return operateMode; }
             set 
             {
                 operateMode = value;
                 switch (operateMode)
                 {
                     case OperateModeEnum.TouchMode:
                         IsOpenVirtualKeyboard = true;
                         IsOpenShortKey = false;
                         break;
                     case OperateModeEnum.KeyboardMode:
                         IsOpenVirtualKeyboard = false;
                         IsOpenShortKey = true;
                         break;
                     case OperateModeEnum.MixedMode:
                         IsOpenVirtualKeyboard = true;
                         IsOpenShortKey = true;
                         break;
                     // None and 存酒模式 end up here: they store the mode but keep whatever flag
                     // values were last set.
                     default:
                         break;
                 }
             }
         }
         public static bool IsShowProxy { get; set; }											    //显示错误信息
         public static bool IsOcr { get; set; }                                                    //是否开启ocr
         public static bool WeightStableFlag { get; set; } = false;                               //标志位 判断小票是否显示
         public static bool IsCashierShowWeight { get; set; } = false;                            //如果是收银专用秤，不允许选择咱的商品 
         public static double LowerConfidence { get; set; } = 10;								    //判断图片是否合格
         public static double LowerRecognitionWeight { get; set; } = 10;						    //识别过后的重量要大于10克
         public static int PicPerCount { get; set; } = 20;											//AI匹配的图片数量
         public static string VoiceType { get; set; } = "0";									    //语音播报类型
         public static string IsShowPic { get; set; } = "0";									    //商品列表是否显示图片

         /// <summary>
         /// Created eagerly, so reading HeartbeatData gives an object rather than null before
         /// anything is assigned.
         /// </summary>
         public static HeartbeatDataModel HeartbeatData { get; set; } = new HeartbeatDataModel();	//心跳信息
         public static string UserId { get; set; }												//保存用户登录ID
         public static string Password { get; set; }											//保存用户登录密码
         public static string VipPayPwd { get; set; } = "0";									    //会员支付是否需要验证密码
         public static bool IsPracticeRestart { get; set; }
         public static bool IsAITab { get; set; }
         public static bool IsAwaydDutyLogin { get; set; }
         public static bool IsContinueReadCard { get; set; } = false;							//防止双击读卡， 待上卡成功后 置为 Fas
         public static bool HasCard { get; set; } = false;										//当前界面已有卡号时 不响应读卡操作
         public static bool EnableSalePrint { get; set; } = true;                              //是否启用零售打印
         public static bool IsSliderReStart { get; set; }
         public static bool IsReStart { get; set; }

         #region 主题变量
         public static string CurrentTheme { get; set; }										//保存当前的主题名称

         /// <summary>
         /// True for any non-empty theme name except the two exact, case-sensitive names BlackTheme
         /// and WhiteTheme. A null or empty theme counts as not new. For example, FreshBlackTheme
         /// gives true, and so does blacktheme in lower case.
         /// </summary>
         public static bool IsNewUI
         {
             get { return !string.IsNullOrEmpty(CurrentTheme) && !CurrentTheme.Equals("BlackTheme") && !CurrentTheme.Equals("WhiteTheme"); }
         }//新界面不带AI
         /// <summary>
         /// Compares with ==, so a null CurrentTheme gives false. Both Fresh names also make
         /// IsNewUI true.
         /// </summary>
         public static bool IsFresh
         {
             get { return CurrentTheme == "FreshBlackTheme" || CurrentTheme == "FreshWhiteTheme"; }
         }//新鲜界面，其实就是大字体
         #endregion
         #region 传递过来的变量
         public static string WeightRealTimeVal { get; set; }									//实时重量
         public static string Total_Weight { get; set; }											//总重量
         public static object PageObject_Weight { get; set; }									//用户存储用户UI界面对象
         public static string StableBgVal { get; set; }                                          //背景色 稳定——绿色
         public static string WeightVal { get; set; }												//xaml要改的Weight
         public static string StableWeightVal { get; set; }										//用来用户判断是否稳定
         public static double StableWeight { get; set; }											//保存十秒前的称重值
         public static DateTime StableWeightTime { get; set; }									//保存十秒前的时间
         public static string TareWeightVal { get; set; }											//皮重
         #endregion
         #region 网络变量
         public static string ServerAddress { get; set; }											//服务器地址
         public static int Port { get; set; }													//端口
         #endregion
         #region 接口传值
         public static bool IsReturnType { get; set; }											//退货状态
         public static bool IsPrePackType { get; set; }											//是否是预包装状态
         public static string VipInputStr { get; set; }											//会员接口启动就把会员信息读取过来   下面创建储值时使用
         public static bool IsShowPriceTag { get; set; } = false;								//是否显示价签
         public static string Company_No { get; set; }											//公司号
         public static string NfcVersion { get; set; }											//NFC版本号

         public static string CurrencySymbol { get; set; }										//货币类型
         #endregion

         #region 缓存
         /// <summary>
         /// Like the other reference-type properties without initializers, these caches stay null
         /// until assigned, so readers must handle null before they are loaded.
         /// </summary>
         public static UserModel User { get; set; }												//登录用户
         public static PowerModel Power { get; set; }												//权限信息
         public static ConfigModel Config { get; set; }											//系统配置信息
         public static FuncsModel Funcs { get; set; }												//功能开关
         public static string Debug { get; set; }													//是否为调试模式
         public static SettingModel Setting { get; set; }											//系统设置SettingModel
         public static ShareSettingDataModel ShareSetting { get; set; }							//共享设置
         public static Response<CartDataModel> CasherInitData { get; set; }						//保存最初的渲染界面（迟迟不加载解决办法）
         public static Response<PresetItemTabsResultModel> PreItemTabsInitData { get; set; }			//保存预设商品赋值标签
         public static Response<QueryPresetItemResultModel> PreItemListInitData { get; set; }			//保存预设商品具体信息
         public static List<HotKeyClsInfo> WorkhotkeyListData { get; set; }						//保存工作台定义快捷键信息
         public static bool IsAutoPrint { get; set; }											//自动打印
         public static bool Is_Recharge_Must_Vip { get; set; }									//创建储值卡必须会员存在
         public static string PosVipType { get; set; }											//扫描会员卡号（是否必须扫描前三位区分会员）
         public static bool IsVipFastPay { get; set; }											//会员快速支付
         public static string VipFastPayKey { get; set; }											//绑定的快捷键
         public static bool IsPresetItemKeyboard { get; set; }									//打开预设商品时通过键盘开关实现(与收银界面最小化联动)
         public static bool IsSupportCustomPay { get; set; }                                       //是否支持自定义支付
         public static bool IcCardMode { get; set; }
         public static bool IsRefundDefaultPay { get; set; }                                       //退货默认的支付方式
         public static BusinessType CurPageBusiness { get; set; }
         #endregion

         /// <summary>
         /// Always returns true and has no setter, so it cannot be switched off at run time.
         /// </summary>
         public static bool ShowReadCardUI
         {
             get { return true; }
         }

         public static bool IsPractice { get; set; }

         /// <summary>
         /// 打印的数据
         /// </summary>
         public static PrinterDataModel PrinterDataModel { get; set; }

         /// <summary>
         /// 9090端口是否可用
         /// </summary>
         public static int AvaliableProtEx = 9090;
         public static bool IsQueryStock = false;

         public static bool TakeoutBallShow { get; set; } = false;
         public static bool TakeoutBallWillShow { get; set; } = false;

         public static bool IsCashAnimation { get; set; } = true;
         public static string TakeProcessedCount { get; set; } = "0";
         public static string TakePickupCount { get; set; } = "0";
         public static string Is_Show_Practice_Title { get; set; }="0";
         public static string IsVipPayFirst { get; set; } = "0";
         public static bool HasPreItem { get; set; } = false;//预设商品标签显示

         /// <summary>
         /// A concurrent bag lets several threads add images without locking. It keeps no order, so
         /// enumeration order is not insertion order.
         /// </summary>
         public static ConcurrentBag<AIMatchImage> AiMatchImages { get; set; }=new ConcurrentBag<AIMatchImage>();

         /// <summary>
         /// 生成的缓存图片保存到该目录
         /// </summary>
         public static string AiPicPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "aipic");

         /// <summary>
         /// These tool paths are resolved once, at type initialization, from the application base
         /// directory. Each of the later paths recombines the base directory itself, so reassigning
         /// PriceTagPath does not move the exe, data or columns paths.
         /// </summary>
         public static string PriceTagPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PriceTagTool");
         public static string PriceTagExePath= Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PriceTagTool"), "km_barcode_print.exe");
         public static string PriceTagDataPath = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PriceTagTool"), "cpos_barcode.txt");
         public static string PriceTagColumnDataPath = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PriceTagTool"), "cpos_barcode_columns.xml");
         /// <summary>
         /// Because this is a set, adding a string that is already present keeps one copy and Add
         /// returns false.
         /// </summary>
         public static HashSet<string> AliPayDataModel
         {
             get; set;
         } = new HashSet<string>();

         public static string CouponDesc { get; set; }

         public static string SessionId { get; set; }											//keep session

         /// <summary>
         /// Keeps only the text after the last dot of VersionManager.Version. For example,
         /// 1.0.0.1.1001 becomes 1001. Version is evaluated twice here, and each call reads the
         /// assembly metadata again.
         /// </summary>
         public static string AppVer { get; set; } = VersionManager.Version.Substring(VersionManager.Version.LastIndexOf('.') + 1);   //程序版本号（版本号最后一段，按数字比较）
         /// <summary>
         /// Only backslashes are trimmed, and every trailing one goes. A trailing forward slash
         /// would remain.
         /// </summary>
         public static string ExePath { get; set; } = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\');   //程序目录（末尾不带\）
         public static ErrorFileLogModel ErrorFileLog { get; set; } = new ErrorFileLogModel();  //错误日志文件
         /// <summary>
         /// Starts as an empty JSON array, so parsing it before any sale yields no items instead of
         /// meeting null.
         /// </summary>
         public static string SaleItemsJsonString { get; set; } = "[]";                          //当前销售商品的 json
         public static VipInfoModel VipInfo { get; set; }                                       //当前会员
         public static object winShow { get; set; }                                              //弹框的所属窗口（Window）
     }
 }

 namespace K.Core.Attributes
 {
     /// <summary>
     /// This attribute declares no AttributeUsage, so the defaults apply: any target, one use per
     /// target, inherited. It only stores the constructor's string and returns it unchanged.
     /// </summary>
     public class EnumDescriptionAttribute : System.Attribute
     {
         private string str;

         public EnumDescriptionAttribute(string str)
         {
             this.str = str;
         }

         /// <summary>
         /// Read-only, so the text can be set only through the constructor.
         /// </summary>
         public string Description
         {
             get { return str; }
         }
     }
 }
