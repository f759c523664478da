using K.Model.Requests;

namespace K.CashierModule.Helpers
{
    /// <summary>
    /// Result of fetching settings; Data is meant to be read only when IsSucess is true.
    /// </summary>
    public class SettingResult
    {
        /// <summary>
        /// 是否获取成功
        /// </summary>
        public bool IsSucess { get; set; }
        /// <summary>
        /// 返回信息
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 返回结果
        /// </summary>
        public SettingDataModel Data { get; set; }

    }

}
