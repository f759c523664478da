namespace K.Model.Responses
{
    /// <summary>
    /// 功能按钮
    /// </summary>
    public class FuncsModel
    {
        /// <summary>
        /// 预设商品设定 1-D版
        /// </summary>
        public string Preset_Item_Settings { get; set; }

        /// <summary>
        /// 工作场所控制 0-单门店模式 1-多门店模式
        /// </summary>
        public string work_place_sheet_mode { get; set; }

        /// <summary>
        /// 快捷键设定 0-单门店模式 1-多门店模式
        /// </summary>
        public string hotkey_setting_mode { get; set; }

        /// <summary>
        /// 仓库控制 0-单仓库模式 1-多仓库模式
        /// </summary>
        public string store_house_mode { get; set; }

        /// <summary>
        /// 服务器地址类型 0-门店模式 1-工号模式 2-共享门店模式
        /// </summary>
        public string pos_code_mode { get; set; }
    }
}
