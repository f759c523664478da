namespace K.Model.Requests
{
    /// <summary>
    /// Settlement request; date and is_print are text.
    /// </summary>
    public class SettlementModel
    {
        //token标识
        public string token { get; set; }

        //操作标识
        public string operate { get; set; }

        //日期
        public string date { get; set; }

        //是否打印
        public string is_print { get; set; }
    }
}
