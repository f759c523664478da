// Stand-in for possrv.win32 (see Program.cs): the sale screen: goods tabs, preset and hot goods, cart rows, whole-order discount, weighing, AI, gives.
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
        /// <summary>销售：商品分类、预设与热销商品、购物车行、整单折扣、称重、AI、赠品；不接的成员返回 null</summary>
        static Response<object> Sale(string name, JObject q)
        {
            return null;
        }
    }
}
