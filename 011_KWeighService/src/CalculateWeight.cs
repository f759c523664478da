using System;
using K.Service.Dtos.Weight;

namespace K.WeighService
{
    /// <summary>
    /// 电子秤基类：各型号秤驱动重写端口、取重、清零、去皮、钱箱与打印
    /// </summary>
    public abstract class CalculateWeight
    {
        /// <summary>
        /// 端口参数（GetDeviceDefArgs 返回的缺省值，Open 时换成调用方的参数）
        /// </summary>
        public ScaleInitParam InitParam { get; set; } = new ScaleInitParam
        {
            Com = "COM1",
            BaudRate = "9600",
            DataBits = "8",
            Parity = "1",
            StopBits = "0"
        };

        /// <summary>
        /// 端口名
        /// </summary>
        public string PortName => InitParam?.Com;

        /// <summary>
        /// 波特率
        /// </summary>
        public int BaudRate
        {
            get
            {
                int.TryParse(InitParam?.BaudRate, out int baudRate);
                return baudRate;
            }
        }

        private bool? isOpened;

        /// <summary>
        /// 端口是否已打开
        /// </summary>
        public bool IsOpened
        {
            get => isOpened ?? false;
            set => isOpened = value;
        }

        /// <summary>
        /// 驱动报告了端口状态且未打开（没有端口的秤不报告）
        /// </summary>
        public bool OpenFailed => isOpened == false;

        /// <summary>
        /// 是否稳定
        /// </summary>
        public bool IsStable { get; set; }

        /// <summary>
        /// 净重
        /// </summary>
        public decimal WeightOut { get; set; }

        /// <summary>
        /// 皮重
        /// </summary>
        public decimal TareWeight { get; set; }

        /// <summary>
        /// 秤型号
        /// </summary>
        public abstract ScaleTypeModel GetScaleType();

        /// <summary>
        /// 打开端口
        /// </summary>
        public abstract void Open();

        /// <summary>
        /// 关闭端口
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// 取重，结果写入 WeightOut / TareWeight / IsStable
        /// </summary>
        protected abstract void GetWeight();

        /// <summary>
        /// 清零
        /// </summary>
        public abstract void SendZero();

        /// <summary>
        /// 去皮
        /// </summary>
        public abstract void SendTare(string rbuf);

        /// <summary>
        /// 打开钱箱
        /// </summary>
        public abstract void OpenCashDrawer();

        /// <summary>
        /// 是否支持打印
        /// </summary>
        public virtual bool IsSupportPrint()
        {
            return false;
        }

        /// <summary>
        /// 打印
        /// </summary>
        public virtual void Print(byte[] buffer)
        {
        }

        /// <summary>
        /// 读取当前重量
        /// </summary>
        public WeightResult ReadWeight()
        {
            GetWeight();
            return new WeightResult
            {
                Weight = WeightOut,
                TareWeight = TareWeight,
                IsStable = IsStable
            };
        }
    }
}
