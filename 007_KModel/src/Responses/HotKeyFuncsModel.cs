using System;
using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 功能菜单
    /// </summary>
    public class HotKeyFuncsModel
    {
        /// <summary>
        /// 功能菜单编码
        /// </summary>
        public string No { get; set; }
        /// <summary>
        /// 功能菜单名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 功能菜单下功能列表
        /// </summary>
        public List<HotKeyClsInfo> Functions { get; set; }
        /// <summary>
        /// Timestamps and type come back as plain strings, and the client does not parse them into
        /// dates here.
        /// </summary>
        public string Created_at { get; set; }
        public string Updated_at { get; set; }
        public string Type { get; set; }
    }

    /// <summary>
    /// 设置常用菜单添加页面 Data
    /// </summary>
    public class SetHotMenuAddDataModel
    {
        /// <summary>
        /// 1 可添加 0不可添加
        /// </summary>
        public string can_add { get; set; }
        /// <summary>
        /// The same item type as Functions in HotKeyFuncsModel, so can_add describes this whole
        /// list rather than a single entry.
        /// </summary>
        public List<HotKeyClsInfo> list { get; set; }
    }

    /// <summary>
    /// 功能分类
    /// </summary>
    public class HotKeyClsInfo
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string No { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 当该字段有值，为实体功能，不在查询下级
        /// 快捷键的键值（加括号为Ctrl-->(s)</br>不加括号为Shift-->s）
        /// \t 制表符 (\t)
        /// \n 换行符（输入，回车框）
        /// \r 换行符(备注输入框)
        /// ESC  （功能键：
        /// \space） 空格
        /// tab-》(\t)\n
        /// enter-》\n
        /// space-》\space
        /// f12  -》(F12)
        /// f12+  -》F12
        /// f -》f
        /// F -》F
        /// </summary>
        public string Hotkey { get; set; }
        /// <summary>
        /// 是否可以快捷操作：1 可以 0 不可以
        /// </summary>
        public string Is_open { get; set; }
        /// <summary>
        /// This is kept as a raw string, like Is_open, and is not converted to a bool.
        /// </summary>
        public string is_hot_menu_add_check { get; set; }
        /// <summary>
        /// 下级分类
        /// </summary>
        public List<HotKeyInfo> Children { get; set; }
    }

    /// <summary>
    /// Wraps a bare list with the server message beside it, so callers read Data and server_msg
    /// together from one response.
    /// </summary>
    public class HotKeySetting
    {
        public List<HotKeyBase> Data { get; set; }
        public string server_msg { get; set; }
    }

    /// <summary>
    /// No, Name and Code are shared by HotKeyInfo, so renaming one here changes the JSON key that
    /// both types bind to.
    /// </summary>
    public class HotKeyBase
    {
        public string No { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
    }

    /// <summary>
    /// This repeats Hotkey and Is_open from HotKeyClsInfo rather than sharing a base class, so a
    /// change to the key format has to be made in both places.
    /// </summary>
    public class HotKeyInfo : HotKeyBase
    {
        /// <summary>
        /// 快捷键的键值（加括号为Ctrl-->(s)</br>不加括号为Shift-->s）
        /// \t 制表符 (\t)
        /// \n 换行符（输入，回车框）
        /// \r 换行符(备注输入框)
        /// ESC  （功能键：
        /// \space） 空格
        /// tab-》(\t)\n
        /// enter-》\n
        /// space-》\space
        /// f12  -》(F12)
        /// f12+  -》F12
        /// f -》f
        /// F -》F
        /// </summary>
        public string Hotkey { get; set; }
        /// <summary>
        /// 是否可以快捷操作：1 可以 0 不可以(功能是否可用)
        /// </summary>
        public string Is_open { get; set; }
        /// <summary>
        /// Holds the text to show when Is_open reports the function as unavailable.
        /// </summary>
        public string Not_open_msg { get; set; }
        public string is_hot_menu_add_check { get; set; }
    }
}
