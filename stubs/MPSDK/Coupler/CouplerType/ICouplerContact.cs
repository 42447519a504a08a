// Stand-in for the SDK's contact instrument (MPSDK.Coupler.CouplerType.ICouplerContact).
using System.Collections.Generic;
using MPSDK.SmartCard;

namespace MPSDK.Coupler.CouplerType
{
    public interface ICouplerContact
    {
        /// <summary>
        /// The contacts the sequencer can force.
        /// </summary>
        List<EPin> GetSequencerContactAvailable();
    }
}
