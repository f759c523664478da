/*
 * Wraps an IDataService so it can be passed as one parameter object.
 */
using K.Service;
namespace K.AiService.dtos
{
    public class EvdaRenParam
    {
        /// <summary>
        /// 数据服务
        /// </summary>
        public IDataService DataService { get; set; }
    }
}
