/*
 * Plain message carrier holding a payload object, text, code, success flag, event type and an
 * end-of-flow flag. No defaults are set here.
 */
using K.Core.Definition;
using System;

namespace K.Core.Events
{
    public class MessageManager
    {
        public object Data { get; set; }

        public MessageManager()
        {
        }

        public string Message;
        public string Code;
        public bool Success;
        public EventsType Type;
        /// <summary>
        /// 流程是否结束
        /// </summary>
        public bool IsReturn;

        public string Iscurscene;
    }
}
