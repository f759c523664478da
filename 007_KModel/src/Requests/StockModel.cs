namespace K.Model.Requests
{
    /// <summary>
    /// code selects the item whose stock is asked for.
    /// </summary>
    public class StockModel
    {
        //代码
        public string code { get; set; }

        //token标识
        public string token { get; set; }
    }
}
