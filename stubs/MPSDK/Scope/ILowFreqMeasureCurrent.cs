// Stand-in for the SDK's current measurement on the contacts (MPSDK.Scope.ILowFreqMeasureCurrent).
using System.Collections.Generic;
using MPSDK.MPCom.Enumeration;
using MPSDK.SmartCard;

namespace MPSDK.Scope
{
    public interface ILowFreqMeasureCurrent
    {
        List<CMeasurePin> AvailablePins { get; }

        IEnumerable<CMeasureTrigger> AvailableTriggers { get; }

        /// <summary>
        /// Arms a series of nbSamples measurements, one every periodUs, delayUs after the trigger.
        /// </summary>
        void StartMeasure(EPin pin, ECurrentRange range, uint trigger, int delayUs, int nbSamples, int periodUs);

        /// <summary>
        /// The samples of the armed series, in nA; null when none was armed.
        /// </summary>
        int[] GetMeasurements(int channel, int timeoutMs);

        /// <summary>
        /// The average current on the contact over nbSamples measurements, in nA.
        /// </summary>
        int GetCurrent(EPin pin, ECurrentRange range, int nbSamples);

        /// <summary>
        /// Starts, reads (the maximum Icc, in nA) or stops the Icc monitoring.
        /// </summary>
        int IccMonitor(EIccMonitorType type, ECurrentRange range);
    }
}
