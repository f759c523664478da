/*
 * Contract for a scale device: list the scale types, get default settings for a type, open it with
 * settings, then read weight, zero, tare, open the cash drawer and print bytes.
 */
using K.Service.Dtos.Weight;
using System.Collections.Generic;

namespace K.Service
{
    /// <summary>
    /// 电子秤服务
    /// </summary>
    public interface IWeighService
    {

        List<ScaleTypeModel> GetDeviceTypes();


        /// <summary>
        /// It returns the same ScaleInitParam type that Open takes.
        /// </summary>
        ScaleInitParam GetDeviceDefArgs(string deviceType);

        /// <summary>
        /// The open call returns a string, not a bool.
        /// </summary>
        string Open(string deviceType, ScaleInitParam comParams);

        void Close();

        WeightResult ReadWeight();

        /// <summary>
        /// 格重置
        /// </summary>
        void SendZero();
        /// <summary>
        /// 发送去皮
        /// </summary>
        void SendTare(string weight);

        /// <summary>
        /// 钱箱
        /// </summary>
        void OpenCashDrawer();

        /// <summary>
        /// It sits beside Print and reports print support.
        /// </summary>
        bool IsSupportPrint();

        void Print(byte[] buffer);
    }
}
