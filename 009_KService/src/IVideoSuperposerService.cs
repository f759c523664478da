/*
 * Contract for putting text over camera video, clearing it and leaving, with overlay types listed
 * in a DataTable and settings read from string pairs.
 */
using System.Collections.Generic;
using System.Data;

namespace K.Service
{
    /// <summary>
    /// 摄像头叠加文字服务
    /// </summary>
    public interface IVideoSuperposerService
    {
        void Init();
        /// <summary>
        /// The type argument is null when left out.
        /// </summary>
        void Show(string txt,string type=null);
        void ClearTxt();
        void Leave();
        DataTable GetVideoSuperposerTypeList();

        void ReadConfig(Dictionary<string, string> Params);
    }
}
