using K.DoubleScreenModule.Models;
using System.Collections.Generic;
using Xunit;

namespace K.Tests
{
    /// <summary>
    /// K.DoubleScreenModule: the customer display's rows are plain auto-properties that PropertyChanged.Fody
    /// weaves; without the weaving the second screen would never show a changed line.
    /// </summary>
    public class DoubleScreenTests
    {
        [Fact]
        public void ItemInfo_SettingAProperty_NotifiesTheScreenOnceWithItsName()
        {
            var item = new ItemInfo();
            var changed = new List<string>();
            item.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            item.Qty = "2";
            item.IsCheck = true;
            item.IsCheck = true;

            Assert.Equal(new[] { "Qty", "IsCheck" }, changed);
        }
    }
}
