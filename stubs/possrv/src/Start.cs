// Stand-in for possrv.win32 (see Program.cs): start data, workbench functions, hot keys, about, heartbeat and upgrade, members that only report back.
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
        /// <summary>启动、工作台、热键、关于、升级与只回报的成员；不接的成员返回 null</summary>
        static Response<object> Start(string name, JObject q)
        {
            return null;
        }
    }
}
