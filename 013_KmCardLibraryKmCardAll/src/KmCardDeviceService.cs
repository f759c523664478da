using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using K.Model.Responses;
using K.Service;

namespace Km_CardLibrary.KmCardAll
{
    /// <summary>
    /// IC卡读卡器服务：按设置的读卡器型号（CscSup / CardType）选接口子类，经它打开设备、读写卡
    /// </summary>
    public class KmCardDeviceService : ICardDeviceService
    {
        private readonly object _lock = new object();

        private Dictionary<string, string> _args = new Dictionary<string, string>();

        /// <summary>
        /// 已打开的读卡器
        /// </summary>
        private KmCardClass _card;

        private KmCardParm _parm;

        /// <summary>
        /// 每次中断加一，读卡回调只在未被中断时返回
        /// </summary>
        private int _readVersion;

        /// <summary>
        /// SetupCard 已报告设备连接
        /// </summary>
        private bool _setupConnected;

        /// <summary>
        /// 打开设备失败的原因
        /// </summary>
        public string OpenErrorMsg { get; set; } = "";

        /// <summary>
        /// 型号名形如 "明华M1-U100&amp;*KmCardMHrdu100"：&amp;* 前为显示名，后为接口类名，两者都可用来选型
        /// </summary>
        private static KmCardClass CreateCard(string cardType)
        {
            if (string.IsNullOrEmpty(cardType))
            {
                return null;
            }
            if (cardType == KmCardMHrdu100.CardType || KmCardMHrdu100.CardType.Split(new[] { "&*" }, StringSplitOptions.None)[0] == cardType
                || cardType.EndsWith(nameof(KmCardMHrdu100)))
            {
                return new KmCardMHrdu100();
            }
            return null;
        }

        private string Arg(string key, string key2)
        {
            string value;
            if (_args.TryGetValue(key, out value) && !string.IsNullOrEmpty(value))
            {
                return value;
            }
            if (_args.TryGetValue(key2, out value) && !string.IsNullOrEmpty(value))
            {
                return value;
            }
            return null;
        }

        private KmCardParm CreateParm(string operType)
        {
            return new KmCardParm
            {
                CscCom = Arg("CscCom", "CardCom") ?? "usb",
                SysDir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/'),
                OperType = operType
            };
        }

        public Dictionary<string, string> GetDefaultArgs(string deviceType)
        {
            var args = new Dictionary<string, string>();
            if (CreateCard(deviceType) != null)
            {
                args.Add("CardCom", "usb");
                args.Add("CardTrack", "");
            }
            return args;
        }

        public void Init(Dictionary<string, string> args)
        {
            lock (_lock)
            {
                _args = args ?? new Dictionary<string, string>();
                _setupConnected = false;
            }
        }

        /// <summary>
        /// 检测设备：读卡器应答后先返回 RetCode "1"（已连接），再次调用返回 "0"（可打开）；设备不应答返回 "2"
        /// </summary>
        public object SetupCard(Dictionary<string, string> args)
        {
            if (args != null)
            {
                Init(args);
            }
            lock (_lock)
            {
                var card = CreateCard(Arg("CscSup", "CardType"));
                var parm = CreateParm("InitCardTest");
                if (card == null)
                {
                    return new CardResultDataModel { RetCode = "2", OperType = parm.OperType, Message = "未设置读卡器型号" };
                }
                var ok = card.InitCard(parm);
                card.ExitCard(parm);
                if (!ok)
                {
                    _setupConnected = false;
                    return new CardResultDataModel { RetCode = "2", OperType = parm.OperType, Message = parm.Message };
                }
                var retCode = _setupConnected ? "0" : "1";
                _setupConnected = !_setupConnected;
                return new CardResultDataModel { RetCode = retCode, OperType = parm.OperType, Message = parm.Message };
            }
        }

        public void Open()
        {
            lock (_lock)
            {
                CloseCard();
                var cardType = Arg("CscSup", "CardType");
                var card = CreateCard(cardType);
                if (card == null)
                {
                    OpenErrorMsg = "不支持的读卡器型号:" + cardType;
                    return;
                }
                var parm = CreateParm("InitCardTest");
                if (!card.InitCard(parm))
                {
                    OpenErrorMsg = parm.Message;
                    card.ExitCard(parm);
                    return;
                }
                OpenErrorMsg = "";
                _card = card;
                _parm = parm;
            }
        }

        public void Close()
        {
            BreakOperate();
            lock (_lock)
            {
                CloseCard();
            }
        }

        private void CloseCard()
        {
            _card?.ExitCard(_parm);
            _card = null;
            _parm = null;
        }

        /// <summary>
        /// 设备是否已打开（打开的设备在外部程序占用端口前需关闭）
        /// </summary>
        public bool OpenAfter()
        {
            lock (_lock)
            {
                return _card != null;
            }
        }

        /// <summary>
        /// 中断读卡；返回已设置型号但设备处于关闭状态（需重新打开）
        /// </summary>
        public bool CloseAfter()
        {
            BreakOperate();
            lock (_lock)
            {
                return _card == null && Arg("CscSup", "CardType") != null;
            }
        }

        /// <summary>
        /// 中断读卡；返回设备是否已打开（需复位）
        /// </summary>
        public bool ReadAfter()
        {
            BreakOperate();
            return OpenAfter();
        }

        /// <summary>
        /// 读卡，回调中 result 为卡号，失败时 result 为空、message 为原因
        /// </summary>
        public void Read(Action<Dictionary<string, string>> callback)
        {
            var version = _readVersion;
            Task.Factory.StartNew(() =>
            {
                var result = new Dictionary<string, string>();
                lock (_lock)
                {
                    if (_card == null)
                    {
                        result.Add("result", "");
                        result.Add("message", string.IsNullOrEmpty(OpenErrorMsg) ? "读卡器未打开" : OpenErrorMsg);
                    }
                    else
                    {
                        _parm.OperType = "ReadCard";
                        if (_card.ReadCard(_parm))
                        {
                            result.Add("result", _parm.OutValule.Trim());
                        }
                        else
                        {
                            result.Add("result", "");
                            result.Add("message", _parm.Message);
                        }
                    }
                }
                if (version == _readVersion)
                {
                    callback?.Invoke(result);
                }
            });
        }

        /// <summary>
        /// 写卡号，失败时 msg 为原因
        /// </summary>
        public bool Write(string cardNo, ref string msg)
        {
            lock (_lock)
            {
                if (_card == null)
                {
                    msg = string.IsNullOrEmpty(OpenErrorMsg) ? "读卡器未打开" : OpenErrorMsg;
                    return false;
                }
                _parm.OperType = "WriteCard";
                _parm.InputValule = cardNo ?? "";
                var ok = _card.WriteCard(_parm);
                msg = ok ? "" : _parm.Message;
                _card.ExitCard(_parm);
                return ok;
            }
        }

        /// <summary>
        /// 清除卡数据并恢复出厂密码
        /// </summary>
        public void RestCard()
        {
            lock (_lock)
            {
                if (_card == null)
                {
                    return;
                }
                _parm.OperType = "RenewCard";
                _card.RenewCard(_parm);
                _card.ExitCard(_parm);
            }
        }

        public void BreakOperate()
        {
            Interlocked.Increment(ref _readVersion);
        }
    }
}
