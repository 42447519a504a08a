// Part of the instrument stand-in: its current measurement on the contacts
// (MPSDK.Scope.CLowFreqMeasureCurrent). It measures nothing: it reads the current its creator
// gives it, as many times as the armed series asks.
using System.Collections.Generic;
using System.Linq;
using MPSDK.Coupler;
using MPSDK.MPCom.Enumeration;
using MPSDK.SmartCard;

namespace MPSDK.Scope
{
    public class CLowFreqMeasureCurrent : ILowFreqMeasureCurrent
    {
        private readonly CCoupler _coupler;
        private int _armedSamples;

        public CLowFreqMeasureCurrent(CCoupler coupler)
        {
            _coupler = coupler;
            AvailablePins = new List<CMeasurePin>();
        }

        /// <summary>
        /// The current on the contacts, in nA.
        /// </summary>
        public int Current { get; set; }

        public List<CMeasurePin> AvailablePins { get; set; }

        public IEnumerable<CMeasureTrigger> AvailableTriggers
        {
            get { return CMeasureTrigger.MeasureTriggerList; }
        }

        public void StartMeasure(EPin pin, ECurrentRange range, uint trigger, int delayUs, int nbSamples, int periodUs)
        {
            _coupler.Record("StartMeasure", pin, range, trigger, delayUs, nbSamples, periodUs);
            _armedSamples = nbSamples;
        }

        public int[] GetMeasurements(int channel, int timeoutMs)
        {
            _coupler.Record("GetMeasurements", channel, timeoutMs);
            if (_armedSamples == 0)
                return null;
            var samples = Enumerable.Repeat(Current, _armedSamples).ToArray();
            _armedSamples = 0;
            return samples;
        }

        public int GetCurrent(EPin pin, ECurrentRange range, int nbSamples)
        {
            _coupler.Record("GetCurrent", pin, range, nbSamples);
            return Current;
        }

        public int IccMonitor(EIccMonitorType type, ECurrentRange range)
        {
            _coupler.Record("IccMonitor", type, range);
            return Current;
        }
    }
}
