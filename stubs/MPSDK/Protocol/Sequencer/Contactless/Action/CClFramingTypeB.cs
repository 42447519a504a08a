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
            [EnumDisplayName("SOF low")] SOF_Low,
            [EnumDisplayName("SOF high")] SOF_High,
            [EnumDisplayName("Start bit")] Start,
            b0, b1, b2, b3, b4, b5, b6, b7,
            [EnumDisplayName("Stop bit")] Stop,
            [EnumDisplayName("Extra guard time")] EGT,
            [EnumDisplayName("EOF")] EOF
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
