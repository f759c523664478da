// Stand-in for the outside USB-HID printer library libUsbContorl: no HID printer here, so none is found.
using System.Collections.Generic;

namespace libUsbContorl
{
    /// <summary>
    /// USB-HID 打印机查找
    /// </summary>
    public class UsbOperation
    {
        /// <summary>
        /// 找到的打印机设备路径
        /// </summary>
        public List<string> mCurrentDevicePath { get; } = new List<string>();

        /// <summary>
        /// 查找 USB-HID 打印机，找到时 mCurrentDevicePath 有其路径
        /// </summary>
        public bool FindUSBPrinter()
        {
            mCurrentDevicePath.Clear();
            return false;
        }
    }
}
