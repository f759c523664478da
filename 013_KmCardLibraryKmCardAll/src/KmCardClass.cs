using System;
using System.IO;

namespace Km_CardLibrary.KmCardAll
{
    /// <summary>
    /// 读卡器接口基类：各型号读卡器子类实现初始化、读写卡、改密、退出等操作
    /// </summary>
    public abstract class KmCardClass
    {
        /// <summary>
        /// 设备句柄，未打开时为 -1
        /// </summary>
        public int IcDev { get; set; } = -1;

        /// <summary>
        /// 设备状态（0 为未插卡）
        /// </summary>
        public int DevStatus { get; set; }

        /// <summary>
        /// M1 卡序列号
        /// </summary>
        public int M1Snr { get; set; }

        #region 初始化
        /// <summary> 初始化卡的端口
        /// </summary>
        public abstract bool InitCard(KmCardParm CardParm);

        /// <summary> 第一次使用：初始化卡的端口
        /// </summary>
        public abstract bool FirstInitCard(KmCardParm CardParm);
        #endregion

        #region 操作
        /// <summary> 读卡
        /// </summary>
        public abstract bool ReadCard(KmCardParm CardParm);

        /// <summary> 写卡
        /// </summary>
        public abstract bool WriteCard(KmCardParm CardParm);

        /// <summary> 修改卡密码
        /// </summary>
        public abstract bool ChangeKey(KmCardParm CardParm, string pwd = null);

        /// <summary> 清除卡信息
        /// </summary>
        public abstract bool ClearCard(KmCardParm CardParm);

        /// <summary> 恢复卡到初始化状态
        /// </summary>
        public abstract bool RenewCard(KmCardParm CardParm);
        #endregion

        #region 操作设备
        /// <summary> 退出端口
        /// </summary>
        public abstract bool ExitCard(KmCardParm CardParm);

        /// <summary> 蜂鸣
        /// </summary>
        public abstract bool BeepCard(KmCardParm CardParm);

        /// <summary> 检查密码
        /// </summary>
        public abstract bool CheckPwd(KmCardParm CardParm);

        /// <summary> 串口号：com1 为 0，com2 为 1 ……，无法识别时为 -1
        /// </summary>
        public int GetCom(string cscCom)
        {
            int com;
            if (!string.IsNullOrEmpty(cscCom) && int.TryParse(cscCom.ToLower().Replace("com", ""), out com) && com > 0)
            {
                return com - 1;
            }
            return -1;
        }

        /// <summary> 检查动态库文件是否存在
        /// </summary>
        public bool CheckDll(string dllFile)
        {
            return File.Exists(dllFile.Replace('\\', Path.DirectorySeparatorChar));
        }
        #endregion
    }
}
