// Stand-in for the SDK's reader sequencer action that sets a Type B framing time, in clock cycles
// (MPSDK.Protocol.Sequencer.Contactless.Action.CClFramingTypeB).
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class CClFramingTypeB : CSeqActionBase
    {
        public CClFramingTypeB()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClFramingTypeB(ICoupler coupler)
        {
        }

        public enum EType
        {
            [EnumDisplayName("SOF low")] SofLow,
            [EnumDisplayName("SOF high")] SofHigh,
            [EnumDisplayName("EOF")] Eof,
            [EnumDisplayName("Extra guard time")] Egt
        }

        public EType CommandType { get; set; }
        public int ParameterValue { get; set; }

        public override string Command
        {
            get { return CActionText.Describe(this); }
        }

        public override void Copy(CSeqActionBase action)
        {
            CActionText.CopyValues(action, this);
        }
    }
}
