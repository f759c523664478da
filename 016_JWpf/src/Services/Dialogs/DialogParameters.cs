using J.Core.Common;
using System.Collections.Generic;
using System.Linq;

namespace J.Wpf.Services.Dialogs
{
    /// <summary>
    /// 对话框参数
    /// </summary>
    public interface IDialogParameters
    {
        void Add(string key, object value);

        bool ContainsKey(string key);

        int Count { get; }

        IEnumerable<string> Keys { get; }

        /// <summary>
        /// 取值并转换为 T（字符串按 T 转换）；无此键时为默认值
        /// </summary>
        T GetValue<T>(string key);

        bool TryGetValue<T>(string key, out T value);
    }

    /// <summary>
    /// 对话框参数："a=b&amp;c=d" 查询串（值按调用方拼接的原样保存，不做转义）及 Add 的对象值
    /// </summary>
    public class DialogParameters : ParametersBase, IDialogParameters
    {
        public DialogParameters()
        {
        }

        public DialogParameters(string query) : base(query)
        {
        }
    }

    /// <summary>
    /// 对话框参数扩展
    /// </summary>
    public static class DialogParametersExtensions
    {
        /// <summary>
        /// 全部字符串参数拼成的查询串 "a=b&amp;c=d"（对象值不在其中），可再作导航参数的查询串
        /// </summary>
        public static string GetParametersJson(this IDialogParameters parameters)
        {
            if (parameters is IEnumerable<KeyValuePair<string, object>> entries)
            {
                return string.Join("&", entries.Where(o => o.Value is string).Select(o => o.Key + "=" + o.Value));
            }
            return string.Empty;
        }
    }
}
