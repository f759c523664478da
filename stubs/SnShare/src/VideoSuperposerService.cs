// Stand-in for the vendor SDK SnShare.Components.VideoSuperposer (the device that lays text over the checkout camera's video); no device is driven, the overlay text is only recorded.
using K.Service;
using System.Collections.Generic;
using System.Data;

namespace SnShare.Components.VideoSuperposer
{
    /// <summary>
    /// 视频叠加服务（替身）：记录设备配置与当前叠加文字
    /// </summary>
    public class VideoSuperposerService : IVideoSuperposerService
    {
        private readonly object _lock = new object();

        /// <summary>
        /// 支持的叠加设备类型（编号，名称）
        /// </summary>
        private static readonly string[][] SupportedTypes =
        {
            new[] { "0", "None" },
            new[] { "1", "VideoSuperposer" },
        };

        /// <summary>
        /// ReadConfig 读入的参数（VideoSuperposer_Type/IP/Port/Code）
        /// </summary>
        public Dictionary<string, string> Config { get; } = new Dictionary<string, string>();

        /// <summary>
        /// 当前叠加的文字，每次 Show 追加一行，ClearTxt 清空
        /// </summary>
        public List<string> Lines { get; } = new List<string>();

        /// <summary>
        /// 是否已初始化（Leave 后为 false）
        /// </summary>
        public bool IsInit { get; private set; }

        public void Init()
        {
            IsInit = true;
        }

        public void Show(string txt, string type = null)
        {
            lock (_lock)
            {
                if (!IsInit)
                {
                    Init();
                }
                Lines.Add(txt);
            }
        }

        public void ClearTxt()
        {
            lock (_lock)
            {
                Lines.Clear();
            }
        }

        public void Leave()
        {
            lock (_lock)
            {
                Lines.Clear();
                IsInit = false;
            }
        }

        public DataTable GetVideoSuperposerTypeList()
        {
            var table = new DataTable("VideoSuperposerType");
            table.Columns.Add("Code", typeof(string));
            table.Columns.Add("Name", typeof(string));
            foreach (var item in SupportedTypes)
            {
                table.Rows.Add(item[0], item[1]);
            }
            return table;
        }

        public void ReadConfig(Dictionary<string, string> Params)
        {
            lock (_lock)
            {
                Config.Clear();
                if (Params != null)
                {
                    foreach (var item in Params)
                    {
                        Config[item.Key] = item.Value;
                    }
                }
                Init();
            }
        }
    }
}
