using System;
using System.Collections.Generic;
using System.Linq;
using K.Service;
using K.Service.Dtos.Weight;

namespace K.WeighService
{
    /// <summary>
    /// 电子秤服务：按型号选驱动，打开后取重、清零、去皮、钱箱、打印都走当前打开的秤
    /// </summary>
    public class WeighService : IWeighService
    {
        private readonly object _lock = new object();

        /// <summary>
        /// 当前打开的秤
        /// </summary>
        private CalculateWeight _scale;

        /// <summary>
        /// 支持的秤（新建即可，不触碰设备）
        /// </summary>
        private static List<CalculateWeight> CreateScales()
        {
            return new List<CalculateWeight>
            {
                new WintecScale(),
                new WintecAnyPos_363(),
                new WintecAnyPos_737(),
                new WintecAnyPos_T_L_L_15_T_L_L_15(),
            };
        }

        private static CalculateWeight CreateScale(string deviceType)
        {
            return CreateScales().FirstOrDefault(x => x.GetScaleType().ScaleNo == deviceType);
        }

        public List<ScaleTypeModel> GetDeviceTypes()
        {
            return CreateScales().Select(x => x.GetScaleType()).ToList();
        }

        public ScaleInitParam GetDeviceDefArgs(string deviceType)
        {
            return CreateScale(deviceType)?.InitParam;
        }

        /// <summary>
        /// 打开秤，成功返回空串，失败返回错误信息
        /// </summary>
        public string Open(string deviceType, ScaleInitParam comParams)
        {
            lock (_lock)
            {
                CloseScale();
                var scale = CreateScale(deviceType);
                if (scale == null)
                {
                    return "不支持的电子秤类型:" + deviceType;
                }
                if (comParams != null)
                {
                    scale.InitParam = comParams;
                }
                try
                {
                    scale.Open();
                }
                catch (Exception ex)
                {
                    Log.WriteLog("打开电子秤失败:" + deviceType, ex.Message);
                    return ex.Message;
                }
                if (scale.OpenFailed)
                {
                    return "打开电子秤端口失败:" + scale.PortName;
                }
                _scale = scale;
                return string.Empty;
            }
        }

        public void Close()
        {
            lock (_lock)
            {
                CloseScale();
            }
        }

        private void CloseScale()
        {
            _scale?.Close();
            _scale = null;
        }

        /// <summary>
        /// 未打开秤时返回 null
        /// </summary>
        public WeightResult ReadWeight()
        {
            lock (_lock)
            {
                return _scale?.ReadWeight();
            }
        }

        public void SendZero()
        {
            lock (_lock)
            {
                _scale?.SendZero();
            }
        }

        public void SendTare(string weight)
        {
            lock (_lock)
            {
                _scale?.SendTare(weight);
            }
        }

        public void OpenCashDrawer()
        {
            lock (_lock)
            {
                _scale?.OpenCashDrawer();
            }
        }

        public bool IsSupportPrint()
        {
            lock (_lock)
            {
                return _scale?.IsSupportPrint() ?? false;
            }
        }

        public void Print(byte[] buffer)
        {
            lock (_lock)
            {
                _scale?.Print(buffer);
            }
        }
    }
}
