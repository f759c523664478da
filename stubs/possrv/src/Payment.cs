// Stand-in for possrv.win32 (see Program.cs): payment: pre-pay, vouchers, gift coupons, custom pay ways, bank card, devices.
using K.Model.Requests;
using K.Model.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PosSrv
{
    internal static partial class Program
    {
        /// <summary>支付：预付、代金券、礼券、自定义支付、银行卡、外设；不接的成员返回 null</summary>
        static Response<object> Payment(string name, JObject q)
        {
            return null;
        }
    }
}
