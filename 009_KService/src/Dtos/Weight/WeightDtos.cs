/*
 * Describes scale models and the data exchanged with a scale. A model record's type decides
 * whether setup goes the PC-scale way or through the serial settings of a price scale. The init
 * parameters hold serial port settings as strings, and a weight result records one reading.
 */
using K.Service.Enums;

namespace K.Service.Dtos.Weight
{
    /// <summary>
    /// 电子秤型号：编号（设备类型）、名称、类别，是否带打印
    /// </summary>
    public class ScaleTypeModel
    {
        /// <summary>
        /// Printing support defaults to false, so a model reports it only when it is built with an
        /// explicit true.
        /// </summary>
        public ScaleTypeModel(string scaleNo, string scaleName, ScaleTypeEnum scaleType, bool isSupportPrint = false)
        {
            ScaleNo = scaleNo;
            ScaleName = scaleName;
            ScaleType = scaleType;
            IsSupportPrint = isSupportPrint;
        }

        public string ScaleNo { get; set; }
        public string ScaleName { get; set; }
        public ScaleTypeEnum ScaleType { get; set; }
        public bool IsSupportPrint { get; set; }

        /// <summary>
        /// 一体机（PC）秤；计价秤走串口秤设置
        /// </summary>
        public bool IsPcScale() => ScaleType != ScaleTypeEnum.Price;
    }

    /// <summary>
    /// 打开电子秤的串口参数
    /// </summary>
    public class ScaleInitParam
    {
        public string Com { get; set; }
        public string BaudRate { get; set; }
        public string DataBits { get; set; }
        public string Parity { get; set; }
        public string StopBits { get; set; }
    }

    /// <summary>
    /// 一次读秤的结果
    /// </summary>
    public class WeightResult
    {
        public decimal Weight { get; set; }
        public decimal TareWeight { get; set; }
        public bool IsStable { get; set; }
    }
}
