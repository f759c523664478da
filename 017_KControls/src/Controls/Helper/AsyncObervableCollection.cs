/*
 * Lets an observable collection be changed from any thread. Its collection and property
 * notifications run on the synchronization context that was current when the collection was
 * constructed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;

namespace K.Controls.Controls.Helper
{
    /// <summary>
    /// 可在后台线程修改的集合，通知切回创建它的线程（界面线程）
    /// </summary>
    public class AsyncObervableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// The context is captured at construction, so the collection must be created on the UI
        /// thread. Created on a thread with no context, the field is null and notifications run on
        /// whichever thread makes the change.
        /// </summary>
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        public AsyncObervableCollection()
        {
        }

        public AsyncObervableCollection(IEnumerable<T> list) : base(list)
        {
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (context == null || SynchronizationContext.Current == context)
            {
                base.OnCollectionChanged(e);
            }
            else
            {
                // Send waits until the handlers have run, so the modifying thread blocks until the
                // UI thread has processed the change.
                context.Send(_ => base.OnCollectionChanged(e), null);
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (context == null || SynchronizationContext.Current == context)
            {
                base.OnPropertyChanged(e);
            }
            else
            {
                context.Send(_ => base.OnPropertyChanged(e), null);
            }
        }
    }
}
