// Stand-in for the SDK's triggered capture on the RF field (MPSDK.Scope.IBurstClMeasure,
// CBurstClConfig and CMeasureClConfig).
using System.Collections.Generic;
using MPSDK.MPCom.Enumeration;

namespace MPSDK.Scope
{
    public interface IBurstClMeasure
    {
        /// <summary>
        /// The RF triggers the capture can start on; null when it has none.
        /// </summary>
        List<ERfMeasureTrigger> RfTriggersAvailable { get; }

        /// <summary>
        /// Limits of the delay after the trigger, in ns.
        /// </summary>
        int TriggerDelayMin { get; }

        int TriggerDelayMax { get; }

        void StartRfBurstMeasure(CBurstClConfig config);
    }

    public class CBurstClConfig
    {
        public bool Enabled { get; set; }

        public CMeasureClConfig GlobalConfig { get; set; }
    }

    public class CMeasureClConfig
    {
        /// <summary>
        /// Delay after the trigger, in ns.
        /// </summary>
        public int Delay { get; set; }

        public ERfMeasureTrigger RfTrigger { get; set; }
    }
}
