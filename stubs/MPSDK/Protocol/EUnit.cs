// Stand-in for the SDK's units (MPSDK.Protocol.EUnit). The plug-in spells a unit in several
// ways; the spellings of one unit share its value and its display name.
using MPModel.Tools.Enums;

namespace MPSDK.Protocol
{
    public enum EUnit
    {
        [EnumDisplayName("ns")] Nanosecond = 1,
        [EnumDisplayName("ns")] Nanoseconds = Nanosecond,
        [EnumDisplayName("ns")] NanoSecond = Nanosecond,
        [EnumDisplayName("ns")] Ns = Nanosecond,
        [EnumDisplayName("ns")] NS = Nanosecond,
        [EnumDisplayName("ns")] Eunit_ns = Nanosecond,

        [EnumDisplayName("µs")] Microsecond = 2,
        [EnumDisplayName("µs")] Microseconds = Microsecond,
        [EnumDisplayName("µs")] MicroSecond = Microsecond,
        [EnumDisplayName("µs")] MICROSECOND = Microsecond,
        [EnumDisplayName("µs")] Micro = Microsecond,
        [EnumDisplayName("µs")] Us = Microsecond,
        [EnumDisplayName("µs")] US = Microsecond,
        [EnumDisplayName("µs")] µs = Microsecond,

        [EnumDisplayName("ms")] Millisecond = 3,
        [EnumDisplayName("ms")] Milliseconds = Millisecond,
        [EnumDisplayName("ms")] milliSeconds = Millisecond,
        [EnumDisplayName("ms")] MILLISECOND = Millisecond,
        [EnumDisplayName("ms")] MILLISECONDS = Millisecond,
        [EnumDisplayName("ms")] TimeMs = Millisecond,
        [EnumDisplayName("ms")] Ms = Millisecond,
        [EnumDisplayName("ms")] MS = Millisecond,
        [EnumDisplayName("ms")] ms = Millisecond,

        [EnumDisplayName("s")] Second = 4,
        [EnumDisplayName("s")] SECOND = Second,
        [EnumDisplayName("s")] SECONDS = Second,
        [EnumDisplayName("s")] seconds = Second,

        [EnumDisplayName("clk")] CLOCKCYCLE = 5,
        [EnumDisplayName("clk")] Cycle = CLOCKCYCLE,

        [EnumDisplayName("etu")] ETU = 6,

        [EnumDisplayName("%")] PERCENT = 7,
        [EnumDisplayName("m%")] Millipercent = 8,

        Many = 9,
        Unit = 10
    }
}
