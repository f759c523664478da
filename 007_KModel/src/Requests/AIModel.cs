/*
 * Describes one model by name, numeric id, type and in-use flag.
 */
namespace K.Model.Requests
{
    public class AIModel
    {
        //模型名称
        public string Name { get; set; }

        //模型ID
        public int Id { get; set; }

        //模型类型
        public string Type { get; set; }

        //是否使用
        public bool IsUse { get; set; }

        /// <summary>
        /// Returns only Name, so any display that calls ToString shows the model name, or null if
        /// unset.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
