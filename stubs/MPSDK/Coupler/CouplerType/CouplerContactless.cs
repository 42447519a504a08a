// Stand-in for a contactless instrument (MPSDK.Coupler.CouplerType.CouplerContactless): the
// instrument stand-in with the contactless features its creator gives it.
using System;
using System.Collections.Generic;
using MPSDK.Config.FeatureSupports.Contactless;
using MPSDK.Config.FeatureSupports.Qi;
using MPSDK.MPCom.Enumeration.ContactLess;

namespace MPSDK.Coupler.CouplerType
{
    public class CouplerContactless : CCoupler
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
            ProtocolFeliCaFeatureSupported = new CProtocolFeliCaFeature();
            ProtocolVicinityFeatureSupported = new CProtocolVicinityFeature();
        }

        /// <summary>
        /// True when the instrument works in NFC active mode and emulates cards.
        /// </summary>
        public bool ActiveModeAvailable { get; set; }

        public bool CardEmulationAvailable { get; set; }

        /// <summary>
        /// True when the instrument offers the ISO 15693:2016 fast data rates.
        /// </summary>
        public bool Iso15693_2016 { get; set; }

        public bool Iso15693_2016Supported()
        {
            return Iso15693_2016;
        }

        public CProtocolFeliCaFeature ProtocolFeliCaFeatureSupported { get; private set; }

        public CProtocolVicinityFeature ProtocolVicinityFeatureSupported { get; private set; }

        /// <summary>
        /// True when the instrument is built on the TCL2 platform.
        /// </summary>
        public bool Tcl2Based { get; set; }

        public CProtocol14443Feature Protocol14443FeatureSupported { get; private set; }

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

        public CContactlessTriggersFeature ContactlessTriggersFeatureSupported { get; private set; }

        public CRfGenerationFeature RfGenerationFeatureSupported { get; private set; }

        public CQiFeature QiFeatureSupported { get; private set; }
    }
}
