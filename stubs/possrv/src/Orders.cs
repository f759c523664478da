// Stand-in for possrv.win32 (see Program.cs): refund by lines, exchange, order inquiry, reprint, upload.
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
        /// <summary>退货、换货、订单查询、补打、上传；不接的成员返回 null</summary>
        static Response<object> Orders(string name, JObject q)
        {
            return null;
        }
    }
}
