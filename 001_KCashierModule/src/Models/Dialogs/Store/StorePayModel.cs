/*
 * Plain record with only string fields for an item line: type, name, price, quantity, amount,
 * mark, refund flag, selection mode and code. Setting them raises no change notifications, so
 * bound views are not refreshed.
 */
namespace K.CashierModule.Models.Dialogs.Store
{
    public class StorePayModel
    {
        public string type { set; get; }
        public string name { set; get; }
        public string MyProperty { set; get; }
        public string price { set; get; }
        public string qty { set; get; }
        public string amt { set; get; }
        public string mark { set; get; }
        public string is_refund { set; get; }
        public string select_mode { set; get; }
        public string code { set; get; }
    }
}
