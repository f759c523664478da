/*
 * Carries a set of identifier and description strings as public auto-properties, with no logic of
 * its own. It does not derive from BaseModel, so assignments raise no change notification, and
 * nothing is validated or defaulted; each property stays null until set.
 */
namespace K.CashierModule.Models
{
    public  class XddModel
    {
        public string custId { get; set; }

        public string custTypeId { get; set; }

        public string erpVersion { get; set; }

        public string erpProductType { get; set; }

        public string merchantID { get; set; }

        public string erpMerchantDesc { get; set; }

        public string erpShopId { get; set; }

        public string erpShopDesc { get; set; }

        public string erpShopType { get; set; }

        public string posId { get; set; }

        public string erpClientType { get; set; }

        public string posType { get; set; }

        public string merchantCustId { get; set; }

        public string erpXqShopId { get; set; }

        public string erpCashierId { get; set; }

        public string erpCashierName { get; set; }

        public string posUrl { get; set; }
    }
}
