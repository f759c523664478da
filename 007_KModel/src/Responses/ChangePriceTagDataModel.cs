namespace K.Model.Responses
{
    /// 业务类打印返回值
    public class ChangePriceTagDataModel
    {
        /// <summary>
        /// 是否打印标签 : 0-不用打印,1-打印
        /// </summary>
        public string is_print_stick { get; set; }

        /// <summary>
        /// 标签打印文本格式
        /// </summary>
        public string print_stick_txt_data { get; set; }

        /// <summary>
        /// 标签打印传递多个数组,每个标签一组
        /// </summary>
        public string print_stick_column_data { get; set; }

        /// <summary>
        /// 授权码，主管授权则返回
        /// </summary>
        public string auth_name { get; set; }

        /// <summary>
        /// 授权状态
        /// </summary>
        public string auth_type { get; set; }
    }
}
