// Stand-in for a contactless instrument (MPSDK.Coupler.CouplerType.CouplerContactless): the
// instrument stand-in with the contactless features its creator gives it.
using System;
using System.Collections;
using System.Collections.Generic;
using MPSDK.Config.FeatureSupports.Contactless;
using MPSDK.Config.FeatureSupports.Qi;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.MPCom.Enumeration;

namespace MPSDK.Coupler.CouplerType
{
    public class CouplerContactless : CCoupler, ICouplerContactless
    {
        public CouplerContactless(string name, params Enum[] interfaces)
            : base(name, interfaces)
        {
            ContactlessTriggersFeatureSupported = new CContactlessTriggersFeature();
            RfGenerationFeatureSupported = new CRfGenerationFeature();
            QiFeatureSupported = new CQiFeature();
            Protocol14443FeatureSupported = new CProtocol14443Feature();
            MeasurementFeatureSupported = new CMeasurementFeature();
            AvailableUnitsPiccResponseTime = new List<EClUnit>();
            AllowedDataRateTx = new List<EClDataRateTx>();
            AllowedDataRateRx = new List<EClDataRateRx>();
            CardEmulationTriggers = new List<ERfMeasureTrigger>();
            ProtocolFeliCaFeatureSupported = new CProtocolFeliCaFeature();
            ProtocolVicinityFeatureSupported = new CProtocolVicinityFeature();
        }

        public CProtocolFeliCaFeature ProtocolFeliCaFeatureSupported { get; private set; }

        public CProtocolVicinityFeature ProtocolVicinityFeatureSupported { get; private set; }

        /// <summary>
        /// True when the instrument is built on the TCL2 platform.
        /// </summary>
        public bool Tcl2Based { get; set; }

        public CProtocol14443Feature Protocol14443FeatureSupported { get; private set; }

        public bool RfPerturbationsAvailable { get; set; }

        public bool IsAdvancedTriggersAvailable { get; set; }

        public bool AnalogInImpedanceSelectable { get; set; }

        public CMeasurementFeature MeasurementFeatureSupported { get; private set; }

        /// <summary>
        /// The units in which the instrument measures the card's response time.
        /// </summary>
        public List<EClUnit> AvailableUnitsPiccResponseTime { get; set; }

        /// <summary>
        /// The data rates the instrument offers, from reader to card and back.
        /// </summary>
        public List<EClDataRateTx> AllowedDataRateTx { get; set; }

        public List<EClDataRateRx> AllowedDataRateRx { get; set; }

        public List<EClUnit> GetAvailableUnitsPiccResponseTime()
        {
            return AvailableUnitsPiccResponseTime;
        }

        public List<EClDataRateTx> GetAllowedDataRateTx()
        {
            return AllowedDataRateTx;
        }

        public List<EClDataRateRx> GetAllowedDataRateRx()
        {
            return AllowedDataRateRx;
        }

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

        public CQiFeature QiFeatureSupported { get; private set; }

        /// <summary>
        /// True when the instrument can emulate a card, has an NFC antenna, and talks NFC in active
        /// mode.
        /// </summary>
        public bool CardEmulationAvailable { get; set; }

        public bool NfcAntennaAvailable { get; set; }

        public bool ActiveModeAvailable { get; set; }

        public bool CardEmulationSequencerWaitTrigInAvailable { get; set; }

        /// <summary>
        /// True when the instrument follows ISO/IEC 15693:2016.
        /// </summary>
        public bool Iso15693_2016 { get; set; }

        /// <summary>
        /// The data rates and card types of the card emulation, and the triggers it adds to the
        /// RF capture's.
        /// </summary>
        public List<CClDataRateTx> AllowedDataRateCardEmulationTx { get; set; } = new List<CClDataRateTx>();

        public List<CClDataRateRx> AllowedDataRateCardEmulationRx { get; set; } = new List<CClDataRateRx>();

        public List<CClCardType> CardEmulationCardTypes { get; set; } = new List<CClCardType>();

        public bool Iso15693_2016Supported()
        {
            return Iso15693_2016;
        }

        public List<CClDataRateTx> GetAllowedDataRateCardEmulationTx()
        {
            return AllowedDataRateCardEmulationTx;
        }

        public List<CClDataRateRx> GetAllowedDataRateCardEmulationRx()
        {
            return AllowedDataRateCardEmulationRx;
        }

        public IEnumerable GetCardEmulationCardType()
        {
            return CardEmulationCardTypes;
        }
    }
}
