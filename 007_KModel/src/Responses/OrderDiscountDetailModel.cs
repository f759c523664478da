/*
 * Nests order discounts in two levels: each summary has a name and total amount, and lists detail
 * entries that carry their own names and amounts.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class OrderDiscountDetailModel
    {
        public List<DiscountSum> discount_sum { get; set; }
    }

    public class DiscountSum
    {
        public string sum_name { get; set; }
        public string sum_amount { get; set; }
        public List<DiscountDetail> discount_detail { get; set; }
    }

    public class DiscountDetail
    {
        public string detail_name { get; set; }
        public string detail_amount { get; set; }
    }
}
