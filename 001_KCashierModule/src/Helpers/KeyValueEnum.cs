/*
 * Maps scanned characters to virtual key codes stored as bytes. For letters and digits, each value
 * equals the character's uppercase ASCII code, so 'A' is 65 and '7' is 55.
 */
namespace K.CashierModule.Helpers
{
    /// <summary>
    /// 虚拟键码（VB 常量名），DeviceHelper 按名称 "vbKey" + 字符 把扫码字符换成按键
    /// </summary>
    public enum KeyValueEnum : byte
    {
        vbKeyA = 65,
        vbKeyB = 66,
        vbKeyC = 67,
        vbKeyD = 68,
        vbKeyE = 69,
        vbKeyF = 70,
        vbKeyG = 71,
        vbKeyH = 72,
        vbKeyI = 73,
        vbKeyJ = 74,
        vbKeyK = 75,
        vbKeyL = 76,
        vbKeyM = 77,
        vbKeyN = 78,
        vbKeyO = 79,
        vbKeyP = 80,
        vbKeyQ = 81,
        vbKeyR = 82,
        vbKeyS = 83,
        vbKeyT = 84,
        vbKeyU = 85,
        vbKeyV = 86,
        vbKeyW = 87,
        vbKeyX = 88,
        vbKeyY = 89,
        vbKeyZ = 90,
        /// <summary>
        /// The digits come after the letters here, but their codes are lower: 48 to 57.
        /// </summary>
        vbKey0 = 48,
        vbKey1 = 49,
        vbKey2 = 50,
        vbKey3 = 51,
        vbKey4 = 52,
        vbKey5 = 53,
        vbKey6 = 54,
        vbKey7 = 55,
        vbKey8 = 56,
        vbKey9 = 57,
        /// <summary>
        /// 小键盘小数点
        /// </summary>
        vbKeyDecimal = 110,
    }
}
