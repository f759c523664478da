/*
 * Keeps a list of subscriptions, each pairing a fresh token with a delegate. Derived events can
 * add to the list, take a snapshot of it for publishing, and remove or look up entries by token.
 * Every access to the list happens under a lock on the list itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace J.Core.Events
{
    /// <summary>
    /// 事件基类：保存订阅，按凭证取消订阅
    /// </summary>
    public abstract class EventBase
    {
        private readonly List<KeyValuePair<SubscriptionToken, Delegate>> _subscriptions = new List<KeyValuePair<SubscriptionToken, Delegate>>();

        /// <summary>
        /// 添加订阅
        /// </summary>
        protected SubscriptionToken InternalSubscribe(Delegate action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            var token = new SubscriptionToken();
            lock (_subscriptions)
            {
                // Subscribing the same delegate twice adds two entries with different tokens, so
                // it runs twice on each publish.
                _subscriptions.Add(new KeyValuePair<SubscriptionToken, Delegate>(token, action));
            }
            return token;
        }

        /// <summary>
        /// 当前全部订阅者的快照（发布时订阅者可自行取消订阅）
        /// </summary>
        protected Delegate[] GetSubscribers()
        {
            lock (_subscriptions)
            {
                // Copies the delegates into an array inside the lock, so handlers run without the
                // lock held and may subscribe or unsubscribe during a publish without disturbing
                // the loop. A handler removed mid-publish still runs in that round if it is later
                // in the snapshot.
                return _subscriptions.Select(o => o.Value).ToArray();
            }
        }

        /// <summary>
        /// 按凭证取消订阅
        /// </summary>
        public virtual void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
            {
                // Removes every entry with an equal token; an unknown or null token removes
                // nothing.
                _subscriptions.RemoveAll(o => o.Key.Equals(token));
            }
        }

        /// <summary>
        /// 是否包含该订阅
        /// </summary>
        public virtual bool Contains(SubscriptionToken token)
        {
            lock (_subscriptions)
            {
                return _subscriptions.Any(o => o.Key.Equals(token));
            }
        }
    }
}
