using K.Service;

namespace K.AiService.dtos
{
    /// <summary>
    /// 傲视AI入参
    /// </summary>
    public class AoShiParam
    {
        /// <summary>
        /// 数据服务
        /// </summary>
        public IDataService DataService { get; set; }
    }
}
