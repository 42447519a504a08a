// Part of the instrument stand-in: its voltage measurement on the contacts
// (MPSDK.Scope.CLowFreqMeasureVoltage). It measures nothing: it reads the voltage its creator
// gives it, as many times as the armed series asks.
using System.Collections.Generic;
using System.Linq;
using MPSDK.Coupler;
using MPSDK.SmartCard;

namespace MPSDK.Scope
{
    public class CLowFreqMeasureVoltage : ILowFreqMeasureVoltage
    {
        private readonly CCoupler _coupler;
        private int _armedSamples;

        public CLowFreqMeasureVoltage(CCoupler coupler)
        {
            _coupler = coupler;
            AvailablePins = new List<CMeasurePin>();
        }

        /// <summary>
        /// The voltage on the contacts, in mV.
        /// </summary>
        public int Voltage { get; set; }

        public IEnumerable<CMeasurePin> AvailablePins { get; set; }

        public void StartMeasure(EPin pin, uint trigger, int delayUs, int nbSamples, int periodUs)
        {
            _coupler.Record("StartMeasure", pin, trigger, delayUs, nbSamples, periodUs);
            _armedSamples = nbSamples;
        }

        public int[] GetMeasurements(int nbMeasures, int timeoutMs)
        {
            _coupler.Record("GetMeasurements", nbMeasures, timeoutMs);
            if (_armedSamples == 0)
                return null;
            var samples = Enumerable.Repeat(Voltage, nbMeasures == 0 ? _armedSamples : nbMeasures).ToArray();
            _armedSamples = 0;
            return samples;
        }

        public int GetVoltage(EPin pin)
        {
            _coupler.Record("GetVoltage", pin);
            return Voltage;
        }
    }
}
