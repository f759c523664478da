/*
 * Holds a list of AiModel entries, which the constructor creates empty so it is never null at
 * start.
 */
using System.Collections.Generic;

namespace K.Model.Requests
{
    public class SettingAIValid
    {
        public List<AiModel> list { get; set; }
        public SettingAIValid()
        {
            list = new List<AiModel>();
        }
    }
}
