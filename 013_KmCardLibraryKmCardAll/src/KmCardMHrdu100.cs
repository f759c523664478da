/*
 * Implements the KmCardClass operations for an SLE4442 contact-card reader by calling native
 * reader functions through P/Invoke. InitCard opens the device over a serial port or USB, keeping
 * the handle in IcDev and the reader status in DevStatus. When CardParm.CheckPwd is set, it also
 * checks the card type, the error counter and the 3-byte security code. The other operations call
 * it first and then work on the handle it leaves open. ReadCard and WriteCard move text to and
 * from card memory at offset 32, and ExitCard closes the handle and resets the shared state.
 * Outcomes and error text come back through CardParm.Message and OutValule instead of exceptions.
 */
using System;
using System.Data;
using System.Text;
using System.Linq;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Km_CardLibrary.KmCardAll
{
    //用来创建明华接口子类
    #region 明华USB_RD直接模式1100接口
    /// <summary>
    /// 明华USB_RD直接模式1100接口
    /// </summary>
    public class KmCardMHrdu100 : KmCardClass
    {
        /// <summary>
        /// Pairs a display label with the class name, separated by "&amp;*".
        /// </summary>
        public static string CardType = @"明华M1-U100&*KmCardMHrdu100";
        #region 接口
        /// <summary>
        /// Unlike every other entry point here, this serial-port opener is public and is bound to
        /// Mwrf32_U100.dll instead of mwsrdu100_km.dll.
        /// </summary>
        [DllImport("Mwrf32_U100.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int ic_init(Int32 icdev, Int32 blocknr);
        [DllImport("mwsrdu100_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int ic_usbinit();
        [DllImport("mwsrdu100_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 ic_exit(Int32 icdev);
        [DllImport("mwsrdu100_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 srd_ver(Int32 icdev, Int32 len, Byte[] ver);
        [DllImport("mwsrdu100_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 get_status(Int32 icdev, ref Int16 number);
        [DllImport("mwsrdu100_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 dv_beep(Int32 icdev, Int16 time);
        [DllImport("mwsrdu100_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 chk_4442(Int32 icdev);
        [DllImport("mwsrdu100_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 rsct_4442(Int32 icdev, ref Int16 counter);
        [DllImport("mwsrdu100_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 swr_4442(Int32 icdev, Int16 offset, Int16 len, Byte[] w_string);
        [DllImport("mwsrdu100_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 srd_4442(Int32 icdev, Int16 offset, Int16 len, Byte[] r_string);

        [DllImport("mwsrdu100_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 csc_4442(Int32 icdev, Int16 len, Byte[] p_string);
        [DllImport("mwsrdu100_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 wsc_4442(Int32 icdev, Int16 len, Byte[] p_string);
        [DllImport("mwsrdu100_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 rsc_4442(Int32 icdev, Int16 len, Byte[] p_string);

        [DllImport("mwsrdu100_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 asc_hex(Byte[] asc, Byte[] hex, int length);
        [DllImport("mwsrdu100_km.dll", CallingConvention = CallingConvention.StdCall/*调用强制为stdcall*/, ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 hex_asc(Byte[] hex, Byte[] asc, int length);
        // 复位SLE4428/SLE4442(社保卡)，醒卡、对于4442，第一次醒卡前清0错误计数器
        [DllImport("mwsrdu100_km.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 sam_slt_reset(Int32 icdev, Byte cardSet, ref Int16 len, Byte[] receive_data);
        // CPU卡通讯处理，接触式CPU卡通讯
        [DllImport("mwsrdu100_km.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 sam_slt_protocol(Int32 icdev, Byte CardType, Int16 sLen, Byte[] send_cmd, ref Int16 rLen, Byte[] receive_data);
        #endregion

        #region 初始化

        /// <summary> 初始化卡的端口
        /// </summary>
        public override bool InitCard(KmCardParm CardParm)
        {
            // ret only turns false in the catch block; every other failure returns early with
            // CardParm.Message set.
            bool ret = true;
            int iRet = -1;
            try
            {
                // The library file is checked before any native call, so a missing DLL gives a
                // readable message instead of a load exception.
                if (!CheckDll(CardParm.SysDir + "\\mwsrdu100_km.dll"))
                {
                    CardParm.Message = @"请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwsrdu100_km.dll";
                    return false;
                }
                // A handle left open by an earlier call is closed first, so each InitCard starts
                // from a newly opened device.
                if (IcDev > 0)
                {
                    ExitCard(CardParm);
                }
                else
                {
                    IcDev = -1;
                }
                // The match is case-sensitive: only a lowercase "com" selects the serial path, and
                // anything else, including "COM3", opens the USB reader.
                if (CardParm.CscCom.Contains("com"))
                {
                    // 打开串口设备
                    IcDev = ic_init(GetCom(CardParm.CscCom), CardParm.BoundRate);
                }
                else
                {
                    // 打开USB设备
                    IcDev = ic_usbinit();
                }
                // Both open calls report failure as zero or a negative value; only a positive
                // handle is kept.
                if (IcDev <= 0)
                {
                    CardParm.Message = "初始化端口失败！";
                    return false;
                }
                Int16 iDevStatus = 0;
                iRet = get_status(IcDev, ref iDevStatus);
                // DevStatus is stored before the return code is checked, so it holds whatever
                // get_status wrote even when the call fails. Zero is later read as "no card
                // inserted".
                DevStatus = iDevStatus;
                if (iRet != 0)
                {
                    CardParm.Message = "检测设备当前状态失败" + iRet.ToString();
                    return false;
                }
                // Without CheckPwd, a successful open and status read is all InitCard does.
                if (CardParm.CheckPwd)
                {
                    if (DevStatus == 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        return false;
                    }
                    // A nonzero result means the inserted card is not recognised as an SLE4442,
                    // and nothing further is sent to it.
                    iRet = chk_4442(IcDev);
                    if (iRet != 0)
                    {
                        CardParm.Message = "检查卡型失败!";
                        return false;
                    }
                    // Reading needs no security code, so the card's error counter and password are
                    // only touched for other operation types.
                    if (CardParm.OperType != "ReadCard")
                    {
                        Int16 counter = 0;
                        // The counter holds the attempts still left; at zero the card is locked
                        // and a verification would be pointless.
                        iRet = rsct_4442(IcDev, ref counter);
                        if (iRet != 0)
                        {
                            CardParm.Message = @"无效的卡!";
                            return false;
                        }
                        if (counter == 0)
                        {
                            CardParm.Message = @"此卡操作错误3次,已被锁定,不能再使用!";
                            return false;
                        }
                        byte[] sendchar = new byte[4];
                        byte[] buffer = System.Text.Encoding.Default.GetBytes(CardParm.PassWord);
                        // In plan "1" the password's raw bytes are sent, except for the factory
                        // string "ffffff", which is converted from hex text by asc_hex. Every
                        // other plan always converts from hex text. Only the first 3 bytes are
                        // passed to csc_4442 in either case.
                        if (CardParm.ReadPlan == "1")
                        {
                            if (CardParm.PassWord == "ffffff")
                            {
                                asc_hex(buffer, sendchar, 3);
                            }
                            else
                            {
                                sendchar = buffer;
                            }
                        }
                        else
                        {
                            asc_hex(buffer, sendchar, buffer.Length);
                        }
                        iRet = csc_4442(IcDev, 3, sendchar);
                        if (iRet != 0)
                        {
                            // After a failed verification the counter is read again to tell the
                            // user how many attempts remain.
                            counter = 0;
                            iRet = rsct_4442(IcDev, ref counter);
                            if (iRet != 0)
                            {
                                CardParm.Message = @"客户库密码校验错误，无效的卡!";
                                return false;
                            }
                            if (counter == 0)
                            {
                                CardParm.Message = @"客户库密码校验错误，此卡操作错误3次,已被锁定,不能再使用!";
                                return false;
                            }
                            // Worked example: a counter of 2 after the failure gives "[1]",
                            // meaning one wrong attempt so far out of three.
                            CardParm.Message = @"客户库密码校验错误，此卡操作错误[" + (3 - counter).ToString() + "]次,超过3次将被锁定,不能再使用!";
                            return false;
                        }
                    }
                }
            }
            catch
            {
                CardParm.Message = @"设备初始化失败,发生异常!";
                ret = false;
            }
            if (ret)
            {

                // Success is signalled with a beep only for these three operation types. ReadCard
                // beeps on its own after reading.
                if (CardParm.OperType == @"InitCardTest" ||
                    CardParm.OperType == @"CheckPwd" ||
                    CardParm.OperType == @"CscPwd")
                {
                    BeepCard(CardParm);
                }
            }
            return ret;
        }

        /// <summary> 第一次使用：初始化卡的端口缺省密码为 ffffff
        /// </summary>
        public override bool FirstInitCard(KmCardParm CardParm)
        {
            // Unlike InitCard, this path always requires an inserted card and always verifies a
            // security code, whatever CheckPwd and OperType are.
            bool ret = true;
            int iRet = -1;
            try
            {
                if (!CheckDll(CardParm.SysDir + "\\mwsrdu100_km.dll"))
                {
                    CardParm.Message = @"请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwsrdu100_km.dll";
                    return false;
                }
                if (IcDev > 0)
                {
                    ExitCard(CardParm);
                }
                else
                {
                    IcDev = -1;
                }
                if (CardParm.CscCom.Contains("com"))
                {
                    // 打开串口设备
                    IcDev = ic_init(GetCom(CardParm.CscCom), CardParm.BoundRate);
                }
                else
                {
                    // 打开USB设备
                    IcDev = ic_usbinit();
                }
                if (IcDev <= 0)
                {
                    CardParm.Message = "初始化端口失败！";
                    return false;
                }
                Int16 iDevStatus = 0;
                iRet = get_status(IcDev, ref iDevStatus);
                DevStatus = iDevStatus;
                if (iRet != 0)
                {
                    CardParm.Message = "检测设备当前状态失败" + iRet.ToString();
                    return false;
                }
                if (DevStatus == 0)
                {
                    CardParm.Message = "请插卡后再执行此操作！";
                    return false;
                }
                iRet = chk_4442(IcDev);
                if (iRet != 0)
                {
                    CardParm.Message = "检查卡型失败!";
                    return false;
                }
                Int16 counter = 0;
                iRet = rsct_4442(IcDev, ref counter);
                if (iRet != 0)
                {
                    CardParm.Message = @"无效的卡!";
                    return false;
                }
                if (counter == 0)
                {
                    CardParm.Message = @"此卡操作错误3次,已被锁定,不能再使用!";
                    return false;
                }
                byte[] sendchar = new byte[4];
                // The factory code is tried first, so a blank card can be handed over to the
                // customer password.
                byte[] buffer = System.Text.Encoding.Default.GetBytes(@"ffffff");
                if (CardParm.ReadPlan == "1")
                {
                    // In plan "1" the factory string is always hex-converted here, matching the
                    // "ffffff" special case in InitCard and ChangeKey.
                    asc_hex(buffer, sendchar, 3);
                }
                else
                {
                    asc_hex(buffer, sendchar, buffer.Length);
                }
                iRet = csc_4442(IcDev, 3, sendchar);
                // If the factory code is rejected, the card is assumed to be personalised already
                // and the customer password is tried. Each rejection costs one attempt on the card
                // counter, so this path can use up two attempts in one call.
                if (iRet != 0)
                {
                    sendchar = new byte[4];
                    buffer = System.Text.Encoding.Default.GetBytes(CardParm.PassWord);
                    if (CardParm.ReadPlan == "1")
                    {
                        sendchar = buffer;
                    }
                    else
                    {
                        asc_hex(buffer, sendchar, buffer.Length);
                    }
                    iRet = csc_4442(IcDev, 3, sendchar);
                    if (iRet != 0)
                    {
                        counter = 0;
                        iRet = rsct_4442(IcDev, ref counter);
                        if (iRet != 0)
                        {
                            CardParm.Message = @"客户库密码和出厂密码都校验错误，无效的卡!";
                            return false;
                        }
                        if (counter == 0)
                        {
                            CardParm.Message = @"客户库密码和出厂密码都校验错误，此卡操作错误3次,已被锁定,不能再使用!";
                            return false;
                        }
                        CardParm.Message = @"客户库密码和出厂密码都校验错误，此卡操作错误[" + (3 - counter).ToString() + "]次,超过3次将被锁定,不能再使用!";
                        return false;
                    }
                }
                else
                {
                    // The factory code was accepted, so the verified session is used at once to
                    // write CardParm.PassWord as the new code. A card that already carries the
                    // customer code is left unchanged.
                    if (!ChangeKey(CardParm))
                    {
                        CardParm.Message = @"出厂密码校验成功，修改客户库密码错误!";
                        return false;
                    }
                }
            }
            catch
            {
                CardParm.Message = @"设备初始化失败,发生异常!";
                ret = false;
            }
            return ret;
        }
        #endregion

        #region 操作

        /// <summary> 读取明华U100 IC卡数据
        /// </summary>
        public override bool ReadCard(KmCardParm CardParm)
        {
            bool RetBool = true;
            // M1Snr is reset to zero on every read; nothing in this class sets it to another
            // value.
            int iM1Snr = 0;
            StringBuilder Info = new StringBuilder();
            M1Snr = iM1Snr;
            try
            {
                // Forcing CheckPwd makes InitCard check the inserted card and its type. When
                // OperType is "ReadCard", the password itself is not verified.
                CardParm.CheckPwd = true;
                if (InitCard(CardParm))
                {
                    byte[] Buffer = new byte[64];
                    //读SLE4442 位移32 长度64

                    Int16 iRet = srd_4442(IcDev, 32, 64, Buffer);
                    if (iRet != 0)
                    {
                        CardParm.Message = @"读卡信息错误！";
                        RetBool = false;
                    }
                    else
                    {
                        // Bytes are decoded with the system default code page, the same encoding
                        // WriteCard uses. The loop then copies the decoded string into Info one
                        // character at a time.
                        string Temp = System.Text.Encoding.Default.GetString(Buffer);
                        for (int i = 0; i < Temp.Length; i++)
                        {
                            string tem = Temp.Substring(i, 1);
                            Info.Append(tem);
                        }
                        BeepCard(CardParm);
                    }
                }
                else
                {
                    CardParm.CheckPwd = false;
                    RetBool = false;
                }
            }
            catch
            {
                CardParm.CheckPwd = false;
                CardParm.Message = @"读卡发生异常！";
                RetBool = false;
            }
            // The device is closed on every path, success or failure, so a read never leaves a
            // handle open.
            ExitCard(CardParm);
            if (RetBool)
            {
                // Every uppercase 'F' in the text becomes a space; lowercase 'f' is kept.
                CardParm.OutValule = Info.ToString().Replace('F', ' ');
            }
            else
            {
                CardParm.OutValule = "";
            }
            return RetBool;
        }
        /// <summary> 写入明华USB_RD直接模式1100卡
        /// </summary>
        public override bool WriteCard(KmCardParm CardParm)
        {
            bool RetBool = true;
            // Empty input is rejected before the device is opened.
            if (CardParm.InputValule.Length <= 0)
            {
                CardParm.Message = @"写卡内容为空，请核对！";
                return false;
            }
            // Padding to 48 characters makes the byte buffer at least 48 bytes long for the
            // fixed-length write. Longer input is not trimmed, but only the first 48 bytes are
            // written.
            if (CardParm.InputValule.Length < 48)
            {
                CardParm.InputValule = CardParm.InputValule.PadRight(48, ' ');
            }
            try
            {
                // InitCard verifies the security code first unless OperType is "ReadCard". The
                // SLE4442 accepts writes only after a successful verification.
                CardParm.CheckPwd = true;
                if (InitCard(CardParm))
                {
                    //写SLE4442 位移32 长度48
                    byte[] Buffer = System.Text.Encoding.Default.GetBytes(CardParm.InputValule);
                    // Writes exactly 48 bytes at offset 32, whatever the length of the input.
                    Int16 iRet = swr_4442(IcDev, 32, 48, Buffer);
                    if (iRet != 0)
                    {
                        CardParm.Message = @"写卡失败！";
                        RetBool = false;
                    }
                }
                else
                {
                    CardParm.CheckPwd = false;
                    RetBool = false;
                }
            }
            catch
            {
                CardParm.CheckPwd = false;
                CardParm.Message = @"写卡调用异常!";
                RetBool = false;
            }
            // The beep runs whether the write succeeded or not, and the device handle is left open
            // afterwards. RenewCard relies on that open handle for its following ChangeKey.
            BeepCard(CardParm);
            return RetBool;
        }
        /// <summary> 修改IC卡密码
        /// </summary>
        public override bool ChangeKey(KmCardParm CardParm, string pwd = null)
        {
            bool RetBool = true;
            try
            {
                byte[] Buffer;
                byte[] sendchar = new byte[4];
                // 将密码传入缓冲区
                if (string.IsNullOrWhiteSpace(pwd))
                {
                    Buffer = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                }
                else
                {
                    Buffer = System.Text.Encoding.ASCII.GetBytes(pwd);
                }
                // The "ffffff" test looks only at the pwd argument. In plan "1" a factory string
                // coming from CardParm.PassWord is therefore sent as raw ASCII bytes.
                if (CardParm.ReadPlan == "1")
                {
                    if (pwd == "ffffff")
                    {
                        asc_hex(Buffer, sendchar, 3);
                    }
                    else
                    {
                        sendchar = Buffer;
                    }
                }
                else
                {
                    asc_hex(Buffer, sendchar, Buffer.Length);
                }
                // Writes the first 3 bytes of sendchar as the new security code.
                if (wsc_4442(IcDev, 3, sendchar) != 0)
                {
                    CardParm.Message = @"修改密码错误!";
                    return false;
                }
            }
            catch (Exception ex)
            {
                CardParm.Message = @"IC卡客户库密码写入异常!" + ex.Message;
                RetBool = false;
            }
            return RetBool;
        }

        /// <summary> 清除USB_RD直接模式1100卡信息
        /// </summary>
        public override bool ClearCard(KmCardParm CardParm)
        {
            // The 64 spaces are passed to WriteCard, which writes only the first 48 bytes from
            // offset 32.
            CardParm.InputValule = @"".PadRight(64);
            return WriteCard(CardParm);
        }
        /// <summary> 回复卡到初始化状态
        /// </summary>
        public override bool RenewCard(KmCardParm CardParm)
        {
            bool RetBool = true;
            try
            {
                // The && short-circuits: if clearing fails, the code is left unchanged. A
                // successful clear leaves the verified handle open for the factory code write.
                if (ClearCard(CardParm) && ChangeKey(CardParm, "ffffff"))
                {
                    RetBool = true;
                }
                else
                {
                    RetBool = false;
                }
            }
            catch (Exception ex)
            {
                CardParm.Message = @"恢复初始化发生异常!" + ex.Message;
                RetBool = false;
            }
            return RetBool;
        }

        #endregion

        #region 操作设备
        /// <summary> 退出端口
        /// </summary>
        public override bool ExitCard(KmCardParm CardParm)
        {
            // Always reports success. The native close is only attempted when a status query on
            // the handle succeeds.
            Int16 iDevStatus = 0;
            try
            {
                if (get_status(IcDev, ref iDevStatus) == 0)
                {
                    ic_exit(IcDev);
                }
            }
            catch
            {
            }
            // The shared state is reset even if the status query or close failed, so later calls
            // see no open device.
            DevStatus = 0;
            IcDev = -1;
            return true;
        }
        /// <summary> 蜂鸣
        /// </summary>
        public override bool BeepCard(KmCardParm CardParm)
        {
            // Uses whatever handle is current; the native result is ignored and true is always
            // returned.
            dv_beep(IcDev, 10);
            return true;
        }
        /// <summary> 检查密码读卡
        /// </summary>
        public override bool CheckPwd(KmCardParm CardParm)
        {
            bool RetBool = true;
            CardParm.CheckPwd = true;
            // The caller's password and CheckPwd flag are saved and restored around InitCard, so
            // the "CscPwd" substitution of the factory code does not leak out.
            string temp = CardParm.PassWord;
            if (CardParm.OperType == "CscPwd")
            {
                CardParm.PassWord = @"ffffff";
            }
            // On success the device stays open, because InitCard does not close it and neither
            // does this method.
            if (!InitCard(CardParm))
            {
                RetBool = false;
            }
            CardParm.PassWord = temp;
            CardParm.CheckPwd = false;
            return RetBool;
        }
        #endregion
    }
    #endregion
}
