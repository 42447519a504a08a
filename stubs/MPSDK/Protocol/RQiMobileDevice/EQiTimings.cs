// Stand-in for the SDK's power receiver timings (MPSDK.Protocol.RQiMobileDevice.EQiTimings).
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.RQiMobileDevice
{
    public enum EQiTimings
    {
        [EnumDisplayName("t start comms frame")] TstartCommsFrame,
        [EnumDisplayName("t charge start")] Tchrgstart,
        [EnumDisplayName("t expiry")] Texpiry,
        [EnumDisplayName("t limit")] Tlimit,
        [EnumDisplayName("t per PR ack")] TperPrAck,
        [EnumDisplayName("t retry start")] Tretrystart,
        [EnumDisplayName("t poll")] Tpoll,
        [EnumDisplayName("t sync")] Tsync,
        [EnumDisplayName("t supervision")] Tsupervision,
        [EnumDisplayName("t timeout Tx")] TtimeoutTx,
        [EnumDisplayName("t w Tx")] TwTx,
        [EnumDisplayName("t wait")] Twait
    }
}
