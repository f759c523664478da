/*
 * Holds one image record's key, code, name, URL and path as plain settable strings, with no
 * validation.
 */
namespace K.Core.Definition
{
    /// <summary>
    /// DS项目集中维护，从小数据库对应过来
    /// </summary>
    public class AIMatchImage
    {
        public string Key { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public string Url { get; set; }

        public string Path { get; set; }
    }
}
