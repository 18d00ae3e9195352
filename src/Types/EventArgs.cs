/*
 * Event data that carries one value of type T; the parameterless constructor leaves Data at
 * default(T).
 */
using System;

namespace Rendario.Applications.Perseus.Base.Types
{
    public class EventArgs<T> : EventArgs
    {
        public T Data { get; private set; }

        public EventArgs() : base() { }

        public EventArgs(T data)
        {
            Data = data;
        }
    }
}
