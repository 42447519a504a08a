// Stand-in for the SDK's reader sequencer action that raises a user event
// (MPSDK.Protocol.Sequencer.Contactless.Action.CClUserEvent).
using System;
using System.Collections.Generic;

namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class CClUserEvent : CSeqActionBase
    {
        public CClUserEvent()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClUserEvent(ICoupler coupler)
        {
        }

        /// <summary>
        /// The events that can be raised.
        /// </summary>
        public IEnumerable<EUserEvent> ListUserEvent
        {
            get { return (EUserEvent[])Enum.GetValues(typeof(EUserEvent)); }
        }

        public EUserEvent UserEvent { get; set; }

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
