// Stand-in for the SDK's voltage measurement on the contacts (MPSDK.Scope.ILowFreqMeasureVoltage).
using System.Collections.Generic;
using MPSDK.SmartCard;

namespace MPSDK.Scope
{
    public interface ILowFreqMeasureVoltage
    {
        IEnumerable<CMeasurePin> AvailablePins { get; }

        void StartMeasure(EPin pin, uint trigger, int delayUs, int nbSamples, int periodUs);

        /// <summary>
        /// The samples of the armed series, in mV (0 asks for all of them); null when none was
        /// armed.
        /// </summary>
        int[] GetMeasurements(int nbMeasures, int timeoutMs);

        /// <summary>
        /// The voltage on the contact, in mV.
        /// </summary>
        int GetVoltage(EPin pin);
    }
}
