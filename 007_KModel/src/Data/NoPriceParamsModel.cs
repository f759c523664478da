/*
 * Plain settable holder for four string fields, Code, Weight, InPrice and InOperateNo, plus an
 * untyped Item object.
 */
namespace K.Model.Data
{
    public class NoPriceParamsModel
    {
        public string Code { get; set; }
        public string Weight { get; set; }
        public string InPrice { get; set; }
        public string InOperateNo { get; set; }
        public object Item { get; set; }
    }
}
