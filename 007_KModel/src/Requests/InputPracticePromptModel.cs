/*
 * Holds the token, operate, scene, code and way fields that InputModel also has, without its
 * price, salesperson and parsing flags.
 */
namespace K.Model.Requests
{
    public class InputPracticePromptModel
    {
        //token标识
        public string token { get; set; }

        //操作标识
        public string operate { get; set; }

        //业务场景 0.进货；1.进货退货；2.配送入库；3.配送入库出库
        public string scene { get; set; }

        //行号
        public string code { get; set; }

        //录入方式 1.扫描；9.录入
        public string way { get; set; }
    }
}
