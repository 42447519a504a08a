// Stand-in for the SDK's reader sequencer action that sends a frame to the card and waits for its answer
// (MPSDK.Protocol.Sequencer.Contactless.Action.CClExchange).
using System.Xml.Serialization;

namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class CClExchange : CSeqActionBase
    {
        public CClExchange()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClExchange(ICoupler coupler)
        {
        }

        // A script file spells both flags EXCHANGE_ENABLE and EXCHANGE_DISABLE.
        public enum EPcdCrc
        {
            [XmlEnum("EXCHANGE_ENABLE")] Yes,
            [XmlEnum("EXCHANGE_DISABLE")] No
        }

        public enum EWaitRx
        {
            [XmlEnum("EXCHANGE_ENABLE")] Yes,
            [XmlEnum("EXCHANGE_DISABLE")] No
        }

        public string Frame { get; set; } = "";
        public int NbBitsToSend { get; set; }
        public int NoAnswerDelay { get; set; }
        public EPcdCrc PcdCrc { get; set; }
        public EWaitRx WaitRx { get; set; }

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
