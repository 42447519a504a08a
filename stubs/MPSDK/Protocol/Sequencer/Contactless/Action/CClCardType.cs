// Stand-in for the SDK's reader sequencer action that sets the card type the reader talks to
// (MPSDK.Protocol.Sequencer.Contactless.Action.CClCardType).
using System.Collections.Generic;
using System.Linq;
using MPSDK.MPCom.Enumeration.ContactLess;
using CClCardTypeValue = MPSDK.MPCom.Enumeration.ContactLess.CClCardType;

namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class CClCardType : CSeqActionBase
    {
        public CClCardType()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClCardType(ICoupler coupler)
        {
        }

        /// <summary>
        /// The types the instrument can talk to, Type A first.
        /// </summary>
        public List<CClCardTypeValue> ListCardType
        {
            get { return new CContactLessEFactory().ListClCardType.ToList(); }
        }

        public EClCardType CardType { get; set; }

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
