using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// Second screen settings. scope 0 means always, 1 while paying, 2 keep the last content.
    /// </summary>
    public class DoubleScreenSetModel
    {
        /// <summary>
        /// 显示范围 0-永久、1-支付中、2-上次副屏范围内容
        /// </summary>
        public string scope { get; set; }

        /// <summary>
        /// 是否显示商品
        /// </summary>
        public string is_show_goods { get; set; }

        /// <summary>
        /// 是否显示会员信息
        /// </summary>
        public string is_show_vip { get; set; }

        /// <summary>
        /// 是否显示收银员名称
        /// </summary>
        public string is_vip_operator { get; set; }

        /// <summary>
        /// 是否轮播广告
        /// </summary>
        public string is_loop_play { get; set; }

        /// <summary>
        /// 轮播间隔
        /// </summary>
        public string loop_duration { get; set; }

        /// <summary>
        /// 小程序图片
        /// </summary>
        public string mini_pro_image { get; set; }

        /// <summary>
        /// 是否显示小程序
        /// </summary>
        public string is_show_mini_pro { get; set; }

        /// <summary>
        /// 轮播图片列表
        /// </summary>
        public List<string> images { get; set; }
    }
}
