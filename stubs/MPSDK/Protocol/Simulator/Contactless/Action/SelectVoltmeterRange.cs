// Stand-in for the SDK's card-emulation action that sets the vertical range of the RF voltmeter
// (MPSDK.Protocol.Simulator.Contactless.Action.SelectVoltmeterRange).
using MPSDK.MPCom.Enumeration.ContactLess;

namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class SelectVoltmeterRange : CSimActionBase
    {
        public SelectVoltmeterRange()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public SelectVoltmeterRange(ICoupler coupler)
        {
        }

        public EVoltRange Range { get; set; }
    }
}
