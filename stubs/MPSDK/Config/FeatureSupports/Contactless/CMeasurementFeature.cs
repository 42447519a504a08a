// Stand-in for the SDK's measurement features of a contactless instrument
// (MPSDK.Config.FeatureSupports.Contactless): what its analog capture offers. Nothing is offered
// until its creator says so.
using System.Collections.Generic;
using MPSDK.MPCom.Enumeration;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Scope.MeasurementResult;

namespace MPSDK.Config.FeatureSupports.Contactless
{
    public class CMeasurementFeature
    {
        public CMeasurementFeature()
        {
            SupportedCardType = new List<EClCardType>();
            SupportedAdvancedAnalogMeasurement = new List<EAdvancedAnalogMeasurement>();
            SupportedDataRates = new Dictionary<EClCardType, List<EClDataRateRx>>();
            SupportedVoltRange = new List<EVoltRange>();
            SupportedModulationGeneration = new List<EModulationGeneration>();
        }

        public bool AdvancedAnalogMeasurementAvailable { get; set; }

        public bool PiccDataRateMeasurementAvailable { get; set; }

        public bool VovMeasurementAvalaible { get; set; }

        public bool VdcMeasurementAvalaible { get; set; }

        public IEnumerable<EClCardType> SupportedCardType { get; set; }

        public IEnumerable<EAdvancedAnalogMeasurement> SupportedAdvancedAnalogMeasurement { get; set; }

        /// <summary>
        /// The data rates of the card responses measured, by card type.
        /// </summary>
        public Dictionary<EClCardType, List<EClDataRateRx>> SupportedDataRates { get; set; }

        public List<EVoltRange> SupportedVoltRange { get; set; }

        public bool BurstInSequencerSupported { get; set; }

        public bool SelectModulationGenerationAvalaible { get; set; }

        public List<EModulationGeneration> SupportedModulationGeneration { get; set; }

        public bool ModulationShapeAvalaible { get; set; }

        public IEnumerable<EClDataRateRx> GetSupportedDataRate(EClCardType cardType)
        {
            List<EClDataRateRx> dataRates;
            return SupportedDataRates.TryGetValue(cardType, out dataRates) ? dataRates : new List<EClDataRateRx>();
        }
    }
}
