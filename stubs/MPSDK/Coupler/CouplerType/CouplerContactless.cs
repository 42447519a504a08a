// Stand-in for a contactless instrument (MPSDK.Coupler.CouplerType.CouplerContactless): the
// instrument stand-in with the contactless features its creator gives it.
using System;
using System.Collections.Generic;
using MPSDK.Config.FeatureSupports.Contactless;
using MPSDK.MPCom.Enumeration;

namespace MPSDK.Coupler.CouplerType
{
    public class CouplerContactless : CCoupler
    {
        public CouplerContactless(string name, params Enum[] interfaces)
            : base(name, interfaces)
        {
            ContactlessTriggersFeatureSupported = new CContactlessTriggersFeature();
            RfGenerationFeatureSupported = new CRfGenerationFeature();
            MeasurementFeatureSupported = new CMeasurementFeature();
            CardEmulationTriggers = new List<ERfMeasureTrigger>();
        }

        public bool RfPerturbationsAvailable { get; set; }

        public bool IsAdvancedTriggersAvailable { get; set; }

        public bool AnalogInImpedanceSelectable { get; set; }

        public CMeasurementFeature MeasurementFeatureSupported { get; private set; }

        /// <summary>
        /// The RF triggers that only card emulation offers.
        /// </summary>
        public List<ERfMeasureTrigger> CardEmulationTriggers { get; set; }

        public IEnumerable<ERfMeasureTrigger> GetAvailableCardEmulationTriggers()
        {
            return CardEmulationTriggers;
        }

        public CContactlessTriggersFeature ContactlessTriggersFeatureSupported { get; private set; }

        public CRfGenerationFeature RfGenerationFeatureSupported { get; private set; }
    }
}
