/*
 * Static helpers that read values out of navigation and dialog parameters. Two of them return a
 * fixed key's value as text, and the third filters a dialog parameter set down to its entries
 * whose values are not strings.
 */
using System.Collections.Generic;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;

namespace K.CashierModule.ViewModels.CommonDialog
{
    public class CommomHelper
    {
        /// <summary>
        /// 解析指定的导航参数2
        /// </summary>
        /// <param name="navigationContext"></param>
        /// <returns></returns>
        public static string ParseParam2(NavigationContext navigationContext)
        {
            // The ?. makes a null "param2" value come back as null rather than throwing on
            // ToString.
            return navigationContext.Parameters["param2"]?.ToString();
        }

        /// <summary>
        /// 解析指定的导航参数3
        /// </summary>
        /// <param name="navigationContext"></param>
        /// <returns></returns>
        public static string ParseParam3(NavigationContext navigationContext)
        {
            // Same as ParseParam2, but for the "param3" key.
            return navigationContext.Parameters["param3"]?.ToString();
        }

        /// <summary>
        /// 解析object类型的额外参数
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static Dictionary<string, object> ParseObjectParam(DialogParameters parameters)
        {
            Dictionary<string, object> keyValuePairs = new Dictionary<string, object>();
            foreach (var item in parameters)
            {
                // The result keeps only values that are not strings. A null value is kept too,
                // because null is not a string, so a key with a null value shows up in the
                // dictionary.
                if (!(item.Value is string))
                {
                    keyValuePairs.Add(item.Key, item.Value);
                }
            }
            return keyValuePairs;
        }
    }
}
