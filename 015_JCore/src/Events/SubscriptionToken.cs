/*
 * Identifies one subscription by a random Guid made at construction, so two tokens are equal only
 * when they carry the same Guid, and null never counts as equal.
 */
using System;

namespace J.Core.Events
{
    /// <summary>
    /// 订阅凭证，用于取消订阅
    /// </summary>
    public class SubscriptionToken : IEquatable<SubscriptionToken>
    {
        private readonly Guid _token = Guid.NewGuid();

        public bool Equals(SubscriptionToken other)
        {
            return other != null && _token == other._token;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SubscriptionToken);
        }

        public override int GetHashCode()
        {
            return _token.GetHashCode();
        }
    }
}
