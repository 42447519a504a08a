// Stand-in for the SDK's contactless features of an instrument
// (MPSDK.Config.FeatureSupports.Contactless): what its trigger outputs, RF generation, ISO 14443
// protocol and measurements offer.
using System.Collections.Generic;
using MPSDK.MPCom.Enumeration;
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

        public bool RfFieldPowerPerThousandSupported { get; set; }

        public bool RfFieldPowerMvSupported { get; set; }

        /// <summary>
        /// The strongest field the instrument makes, in percent and in millivolts.
        /// </summary>
        public int MaximumRfFieldValuePercentSupported { get; set; }

        public int MaximumRfFieldValueMvSupported { get; set; }

        public bool RejectionOfInvertedLmaSupported { get; set; }

        public bool AccurateResetSupported { get; set; }

        public bool CollisionAvoidancePerThousandSupported { get; set; }

        public bool ConfigRfFieldPowerPerThousandSupported { get; set; }
    }

    public class CProtocol14443Feature
    {
        public bool PowerLevelIndication { get; set; }

        public bool DeselectAndRNakManagement { get; set; }

        public bool TypeBMissingEofHandlingAvailable { get; set; }
    }

    public class CMeasurementFeature
    {
        public CMeasurementFeature()
        {
            SupportedModulationGeneration = new List<EModulationGeneration>();
        }

        public bool SelectModulationGenerationAvalaible { get; set; }

        public List<EModulationGeneration> SupportedModulationGeneration { get; set; }
    }
}
