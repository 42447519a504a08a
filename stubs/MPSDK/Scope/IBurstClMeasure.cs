// Stand-in for the SDK's RF capture of the instrument (MPSDK.Scope.IBurstClMeasure).
using System.Collections.Generic;
using MPSDK.MPCom.Enumeration;

namespace MPSDK.Scope
{
    public interface IBurstClMeasure
    {
        /// <summary>
        /// The triggers that can start a capture.
        /// </summary>
        IList<ERfMeasureTrigger> RfTriggersAvailable { get; }

        /// <summary>
        /// Bounds of the delay between trigger and capture, in ns.
        /// </summary>
        int TriggerDelayMin { get; }

        int TriggerDelayMax { get; }
    }
}
