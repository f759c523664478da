/*
 * Holds one time line entry as an id and a name.
 */
namespace K.Model.Responses
{
    /// <summary>
    /// 时间轴项
    /// </summary>
    public class TimeLineModel
    {
        public string id { get; set; }
        public string name { get; set; }
    }
}
