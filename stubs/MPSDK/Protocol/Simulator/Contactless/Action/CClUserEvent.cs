// Stand-in for the SDK's card-emulation action that raises a user event during the emulation
// (MPSDK.Protocol.Simulator.Contactless.Action.CClUserEvent).
using System;
using System.Collections.Generic;
using MPSDK.Protocol.Sequencer;

namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class CClUserEvent : CSimActionBase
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
    }
}
