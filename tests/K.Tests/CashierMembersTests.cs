using K.Controls.Controls.Helper;
using Xunit;

namespace K.Tests
{
    /// <summary>
    /// K.CashierModule, members: the repayment amount a cashier may type on the debt screens
    /// (VipDebtRepaymentView and VipDebtPendingView check each keystroke with ValidatorHelper).
    /// </summary>
    public class CashierMembersTests
    {
        [Theory]
        [InlineData("0", true)]
        [InlineData("12.", true)]
        [InlineData("99999999.99", true)]
        [InlineData("100000000", false)]
        [InlineData("1.234", false)]
        [InlineData("-5", false)]
        [InlineData(".5", false)]
        [InlineData("", false)]
        public void RepaymentAmountStaysBelowOneHundredMillionWithTwoDecimals(string typed, bool accepted)
        {
            Assert.Equal(accepted, ValidatorHelper.ValidateDecimal_100Million(typed));
        }
    }
}
