// Part of the instrument stand-in: the analog capture and measurements of a contactless lower
// tester (MPSDK.Scope.Burst.TCL3BurstClMeasure). It measures nothing: it returns the values its
// creator gives it. An analog measurement needs the reception on the separate Rx input (Analog
// IN), as selected through the ISO 14443 layer; without it the instrument refuses with error 532.
using System.Collections.Generic;
using System.IO;
using MPModel.Exceptions;
using MPSDK.Coupler;
using MPSDK.MPCom.Enumeration;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;
using MPSDK.Scope.MeasurementResult;

namespace MPSDK.Scope.Burst
{
    public class TCL3BurstClMeasure : IBurstClMeasure
    {
        private readonly CCoupler _coupler;

        public TCL3BurstClMeasure(CCoupler coupler)
        {
            _coupler = coupler;
        }

        public List<ERfMeasureTrigger> RfTriggersAvailable { get; set; }

        public int TriggerDelayMin { get; set; }

        public int TriggerDelayMax { get; set; }

        /// <summary>
        /// The data rate of the last card response, in bit/s.
        /// </summary>
        public uint DataRate { get; set; }

        /// <summary>
        /// The voltage on the AUX1 connector, in mV.
        /// </summary>
        public uint VdcIn { get; set; }

        /// <summary>
        /// The value of the analog measurements.
        /// </summary>
        public double AnalogueValue { get; set; }

        public void StartRfBurstMeasure(CBurstClConfig config)
        {
            _coupler.Record("StartRfBurstMeasure", config);
        }

        public uint GetDataRate(EClCardType cardType)
        {
            _coupler.Record("GetDataRate", cardType);
            return DataRate;
        }

        public uint GetVdcIn(uint durationMs)
        {
            _coupler.Record("GetVdcIn", durationMs);
            return VdcIn;
        }

        public void SelectRange(EVoltRange range)
        {
            _coupler.Record("SelectRange", range);
        }

        public void StartVpStepMeasurement(uint stepMv)
        {
            _coupler.Record("StartVpStepMeasurement", stepMv);
        }

        public void StopVpStepMeasurement()
        {
            _coupler.Record("StopVpStepMeasurement");
        }

        /// <summary>
        /// Measures on the last card response; with captureSignal the trace is written to
        /// mpatFile.
        /// </summary>
        public AnalogueMeasurementResult PerformAnalogueMeasurement(EAdvancedAnalogMeasurement measurement, EClCardType cardType, EClDataRateRx dataRate, bool captureSignal, string mpatFile)
        {
            _coupler.Record("PerformAnalogueMeasurement", measurement, cardType, dataRate, captureSignal, mpatFile);
            var layer = _coupler.GetProtocolInterface(EProtocolInterface.A) as CR14443_TypeA;
            if (layer == null || layer.SeparatedRx != (int)ESeparatedRx.EnumESeparatedRxAnalogInRxOut)
                throw new CMPException("External Rx channel not selected", 532, "TCL3BurstClMeasure", "PerformAnalogueMeasurement");
            if (captureSignal)
                File.WriteAllText(mpatFile, string.Empty);
            return new AnalogueMeasurementResult(AdvancedMeasurementFactory.GetAnalogueMeasurementName(measurement), AnalogueValue);
        }
    }
}
