/*
 * Holds a value that producers set with SetValue and consumers read by polling GetValue or
 * TryGetValue, blocking in WaitForValue, or handling ValueChanged. SetValue stores the value and
 * its set flag under one lock. It then signals a manual-reset event that stays signalled, so every
 * later wait returns at once. Finally it raises ValueChanged outside the lock, on the setter's
 * thread.
 */
using Rendario.Applications.Perseus.Base.Types;
using System;
using System.Threading;

namespace Rendario.Applications.Perseus.Base
{
    /// <summary>
    /// Strongly-typed value accessed via call-backs instead of explicitly fetching the value.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class AsyncValue<T> : IDisposable
    {
        private object syncObject = new object();
        /// <summary>
        /// Tells a value that was never set apart from one that was set to default(T).
        /// </summary>
        private bool internalValueSet;
        private T internalValue;
        private bool disposed;
        private ManualResetEvent valueEvent = new ManualResetEvent(false);

        public AsyncValue() { }

        public void SetValue(T v)
        {
            lock (syncObject)
            {
                internalValue = v;
                internalValueSet = true;
            }
            valueEvent.Set();
            OnValueChanged(v);
        }

        public T GetValue()
        {
            lock (syncObject)
            {
                if (internalValueSet)
                    return internalValue;
                else
                    throw new Exception("The value has not been set");
            }
        }

        /// <summary>
        /// Leaves v untouched and returns false when no value has been set yet.
        /// </summary>
        public bool TryGetValue(ref T v)
        {
            lock (syncObject)
            {
                if (internalValueSet)
                {
                    v = internalValue;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Blocks with no timeout until the first SetValue call.
        /// </summary>
        public T WaitForValue()
        {
            valueEvent.WaitOne();
            return internalValue;
        }

        public event EventHandler<EventArgs<T>> ValueChanged;

        private void OnValueChanged(T v)
        {
            ValueChanged?.Invoke(this, new EventArgs<T>(v));
        }

        #region Dispose

        public void Dispose()
        {
            if (!disposed)
            {
                OnDispose(true);
                disposed = true;
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Only disposing true releases the event; the finalizer passes false, so here it does
        /// nothing.
        /// </summary>
        protected virtual void OnDispose(bool disposing)
        {
            if (disposing)
            {
                valueEvent.Dispose();
                valueEvent = null;
            }
        }

        ~AsyncValue()
        {
            OnDispose(false);
        }
        #endregion
    }
}
