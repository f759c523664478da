/*
 * Typed publish/subscribe events built on the shared subscription list: Subscribe stores the
 * handler, and Publish calls a snapshot of the handlers in subscription order on the calling
 * thread.
 */
using System;

namespace J.Core.Events
{
    /// <summary>
    /// 无负载事件
    /// </summary>
    public class PubSubEvent : EventBase
    {
        /// <summary>
        /// 订阅（在发布者线程调用）
        /// </summary>
        public SubscriptionToken Subscribe(Action action)
        {
            return InternalSubscribe(action);
        }

        /// <summary>
        /// 发布
        /// </summary>
        public virtual void Publish()
        {
            // The cast holds because only Subscribe(Action) adds entries here. An exception from a
            // handler ends the loop and skips the remaining handlers.
            foreach (var action in GetSubscribers())
            {
                ((Action)action)();
            }
        }
    }

    /// <summary>
    /// 带负载事件
    /// </summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        /// <summary>
        /// 订阅（在发布者线程调用）
        /// </summary>
        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return InternalSubscribe(action);
        }

        /// <summary>
        /// 发布
        /// </summary>
        public virtual void Publish(TPayload payload)
        {
            foreach (var action in GetSubscribers())
            {
                ((Action<TPayload>)action)(payload);
            }
        }

        /// <summary>
        /// 以默认负载发布
        /// </summary>
        public void Publish()
        {
            // Sends default(TPayload), for example null for a reference type or 0 for int.
            Publish(default(TPayload));
        }
    }
}
