/*
 * Dispatches messages received over a WebSocket to subscribers through the event aggregator
 * resolved from the container. CallBack treats an empty message as a closed connection. Otherwise
 * it parses the message as a SocketData envelope and routes its data by cmd code to a specific
 * event. Several codes share HeartbeatEvent with different payload types, so subscribers to it
 * must tell those payloads apart by type.
 */
using J.Core.Events;
using J.Core.Ioc;
using K.Core.Definition;
using K.Core.Events;
using K.Model.Responses;
using K.Core.Common;
using Newtonsoft.Json;
using K.Model;
using K.Core.Models;

namespace K.Core.Tools
{
    /// <summary>
    /// WebSocket帮助类
    /// </summary>
    public class WebSocketHelper
    {
        public WebSocketHelper(IContainerExtension containerExtension)
        {
            eventAggregator = containerExtension.Resolve<IEventAggregator>();
        }

        /// <summary>
        /// 重连次数
        /// </summary>
        private int reconnections = 0;

        /// <summary>
        /// 消息代理
        /// </summary>
        private IEventAggregator eventAggregator;

        /// <summary>
        /// 回调
        /// </summary>
        public void CallBack(string msg)
        {
            // Null or empty text means the connection closed. reconnections is left unchanged on
            // this path.
            if (string.IsNullOrEmpty(msg))
            {
                //服务关闭、重连
                eventAggregator.GetEvent<CommonEvent>().Publish(EventsType.WebSocketClosed.ToString());
                return;
            }

            //重置重连次数
            reconnections = 0;

            // Invalid JSON is not caught here and propagates to the caller. Envelopes with no data
            // are ignored.
            var resp = JsonConvert.DeserializeObject<SocketData>(msg);
            if (resp != null && resp?.data != null)
            {
                switch (resp.cmd)
                {
                    case "0000":
                    case "0001":
                        // data is turned back into text and parsed again into the model for this
                        // cmd. Codes 0000, 0001, 0002, 0006 and 0008 all publish on
                        // HeartbeatEvent, each with its own model type.
                        var hb = JsonConvert.DeserializeObject<HeartbeatDataModel>(resp.data?.ToString());
                        eventAggregator.GetEvent<HeartbeatEvent>().Publish(hb);
                        break;
                    case "0002":
                        var take = JsonConvert.DeserializeObject<TakeModel>(resp.data?.ToString());
                        eventAggregator.GetEvent<HeartbeatEvent>().Publish(take);
                        break;
                    case "0003"://零售单变更
                        // Codes 0003 and 0004 pass the raw data text on without parsing it.
                        eventAggregator.GetEvent<RefreshOrderQueryStateEvent>().Publish(resp.data?.ToString());
                        break;
                    case "0004"://订单列表
                        eventAggregator.GetEvent<RefreshOrderQueryEvent>().Publish(resp.data?.ToString());
                        break;
                    case "0005"://回调轮询支付针对第三方
                        // Codes 0005 and 0007 both go to PollPayEvent.
                        eventAggregator.GetEvent<PollPayEvent>().Publish(resp?.data.ToString());
                        break;
                    case "0006":
                        var vsm = JsonConvert.DeserializeObject<VideoSupModel>(resp.data?.ToString());
                        eventAggregator.GetEvent<HeartbeatEvent>().Publish(vsm);
                        break;
                    case "0008":
                        var tpc = JsonConvert.DeserializeObject<MessageInfo>(resp.data?.ToString());
                        eventAggregator.GetEvent<HeartbeatEvent>().Publish(tpc);//打开电子秤抽检弹窗
                        break;
                    case "0010":
                        eventAggregator.GetEvent<PollVipPayEvent>().Publish(resp?.data.ToString());//VIP支付回调
                        break;
                    case "0007"://服务器补单回调
                        eventAggregator.GetEvent<PollPayEvent>().Publish(resp.data?.ToString());
                        break;
                    // Unknown codes are ignored.
                    default:
                        break;
                }
            }

        }
    }

    /// <summary>
    /// Envelope for incoming socket messages. CallBack reads only cmd and data.
    /// </summary>
    public class SocketData
    {
        public string id { get; set; }

        public string type { get; set; }

        public string cmd { get; set; }

        public object data { get; set; }
    }
}
