// Stand-in for possrv.win32 (see Program.cs): shift and daily settlement, duty date, pay-in, store revenue and expenditure, batch inventory.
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
        /// <summary>交班与日结、营业日、缴款、门店收支、批次盘点；不接的成员返回 null</summary>
        static Response<object> Shift(string name, JObject q)
        {
            return null;
        }
    }
}
