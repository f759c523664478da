/*
 * Plain data for one row operation, with ids, card number, type, name, shortcut and invoice
 * message; it raises no change notices.
 */
using K.Core.Models;
using System.Windows;

namespace K.CashierModule.Models.Dialogs.OrderInquiry
{
    public class OrderInquiryOper
    {
        public string Id { set; get; }

        public string OrderId { set; get; }

        public string VipNo { set; get; }
       
        public string Type { set; get; }

        public string Name { set; get; }

        public string ShortKey { set; get; }

        public string PrintInvoiceMsg { set; get; }
    }
}
