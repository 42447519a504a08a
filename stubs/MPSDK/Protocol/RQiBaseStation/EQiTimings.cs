// Stand-in for the SDK's power transmitter timings (MPSDK.Protocol.RQiBaseStation.EQiTimings).
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.RQiBaseStation
{
    /// <summary>
    /// Picks the timing a SetTiming call sets; its fourteen values run 0 to 13 in declared order.
    /// </summary>
    public enum EQiTimings
    {
        [EnumDisplayName("Old Tp damp min")] OldTpDampMin,
        [EnumDisplayName("R gap")] RGap,
        [EnumDisplayName("L2 threshold max")] L2ThreshMax,
        [EnumDisplayName("L2 threshold min")] L2ThreshMin,
        [EnumDisplayName("Reserved 4")] Reserved4,
        [EnumDisplayName("Analog ping duration")] AnalogPingDuration,
        [EnumDisplayName("Analog ping period")] Analog_PING_period,
        [EnumDisplayName("Ping retry delay")] PingRetryDelay,
        [EnumDisplayName("Digital ping duration")] DigitalPingDuration,
        [EnumDisplayName("Specific parameters timeout")] SpecificParametersTimeout,
        [EnumDisplayName("Hold-off time")] HoldOffTime,
        [EnumDisplayName("Negotiation timeout")] NegotiationTimeout,
        [EnumDisplayName("Configuration timeout")] ConfigurationTimeout,
        [EnumDisplayName("RP ping period")] RpPingPeriod
    }
}
