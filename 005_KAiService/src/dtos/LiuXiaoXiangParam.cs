using K.Service;

namespace K.AiService.dtos
{
    /// <summary>
    /// AI设备入参
    /// </summary>
    public class LiuXiaoXiangParam
    {
        /// <summary>
        /// 数据服务
        /// </summary>
        public IDataService DataService { get; set; }
    }
}
