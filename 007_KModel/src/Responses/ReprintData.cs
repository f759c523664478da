/*
 * Response shapes for reprinting. One holds a list of past orders or a single order, together with
 * the reprint day limit and its info text. Three small wrappers carry a prints payload typed
 * object, so any JSON print layout passes through unchanged.
 */
using System;
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class ReprintDataModel
    {
        public List<ReprintOrdersModel> orders { get; set; }
        public ReprintOrderModel order { get; set; }
        public string reprint_max_days { get; set; }
        public string reprint_max_days_info { get; set; }
    }

    public class ReprintGiftCouponDataModel
    {
        public Object prints { get; set; }
    }

    public class ReprintExChangeOrderDataModel
    {
        public Object prints { get; set; }
    }

    public class ReprintRefundCardDataModel
    {
        public Object prints { get; set; }
    }
}
