/*
 * Checks that an AsyncValue reports no value until one is set, then hands a value set on another
 * thread to a blocked waiter, a ValueChanged handler and later reads. Also checks DataSize
 * addition, the text of Limits and the LayerPermission flags.
 */
using System;
using System.Threading;
using Rendario.Applications.Perseus.Base.Interfaces;
using Rendario.Applications.Perseus.Base.Types;
using Xunit;

namespace Rendario.Applications.Perseus.Base.Tests
{
    public class AsyncValueAndSmallTypesTests
    {
        [Fact]
        public void AsyncValueIsDeliveredOnce()
        {
            using (var value = new AsyncValue<int>())
            {
                // Before SetValue, GetValue throws, and TryGetValue returns false and leaves its
                // ref argument at -1.
                Assert.Throws<Exception>(() => value.GetValue());
                var read = -1;
                Assert.False(value.TryGetValue(ref read));
                Assert.Equal(-1, read);

                EventArgs<int> changed = null;
                value.ValueChanged += (sender, e) => changed = e;
                // The short sleep makes it likely that WaitForValue is already blocking when the
                // value arrives.
                var setter = new Thread(() => { Thread.Sleep(50); value.SetValue(42); });
                setter.Start();
                Assert.Equal(42, value.WaitForValue());
                setter.Join();

                Assert.Equal(42, changed.Data);
                Assert.Equal(42, value.GetValue());
                Assert.True(value.TryGetValue(ref read));
                Assert.Equal(42, read);
            }
        }

        [Fact]
        public void SmallTypesSumPrintAndCombine()
        {
            var sum = new DataSize(10, 100, 5) + new DataSize(1, 2, 3);
            Assert.Equal(11, sum.Acquired);
            Assert.Equal(102, sum.Total);
            Assert.Equal(0, sum.PerChannel);

            Assert.Equal("1 to 5", new Limits<int>(1, 5).ToString());

            var permission = LayerPermission.Move | LayerPermission.Edit;
            Assert.True(permission.HasFlag(LayerPermission.Edit));
            Assert.False(permission.HasFlag(LayerPermission.Delete));
            // Every member that Enum.GetValues returns, All included, must be a subset of All.
            foreach (LayerPermission flag in Enum.GetValues(typeof(LayerPermission)))
                Assert.True(LayerPermission.All.HasFlag(flag));
        }
    }
}
