using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 扩招支付设置返回数据
    /// </summary>
    public class CustomPaySettingDataModel
    {
        /// <summary>
        /// 是否支持本地退货 1本地，0跨网
        /// </summary>
        public string local_only { get; set; }

        /// <summary>
        /// 拓展支付方式
        /// </summary>
        public List<UnionPayArgsData> pay_args { get; set; }

    }
}
