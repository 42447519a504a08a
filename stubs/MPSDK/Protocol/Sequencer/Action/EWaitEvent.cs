// Stand-in for the SDK's events a sequence can wait for
// (MPSDK.Protocol.Sequencer.Action.EWaitEvent).
namespace MPSDK.Protocol.Sequencer.Action
{
    public enum EWaitEvent
    {
        UNKNOWN,
        MASK_BUF_LOOP,
        MASK_BUF_LOOP_VALUE,
        MASK_BUF_LOOP_ADDR,
        MASK_BUF_LOOP_ALT,
        READ32_OF_1024,
        READ32_OF_2048,
        EVENT_LOGIC_OUT_TRIG,
        SHOT_END,
        SCAN_END,
        CMP_ERR,
        VECT_ANY_CMP_ERR,
        IO_FREEZE,
        SCAN_OUT,
        UART_MSG
    }
}
