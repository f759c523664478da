using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace J.Core.Common
{
    /// <summary>
    /// 参数集合："a=b&amp;c=d" 形式的查询串（值按原样保存，不做转义）及附加的对象值
    /// </summary>
    public abstract class ParametersBase : IEnumerable<KeyValuePair<string, object>>
    {
        /// <summary>
        /// A list, not a dictionary: duplicate keys are kept in insertion order and lookups return
        /// the first match.
        /// </summary>
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        protected ParametersBase()
        {
        }

        /// <summary>
        /// 解析查询串：以 '&amp;' 分段，每段第一个 '=' 前为键、后为值；没有 '=' 的段忽略
        /// </summary>
        protected ParametersBase(string query)
        {
            if (string.IsNullOrEmpty(query))
            {
                return;
            }
            // One leading '?' is dropped, so "?a=1" parses the same as "a=1".
            if (query.StartsWith("?"))
            {
                query = query.Substring(1);
            }
            foreach (var part in query.Split('&'))
            {
                int index = part.IndexOf('=');
                // index > 0 also skips an empty key such as "=x". "a=" gives key "a" with an empty
                // value.
                if (index > 0)
                {
                    // Only the first '=' splits, so "a=b=c" gives value "b=c".
                    Add(part.Substring(0, index), part.Substring(index + 1));
                }
            }
        }

        /// <summary>
        /// 按键取第一个值，无此键时为 null
        /// </summary>
        public object this[string key]
        {
            get
            {
                foreach (var entry in _entries)
                {
                    // Keys compare ordinally and case-sensitively.
                    if (string.Equals(entry.Key, key, StringComparison.Ordinal))
                    {
                        return entry.Value;
                    }
                }
                return null;
            }
        }

        public int Count => _entries.Count;

        public IEnumerable<string> Keys => _entries.Select(o => o.Key);

        /// <summary>
        /// Does not replace an existing key. Lookups keep returning the first value added for that
        /// key.
        /// </summary>
        public void Add(string key, object value)
        {
            _entries.Add(new KeyValuePair<string, object>(key, value));
        }

        public bool ContainsKey(string key)
        {
            return _entries.Any(o => string.Equals(o.Key, key, StringComparison.Ordinal));
        }

        /// <summary>
        /// 取值并转换为 T（字符串按 T 转换，如 "true" 为 bool）；无此键、空值时为默认值
        /// </summary>
        public T GetValue<T>(string key)
        {
            foreach (var entry in _entries)
            {
                if (string.Equals(entry.Key, key, StringComparison.Ordinal))
                {
                    return Convert<T>(entry.Value);
                }
            }
            return default(T);
        }

        /// <summary>
        /// 有此键时取值并转换
        /// </summary>
        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (var entry in _entries)
            {
                if (string.Equals(entry.Key, key, StringComparison.Ordinal))
                {
                    // Conversion errors propagate. True only means the key exists.
                    value = Convert<T>(entry.Value);
                    return true;
                }
            }
            value = default(T);
            return false;
        }

        /// <summary>
        /// 查询串形式 "a=b&amp;c=d"
        /// </summary>
        public override string ToString()
        {
            // Values are written unescaped through ToString and null becomes empty, so '&' or '='
            // inside a value does not parse back the same.
            return string.Join("&", _entries.Select(o => o.Key + "=" + o.Value));
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return _entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static T Convert<T>(object value)
        {
            if (value == null)
            {
                return default(T);
            }
            if (value is T typed)
            {
                return typed;
            }
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (value is string text)
            {
                // Blank text, such as "" or " ", gives default instead of a conversion error.
                if (string.IsNullOrWhiteSpace(text))
                {
                    return default(T);
                }
                if (type.IsEnum)
                {
                    // Text enums parse case-insensitively, so "red" matches Red.
                    return (T)Enum.Parse(type, text, true);
                }
            }
            else if (type.IsEnum)
            {
                // Numeric values become enum values without checking that a member is defined.
                return (T)Enum.ToObject(type, value);
            }
            // Current culture applies, so "1,5" reads as 1.5 only where the comma is the decimal
            // separator.
            return (T)System.Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
        }
    }
}
