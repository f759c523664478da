// Stand-in for possrv.win32 (see Program.cs): members: register, edit, cards, password, points, coupons, recharge plans, paid membership, debts.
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
        /// <summary>会员：注册、修改、卡、密码、积分、礼券、充值方案、付费会员、欠款；不接的成员返回 null</summary>
        static Response<object> Members(string name, JObject q)
        {
            return null;
        }
    }
}
