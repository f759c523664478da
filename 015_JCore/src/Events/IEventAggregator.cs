/*
 * Hands out one shared event object per event type. The first request for a type creates it with
 * its parameterless constructor and caches it, and later requests return the cached object, so
 * publishers and subscribers asking for the same type share one subscription list.
 */
using System;
using System.Collections.Generic;

namespace J.Core.Events
{
    /// <summary>
    /// 事件聚合器
    /// </summary>
    public interface IEventAggregator
    {
        /// <summary>
        /// 取得事件实例（同一类型始终为同一实例）
        /// </summary>
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// 事件聚合器实现
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                // The lookup and the creation sit in one lock, so two threads asking for a new
                // type at once still get the same instance.
                if (!_events.TryGetValue(typeof(TEventType), out EventBase existing))
                {
                    existing = new TEventType();
                    _events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }
}
