// Stand-in for the SDK's contactless features of an instrument
// (MPSDK.Config.FeatureSupports.Contactless): what its trigger outputs and RF generation offer.
using System.Collections.Generic;
using MPSDK.MPCom.Enumeration.ContactLess;

namespace MPSDK.Config.FeatureSupports.Contactless
{
    public class CContactlessTriggersFeature
    {
        public CContactlessTriggersFeature()
        {
            TriggersAvailable = new List<CClTriggerConfig>();
        }

        /// <summary>
        /// The settings a trigger output accepts.
        /// </summary>
        public List<CClTriggerConfig> TriggersAvailable { get; set; }
    }

    public class CRfGenerationFeature
    {
        /// <summary>
        /// True when the signal can be received on a separate Rx input (Analog IN).
        /// </summary>
        public bool RxExternSupported { get; set; }

        /// <summary>
        /// True when the carrier level can be kept after an amplitude slope.
        /// </summary>
        public bool CarrierSlopeMaintainLevelSupported { get; set; }
    }
}
