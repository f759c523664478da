/*
 * Reads and writes the DEVICE section of ICService\kmreadcard.ini under the application base
 * directory and interprets its card-reader settings. Every query method calls ReadCardValueByKey
 * again, so a change made through WriteCardValueByKey is seen on the next call with no cache in
 * between. The CardType value is a display string that the static table maps to
 * IniEnumCardTypeCode. The Need* methods use CardType, CscSupCK, header, footer and CscRemovelen
 * to decide whether swiped text must be cleaned. The Handle* methods strip the configured header
 * and footer from a magnetic-card string to leave the card number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace K.Core.IniConfig
{
    /// <summary>
    /// 连小科读卡器IC/磁卡/双卡配置处理
    /// 适用于后台是IC卡、磁+IC卡、磁卡
    /// </summary>
    public static class IniCardConfig
    {
        /// <summary>
        /// Key names inside the DEVICE section; callers pass these to ReadCardValueByKey and
        /// WriteCardValueByKey.
        /// </summary>
        public const string PostUrlKey = "PostUrl";
        public const string CardTypeKey = "CardType";
        public const string CscSupKey = "CscSup";
        public const string CscComKey = "CscCom";
        public const string CscM1sectorKey = "CscM1sector";
        public const string CscHeaderKey = "CscHeader";
        public const string CscFooterKey = "CscFooter";
        public const string CscSupCKKey = "CscSupCK";
        public const string CscComCKKey = "CscComCK";
        public const string CscReadKey = "CscRead";
        /// <summary>
        /// 移除卡号长度
        /// </summary>
        public const string CscRemovelenKey = "CscRemovelen";

        /// <summary>
        /// Every read and write uses this one section name.
        /// </summary>
        private const string DeviceSectionVal = "DEVICE";
        private static string cardIniPath;
        /// <summary>
        /// Maps the CardType display text stored in the ini to a card code. The combined
        /// IC-plus-magnetic entry maps to IC, so that reader is treated as IC wherever a code is
        /// needed.
        /// </summary>
        private static Dictionary<string, IniEnumCardTypeCode> CardTypeCollection;

        /// <summary>
        /// 静态构造
        /// </summary>
        static IniCardConfig()
        {
            // Built from the base directory, so the path does not depend on the working directory
            // the process was started from.
            cardIniPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ICService\\kmreadcard.ini");
            if (CardTypeCollection == null)
            {
                CardTypeCollection = new Dictionary<string, IniEnumCardTypeCode>();
                CardTypeCollection.Add("磁卡[MAG]", IniEnumCardTypeCode.CK);
                CardTypeCollection.Add("IC卡[IC]", IniEnumCardTypeCode.IC);
                CardTypeCollection.Add("IC卡[IC]+磁卡[MAG]", IniEnumCardTypeCode.IC); //显示原来的是IC卡
            }
        }

        /// <summary>
        /// 根据IC卡/磁卡代码获取显示的字符串
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string GetCardTypeValueByCode(IniEnumCardTypeCode code)
        {
            // Any code other than CK or IC falls back to the IC text, so the result is always one
            // of the two single-type table keys.
            string retStr = "IC卡[IC]";
            switch (code)
            {
                case IniEnumCardTypeCode.CK:
                    retStr = "磁卡[MAG]";
                    break;
                case IniEnumCardTypeCode.IC:
                    retStr = "IC卡[IC]";
                    break;
                default:
                    break;
            }
            return retStr;
        }

        /// <summary>
        /// 根据设备名称获取IC卡/磁卡的ini内容
        /// </summary>
        /// <param name="deviceName">设备名称</param>
        /// <param name="code">卡类型代码</param>
        /// <returns></returns>
        public static string GetCardNameBy(string deviceName, IniEnumCardTypeCode code)
        {
            string retCode = "IC卡";
            switch (code)
            {
                case IniEnumCardTypeCode.CK:
                    retCode = "磁卡";
                    break;
                case IniEnumCardTypeCode.IC:
                    retCode = "IC卡";
                    break;
                default:
                    break;
            }
            // The code is formatted by its enum name, so deviceName "R1" with CK gives "R1磁卡CK&".
            return string.Format("{0}{1}{2}&", deviceName, retCode, code);
        }

        /// <summary>
        /// 获取IC卡/磁卡类型
        /// </summary>
        /// <param name="cardTypeStr"></param>
        /// <returns></returns>
        public static string GetCardTypeByIniType(string cardTypeStr)
        {
            string retCode = "IC";
            // Unknown or empty text yields "IC". A known key yields the enum member name, so
            // "IC卡[IC]+磁卡[MAG]" gives "IC".
            if (CardTypeCollection.ContainsKey(cardTypeStr))
            {
                retCode = CardTypeCollection[cardTypeStr].ToString();
            }
            return retCode;
        }

        /// <summary>
        /// 获取输入的是ic还是磁卡
        /// 供支付上传时使用（卡号类型cardNoType），刷卡类型收银员登录时使用
        /// </summary>
        /// <returns>3-ic卡，4-磁卡</returns>
        public static string GetCardOperate()
        {
            string retStr = "";
            // A missing key or an unreadable file reads as an empty string, which leads to an
            // empty result instead of a card code.
            var cardType = ReadCardValueByKey(CardTypeKey, "");
            if (!string.IsNullOrEmpty(cardType) && CardTypeCollection.ContainsKey(cardType))
            {
                var cardEnum = CardTypeCollection[cardType];
                // Returns the numeric enum value as text, so the meaning of the digits depends on
                // IniEnumCardTypeCode. With no CardType, or one not in the table, the result is an
                // empty string.
                retStr = ((int)cardEnum).ToString();
            }
            return retStr;
        }
        /// <summary>
        /// 是否需要处理读卡器字符串同时，不加回车
        /// 一次性获取字符串是客户端加
        /// </summary>
        public static bool NeedHandleCardString()
        {
            bool isHandle = false;
            var cardType = ReadCardValueByKey(CardTypeKey, "");
            var cscSupCK = ReadCardValueByKey(CscSupCKKey, "");
            // Contains also matches the combined "IC卡[IC]+磁卡[MAG]" setting, so that reader type
            // qualifies too.
            if (cardType.Contains("磁卡"))
            {
                if (string.IsNullOrEmpty(cscSupCK) || cscSupCK == "无")
                {
                    isHandle = true;
                }
            }
            return isHandle;
        }

        /// <summary>
        /// 是否需要处理读卡器字符串
        /// 不是回车触发的情形
        /// </summary>
        /// <returns>ok:是否需要处理读卡器字符串，加||不加回车</returns>
        public static bool NeedHandleCardString_NoEnter()
        {
            bool isHandle = false;
            var cardType = ReadCardValueByKey(CardTypeKey, "");
            var cscSupCK = ReadCardValueByKey(CscSupCKKey, "");
            var header = ReadCardValueByKey(CscHeaderKey, "");
            var footer = ReadCardValueByKey(CscFooterKey, "");
            var removeLen = ReadCardValueByKey(CscRemovelenKey, "");
            // All four conditions must hold: CardType contains 磁卡, CscSupCK is empty or "无",
            // CscRemovelen is not "1", and a header or a footer is configured.
            if (cardType.Contains("磁卡"))
            {
                if (string.IsNullOrEmpty(cscSupCK) || cscSupCK == "无")
                {
                    // When CscRemovelen is "1", HandleCardString strips by length instead, and
                    // this method returns false.
                    if (removeLen != "1")//截取有效值可以不需要下面前后端判断
                    {
                        if (!string.IsNullOrEmpty(header) || !string.IsNullOrEmpty(footer))
                        {
                            isHandle = true;
                        }
                    }
                }
            }
            return isHandle;
        }


        /// <summary>
        /// 是否需要加前后缀
        /// 不是回车触发的情形
        /// </summary>
        /// <returns>ok:是否需要处理读卡器字符串，加||不加回车</returns>
        public static bool NeedStartEnd_NoEnter(string code)
        {
            bool isHandle = false;
            var header = ReadCardValueByKey(CscHeaderKey, "");
            var footer = ReadCardValueByKey(CscFooterKey, "");
            // && binds tighter than ||, so this is true when a configured header starts the code
            // or a configured footer ends it. An empty header or footer never matches.
            if (!string.IsNullOrEmpty(header) && code.StartsWith(header)
                || !string.IsNullOrEmpty(footer) && code.EndsWith(footer))
            {
                isHandle = true;
            }
            return isHandle;
        }

        /// <summary>
        /// 处理前端客户端回车
        /// 不是回车触发的情形
        /// </summary>
        /// <returns>处理后真正的卡号，加||不加回车</returns>
        public static string HandleCardString_NoEnter(string srcStr)
        {
            string retStr = srcStr;
            if (!string.IsNullOrEmpty(srcStr))
            {
                // For non-magnetic reader types the input comes back unchanged, and null or empty
                // input is returned as it is.
                if (ReadCardValueByKey(CardTypeKey, "").Contains("磁卡"))
                {
                    var header = ReadCardValueByKey(CscHeaderKey, "");
                    var footer = ReadCardValueByKey(CscFooterKey, "");

                    // Header and footer are removed only when they are present. For example,
                    // header ";" and footer "?" turn ";1234?" into "1234", while "1234" stays
                    // unchanged.
                    if (!string.IsNullOrEmpty(header) && srcStr.StartsWith(header))
                    {
                        retStr = srcStr.Substring(header.Length);
                    }

                    // The footer is checked on the text after the header step, so each part is
                    // removed independently of the other.
                    if (!string.IsNullOrEmpty(footer) && retStr.EndsWith(footer))
                    {
                        retStr = retStr.Substring(0, retStr.Length - footer.Length);
                    }
                }
            }
            return retStr;
        }

        /// <summary>
        /// 处理前端客户端回车
        /// </summary>
        /// <returns>处理后真正的卡号，加回车</returns>
        public static string HandleCardString(string srcStr)
        {
            string retStr = srcStr;
            if (!string.IsNullOrEmpty(srcStr))
            {
                if (ReadCardValueByKey(CardTypeKey, "").Contains("磁卡"))
                {
                    var header = ReadCardValueByKey(CscHeaderKey, "");
                    var footer = ReadCardValueByKey(CscFooterKey, "");
                    var removeLen = ReadCardValueByKey(CscRemovelenKey, "");
                    //如果为磁卡，且移除长度为1时，移除前后缀，否则保留前后缀进行移除
                    if (removeLen == "1")
                    {
                        // In this mode characters are dropped by count without being compared. For
                        // example, header ";" and footer "?" turn "%1234=" into "1234".
                        if (!string.IsNullOrEmpty(header) && srcStr.Length >= header.Length)
                        {
                            retStr = srcStr.Substring(header.Length);
                        }

                        // The length checks keep Substring in range. Input shorter than the header
                        // keeps its full text going into the footer step.
                        if (!string.IsNullOrEmpty(footer) && retStr.Length >= footer.Length)
                        {
                            retStr = retStr.Substring(0, retStr.Length - footer.Length);
                        }
                    }
                    else
                    {
                        // Otherwise only text that actually matches the configured header or
                        // footer is removed, as in HandleCardString_NoEnter.
                        if (!string.IsNullOrEmpty(header) && srcStr.StartsWith(header))
                        {
                            retStr = srcStr.Substring(header.Length);
                        }

                        if (!string.IsNullOrEmpty(footer) && retStr.EndsWith(footer))
                        {
                            retStr = retStr.Substring(0, retStr.Length - footer.Length);
                        }
                    }

                }
            }
            return retStr;
        }


        /// <summary>
        /// Reads through a 1024-character buffer. Any exception gives an empty string, not def.
        /// </summary>
        public static string ReadCardValueByKey(string key, string def)
        {
            try
            {
                StringBuilder temp = new StringBuilder(1024);
                WinHandleIni.GetPrivateProfileString(DeviceSectionVal, key, def, temp, 1024, cardIniPath);
                return temp.ToString();
            }
            catch (Exception)
            {
            }
            return "";
        }

        public static void WriteCardValueByKey(string key, string value)
        {
            try
            {
                // An empty file is created first when none exists. Any failure while creating or
                // writing is silently ignored.
                if (!File.Exists(cardIniPath))
                {
                    File.Create(cardIniPath).Close();
                }
                WinHandleIni.WritePrivateProfileString(DeviceSectionVal, key, value, cardIniPath);
            }
            catch (Exception)
            {
            }
        }
    }
}
