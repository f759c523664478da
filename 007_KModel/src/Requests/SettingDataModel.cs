/*
 * Local device settings for printer, cash box, scale, scanner and card reader. CheckAttribute tags
 * some properties with a group name such as Print or Box, a Check flag and a CheckType, tying the
 * properties of one device together. Description gives display names to PrintCom, BoxPort,
 * SacleType, SacleCom, ScanPort and ICCard; ICCard has no Check tag.
 */
using System;
using System.ComponentModel;

namespace K.Model.Requests
{
    /// <summary>
    /// Allowed only on properties; since AllowMultiple is not set, a property can carry at most one
    /// Check tag.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CheckAttribute : Attribute
    {
        /// <summary>
        /// Group key shared by related properties, for example "Sacle" on SacleType and the five
        /// scale serial fields.
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// True here only on PrintCom, BoxPort, SacleType, SacleCom and ScanPort; the other tagged
        /// fields pass false.
        /// </summary>
        public bool Check { get; set; }

        /// <summary>
        /// Only SacleType uses CheckType.CommonValue; every other tagged property uses Com.
        /// </summary>
        public CheckType CheckType { get; set; }

        /// <summary>
        /// check defaults to false and checkType to Com, so [Check("Box")] equals [Check("Box",
        /// false, CheckType.Com)].
        /// </summary>
        public CheckAttribute(string type, bool check = false, CheckType checkType = Requests.CheckType.Com)
        {
            Type = type;
            Check = check;
            this.CheckType = checkType;
        }
    }

    /// <summary>
    /// The scanner's serial fields have no Check tag, unlike the scale's, so ScanPort alone is
    /// tagged in the Scan group.
    /// </summary>
    public class SettingDataModel
    {
        /// <summary>
        /// 打印类型
        /// </summary>
        public string PrintType { get; set; }
        /// <summary>
        /// 打印名称
        /// </summary>
        public string PrintName { get; set; }

        /// <summary>
        ///打印
        /// </summary>
        [Check("Print", true, CheckType.Com)]
        [Description("打印")]
        public string PrintCom { get; set; }

        /// <summary>
        ///打印
        /// </summary>
        [Check("Print", false, CheckType.Com)]
        public string PrintComBaudRate { get; set; }

        /// <summary>
        /// PrintInterval has no attributes, so it sits outside the tagged Print group.
        /// </summary>
        public string PrintInterval { get; set; }

        /// <summary>
        ///钱箱
        /// </summary>
        [Check("Box", true, CheckType.Com)]
        [Description("钱箱")]
        public string BoxPort { get; set; }

        
        /// <summary>
        /// CashBoxInterval, BoxCommand and BoxCommand1 are untagged, leaving BoxPort as the only
        /// Box property.
        /// </summary>
        public string CashBoxInterval { get; set; } // 加入间隔参数

        public string BoxCommand { get; set; }
        public string BoxCommand1 { get; set; }
        /// <summary>
        ///称相关
        /// </summary>
        [Check("Sacle", true, CheckType.CommonValue)]
        [Description("称相关")]
        public string SacleType { get; set; }


        /// <summary>
        ///称相关
        /// </summary>
        [Check("Sacle", true, CheckType.Com)]
        [Description("称相关")]
        public string SacleCom { get; set; }
        /// <summary>
        ///称相关
        /// </summary>
        [Check("Sacle", false, CheckType.Com)]
        public string SacleBaundRate { get; set; }
        /// <summary>
        ///称相关
        /// </summary>
        [Check("Sacle", false, CheckType.Com)]
        public string SacleDataBits { get; set; }

        /// <summary>
        ///称相关
        /// </summary>
        [Check("Sacle", false, CheckType.Com)]
        public string SacleParity { get; set; }

        /// <summary>
        ///称相关
        /// </summary>
        [Check("Sacle", false, CheckType.Com)]
        public string SacleStopBits { get; set; }

        /// <summary>
        ///扫码枪
        /// </summary>
        [Check("Scan", true, CheckType.Com)]
        [Description("扫码枪")]
        public string ScanPort { get; set; }


        /// <summary>
        ///扫码枪
        /// </summary>
        public string ScanbaudRate { get; set; }

        /// <summary>
        ///扫码枪
        /// </summary>
        public string Scanparity { get; set; }

        /// <summary>
        ///扫码枪
        /// </summary>
        public string ScandataBits { get; set; }

        /// <summary>
        ///扫码枪
        /// </summary>
        public string ScanstopBits { get; set; }

        //读卡器配置
        public string IcCardSetting { get; set; } = null;

        //自动关机设置
        public string IsShutdown { get; set; } = null;

        /// <summary>
        ///读卡器
        /// </summary>
        [Description("读卡器")]
        public string ICCard { get; set; }
    }
}
