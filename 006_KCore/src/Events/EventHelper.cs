/*
 * Keeps one process-wide list of event and token pairs so that subscriptions made anywhere can be
 * cancelled later, either for one event or all at once. Callers subscribe on their own, then pass
 * the event and its token to AddEvents. The list is locked on every add and remove, so calls may
 * come from any thread.
 */
using J.Core.Events;
using System.Collections.Generic;
using System.Linq;

namespace K.Core.Events
{
    /// <summary>
    /// 记录各处订阅的事件与令牌，便于按事件或全部取消订阅
    /// </summary>
    public class EventHelper
    {
        /// <summary>
        /// The private constructor makes this the only instance.
        /// </summary>
        public static EventHelper Instance { get; } = new EventHelper();

        /// <summary>
        /// Pairs are kept in the order they were added, and duplicates are allowed.
        /// </summary>
        private readonly List<KeyValuePair<EventBase, SubscriptionToken>> events = new List<KeyValuePair<EventBase, SubscriptionToken>>();

        private EventHelper()
        {
        }

        /// <summary>
        /// 登记一个订阅
        /// </summary>
        public void AddEvents(EventBase eventBase, SubscriptionToken token)
        {
            if (eventBase == null || token == null)
            {
                return;
            }
            lock (events)
            {
                events.Add(new KeyValuePair<EventBase, SubscriptionToken>(eventBase, token));
            }
        }

        /// <summary>
        /// 取消某个事件下登记的全部订阅
        /// </summary>
        public void UnsubscribeByEvent(EventBase eventBase)
        {
            lock (events)
            {
                // ToList takes a snapshot first, because removing from the list while enumerating
                // it directly would throw.
                foreach (var item in events.Where(o => o.Key == eventBase).ToList())
                {
                    item.Key.Unsubscribe(item.Value);
                    events.Remove(item);
                }
            }
        }

        /// <summary>
        /// 取消全部登记的订阅
        /// </summary>
        public void Unsubscribe()
        {
            lock (events)
            {
                foreach (var item in events)
                {
                    item.Key.Unsubscribe(item.Value);
                }
                // The list is cleared only after every token has been unsubscribed.
                events.Clear();
            }
        }
    }
}
