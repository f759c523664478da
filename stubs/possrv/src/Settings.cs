// Stand-in for possrv.win32 (see Program.cs): settings pages: stored and read back.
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
        /// <summary>设置：保存与读回；不接的成员返回 null</summary>
        static Response<object> Settings(string name, JObject q)
        {
            return null;
        }
    }
}
