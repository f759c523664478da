/*
 * Describes one hot-menu entry as flat strings: no, name, hotkey, several is_* flags and
 * not_open_msg; it holds no logic or defaults.
 */
using K.Model.Requests;

namespace K.Model.Responses
{
    public class HotMenuInfo
    {
        public string no { get; set; }
        public string name { get; set; }
        public string hotkey { get; set; }
        public string is_check { get; set; }
        public string is_more { get; set; }
        public string is_other_menu { get; set; }
        public string is_enable { get; set; }
        public string is_open { get; set; }
        public string not_open_msg { get; set; }
    }
}
