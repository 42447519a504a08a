// Stand-in for the SDK's answer to whether a sequencer action can be played by an instrument
// (the result of MPSDK.Protocol.Sequencer.CSeqActionBase.IsCompatible).
namespace MPSDK.Protocol.Sequencer
{
    public class CCompatibility
    {
        public bool IsCompatible { get; set; }
    }
}
