/*
 * Checks how TimeFieldObject rescales when its Unit changes. With UpdateEnabled the value follows
 * the unit and UpdateControl is called once per change; without it the value stays as loaded and
 * only the bounds change.
 */
using LanraRa.BusinessObjects;
using MPSDK.Protocol;
using Xunit;

namespace LanraRa.Tests
{
    /// <summary>
    /// Parameter editing that runs without WPF: the value a time parameter's editor writes back
    /// when the user picks another unit.
    /// </summary>
    public class PropertyEditingTests
    {
        [Fact]
        public void TimeParameterSwitchedToAnotherUnitRescalesItsBoundsAndValue()
        {
            var refreshed = 0;
            // With UpdateEnabled, 1500 becomes 1 in milliseconds, and that 1 ms then becomes
            // 1000000 ns. Each of the two unit changes calls UpdateControl once, hence a count of
            // 2.
            var delay = new TimeFieldObject { UpdateEnabled = true, Value = 1500, UpdateControl = () => refreshed++ };

            delay.Unit = EUnit.Millisecond;
            Assert.Equal((1L, 10000L, 1L, 1L), (delay.Min, delay.Max, delay.Step, delay.Value));

            delay.Unit = EUnit.Nanosecond;
            Assert.Equal((10000L, 10000000000L, 100L, 1000000L), (delay.Min, delay.Max, delay.Step, delay.Value));
            Assert.Equal("1000000 ns", delay.ToString());
            Assert.Equal(2, refreshed);
        }

        [Fact]
        public void TimeParameterLoadedFromAFileKeepsItsValueWhenItsUnitIsSet()
        {
            var delay = new TimeFieldObject { Value = 1500 };

            delay.Unit = EUnit.Millisecond;

            Assert.Equal((10L, 10000000L, 1500L), (delay.Min, delay.Max, delay.Value));
            Assert.Equal("1500 ms", delay.ToString());
        }
    }
}
