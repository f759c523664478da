// Stand-in for possrv.win32 (see Program.cs): take-out orders from delivery platforms.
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
        /// <summary>外卖订单；不接的成员返回 null</summary>
        static Response<object> TakeOut(string name, JObject q)
        {
            return null;
        }
    }
}
