using System;
using System.Collections.Generic;
using System.Windows;

namespace K.Controls
{
    /// <summary>
    /// 主题
    /// </summary>
    public class AppTheme
    {
        public AppTheme(string name, Uri source)
        {
            Name = name;
            Source = source;
        }

        /// <summary>
        /// 主题名
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// 资源文件
        /// </summary>
        public Uri Source { get; }

        private ResourceDictionary resources;

        /// <summary>
        /// 主题资源（合并到 Application 资源中使用）
        /// </summary>
        public ResourceDictionary Resources => resources ?? (resources = new ResourceDictionary { Source = Source });
    }

    /// <summary>
    /// 主题管理
    /// </summary>
    public static class ThemeManager
    {
        private const string Black = "pack://application:,,,/K.Controls;component/Themes/BlackTheme.xaml";
        private const string White = "pack://application:,,,/K.Controls;component/Themes/WhiteTheme.xaml";

        private static readonly List<AppTheme> appThemes = new List<AppTheme>
        {
            new AppTheme("BlackTheme", new Uri(Black)),
            new AppTheme("WhiteTheme", new Uri(White)),
            new AppTheme("NewBlackTheme", new Uri(Black)),
            new AppTheme("NewWhiteTheme", new Uri(White)),
            new AppTheme("FreshBlackTheme", new Uri(Black)),
            new AppTheme("FreshWhiteTheme", new Uri(White)),
        };

        /// <summary>
        /// 全部主题，第一个为默认主题
        /// </summary>
        public static IEnumerable<AppTheme> AppThemes => appThemes;
    }
}
