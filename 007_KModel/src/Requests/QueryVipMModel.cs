/*
 * Member query by code with scene, operate, is_exact and code_type codes and an ic_amount change;
 * every field is a string.
 */
namespace K.Model.Requests
{
    public class QueryVipMModel
    {
        //token标识
        public string token { get; set; }

        //代码
        public string code { get; set; }

        //0
        public string scene { get; set; }

        //0
        public string operate { get; set; }

        //修改的数量
        public string ic_amount { get; set; }

        //0
        public string is_exact { get; set; }

        //0
        public string code_type { get; set; }
    }
}
