/*
 * Holds a Min and a Max of any type; ToString prints Min 1 and Max 5 as "1 to 5".
 */
using System;

namespace Rendario.Applications.Perseus.Base.Types
{
    [Serializable]
    public struct Limits<T>
    {
        public T Min { get; set; }
        public T Max { get; set; }

        public Limits(T min, T max) : this()
        {
            Min = min;
            Max = max;
        }

        public override string ToString()
        {
            return string.Format("{0} to {1}", Min, Max, typeof(T));
        }
    }
}
