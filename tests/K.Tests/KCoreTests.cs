/*
 * Checks the static helpers in K.Core one at a time. The port test holds a TcpListener on the
 * first free port to show that the search moves past it. The string tests split cashier input and
 * round-trip text containing & and = through DialogParameters. The enum tests convert names to
 * IconTypes and read their descriptions. The UnionPay test sets GlobalClass.User before paying,
 * and the clock test drives the DateHelper singleton with server time strings.
 */
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.Tools;
using K.Model.Responses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace K.Tests
{
    /// <summary>
    /// K.Core 公共方法：端口选择、拆分、参数串转义、枚举转换、银联无终端、服务器时钟
    /// </summary>
    public class KCoreTests
    {
        #region 端口

        [Fact]
        public void FirstAvailablePort_SkipsPortInUse()
        {
            // The search starts at the given port and returns a port at or above it.
            int first = CommHelper.GetFirstAvailablePort(20000);
            Assert.True(first >= 20000);

            var listener = new TcpListener(IPAddress.Loopback, first);
            // Holding the port makes the same search return a higher one.
            listener.Start();
            try
            {
                int next = CommHelper.GetFirstAvailablePort(first);
                Assert.True(next > first);
            }
            finally
            {
                listener.Stop();
            }
        }

        #endregion

        #region 字符串

        [Fact]
        public void Split_OnEachSeparatorChar_GivesResetUserAndPassword()
        {
            // 与重置登录信息相同：收银发 用户#`密码，ShellView.Reset 取 [0] 为用户、[2] 为密码
            var arr = CommHelper.Split("admin#`p1", "#`");
            // Each character of the separator splits on its own, so '#' and '`' leave an empty
            // element between them.
            Assert.Equal(new[] { "admin", "", "p1" }, arr);

            Assert.Single(CommHelper.Split("admin", "#`"));
            Assert.Equal(new[] { "取消", "确定" }, CommHelper.Split("取消#确定", "#"));
        }

        [Fact]
        public void ExceptionString_SurvivesDialogParameters()
        {
            var items = new List<string> { "a&b", "c=d" };
            var json = JsonConvert.SerializeObject(items);

            // Passing true escapes & and = so the JSON can sit inside a query string. Passing
            // false restores them.
            var escaped = CommHelper.ReplaceOrRestoreExceptionString(json, true);
            Assert.DoesNotContain("&", escaped);
            Assert.DoesNotContain("=", escaped);

            // The escaped value sits between other pairs, and the pair after it must still parse.
            var p = new DialogParameters("title=t&itemlist=" + escaped + "&text=ok");
            var back = CommHelper.ReplaceOrRestoreExceptionString(p.GetValue<string>("itemlist"), false);
            Assert.Equal(json, back);
            Assert.Equal("ok", p.GetValue<string>("text"));
        }

        #endregion

        #region 枚举

        [Fact]
        public void ToEnum_KnownIgnoresCase_UnknownGivesDefault()
        {
            Assert.Equal(IconTypes.warn, EnumHelper.ToEnum<IconTypes>("warn"));
            Assert.Equal(IconTypes.success, EnumHelper.ToEnum<IconTypes>("Success"));
            // Unknown names, null and numeric strings all yield default(IconTypes) instead of
            // throwing.
            Assert.Equal(default(IconTypes), EnumHelper.ToEnum<IconTypes>("question"));
            Assert.Equal(default(IconTypes), EnumHelper.ToEnum<IconTypes>(null));
            Assert.Equal(default(IconTypes), EnumHelper.ToEnum<IconTypes>("7"));
        }

        [Fact]
        public void EnumDescription_IsIconPath()
        {
            // Description attributes hold pack URIs of the icon images.
            Assert.Equal("/K.WindowShell;component/Images/warn.png", EnumHelper.GetEnumDescription(IconTypes.warn));
        }

        #endregion

        #region 银联

        [Fact]
        public void UnionPay_WithoutTerminal_IsNotPaid()
        {
            // 与收银启动时相同：先按设置初始化银联，再发起支付；状态 1 才算付款成功
            GlobalClass.User = new UserModel { Branch_Code = "0001", user_id = "1001" };
            UnionPayHelper.UnionPayInit("0", "COM1", "0");
            var result = UnionPayHelper.UnionPayFunc("1", "10.00");
            Assert.NotEqual(1, result.Status);
            Assert.Equal(-1, result.Status);
            // A failure still fills Msg and FlowNo, so callers have text to show and a flow number
            // to record.
            Assert.False(string.IsNullOrEmpty(result.Msg));
            Assert.False(string.IsNullOrEmpty(result.FlowNo));
        }

        #endregion

        #region 时钟

        [Fact]
        public void DateHelper_FollowsServerTime_IgnoresBadTime()
        {
            var server = new DateTime(2024, 9, 24, 8, 30, 0);
            // Restart takes server time text and returns the current time based on it. The
            // one-minute window allows for time passing during the test.
            var now = DateHelper.Instance().Restart("2024-09-24 08:30:00");
            Assert.True(now >= server && now < server.AddMinutes(1));

            // Unparseable text keeps the previous server time in effect rather than resetting the
            // clock.
            var kept = DateHelper.Instance().Restart("not a time");
            Assert.True(kept >= server && kept < server.AddMinutes(1));
        }

        #endregion
    }
}
