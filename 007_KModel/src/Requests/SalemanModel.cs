/*
 * Request for a salesperson by employee code, with a token.
 */
namespace K.Model.Requests
{
    public class SalemanModel
    {
        //token标识
        public string token { get; set; }

        //员工编码
        public string code { get; set; }
    }
}
