/*
 * Groups three counts: acquired, total and per-channel, with perChannel defaulting to 0 when it is
 * omitted.
 */
namespace Rendario.Applications.Perseus.Base.Types
{
    public struct DataSize
    {
        public long PerChannel { get; private set; }

        public long Acquired { get; private set; }

        public long Total { get; private set; }

        public DataSize(long acquired, long total, long perChannel = 0)
        {
            PerChannel = perChannel;
            Acquired = acquired;
            Total = total;
        }

        /// <summary>
        /// Sums Acquired and Total, while PerChannel is reset to 0 instead of being summed.
        /// </summary>
        public static DataSize operator +(DataSize left, DataSize right)
        {
            return new DataSize(left.Acquired + right.Acquired, left.Total + right.Total, 0);
        }
    }
}
