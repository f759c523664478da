/*
 * Scale settings request on the base token and operation: raw req_data, smart weighing switch,
 * current weight, branch, auto add to cart, trial and AI trial flags, recognition thresholds,
 * voice mode, picture, learning and amount display flags, and a list of AI models. AiModel, a
 * string id and name pair, is the element type here and in SettingAIValid.
 */
using System.Collections.Generic;

namespace K.Model.Requests
{
    public class SettingWeightModel : BaseRequestModel
    {
        //数据 bll_weighing：电子秤类型，weighing_round_up：四舍五入保留N位小数，weighing_continuous：连续称重，weight_switching：重量单位kg/斤
        public string req_data { get; set; }

        //是否开启智称模式 1：开启 2：不开启
        public string is_open { get; set; }

        //当前重量
        public string current { get; set; }

        //门店代码
        public string branch_no { get; set; }

        //自动加入购物车
        public string auto_add_cart { get; set; }

        //是否试称
        public string is_trial { get; set; }

        //是否AI试称
        public string is_ai_trial { get; set; }

        //品名结果最小置信度（1-100）
        public string min_confidence { get; set; }

        //最小识别重量（1——10000单位：克）
        public string min_ident_weight { get; set; }

        //语音播放类型：[visual（显示框语音）,name（产品名称）,voice（调用模型语音文件)]
        public string voice_mode { get; set; }

        //模型列表
        public List<AiModel> ai_list { get; set; }
        //是否显示图片
        public string is_show_pic { get; set; }

        //是否自动训练（已标注的品名）：0-关闭，1-打开
        public string is_pre_learning { get; set; }

        //是否显示金额称识别
        public string is_show_amount { get; set; }
        /// <summary>
        /// Starts ai_list as an empty list rather than null, so adding models needs no prior check.
        /// </summary>
        public SettingWeightModel()
        {
            ai_list = new List<AiModel>();
        }
    }

    /// <summary>
    /// Unlike AIModel, which has an int Id, this id is a string.
    /// </summary>
    public class AiModel
    {
        //模型ID
        public string id { get; set; }

        //模型名称
        public string name { get; set; }
    }
}
