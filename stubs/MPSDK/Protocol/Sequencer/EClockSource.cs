// Stand-in for the SDK's sources of the card clock (MPSDK.Protocol.Sequencer.EClockSource).
namespace MPSDK.Protocol.Sequencer
{
    public enum EClockSource
    {
        Internal,
        External
    }
}
