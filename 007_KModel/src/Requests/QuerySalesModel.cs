/*
 * Request for a salesperson by employee id, with a token.
 */
namespace K.Model.Requests
{
    public class QuerySalesModel
    {
        //员工ID
        public string id { get; set; }
        //token标识
        public string token { get; set; }
    }
}
