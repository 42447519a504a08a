// Stand-in for the SDK's miscellaneous instrument functions (MPSDK.Protocol.IRMisc): interrupts,
// auxiliary outputs and contactless trigger outputs.
using System.Collections.Generic;
using MPSDK.MPCom;
using MPSDK.MPCom.Enumeration.ContactLess;

namespace MPSDK.Protocol
{
    public interface IRMisc
    {
        /// <summary>
        /// The contactless trigger outputs, null when the instrument has none.
        /// </summary>
        List<CClTriggerOutId> ListClTriggerOut { get; }

        /// <summary>
        /// The pin whose interrupt (an overcurrent) is pending.
        /// </summary>
        EPins IRQGet();

        void IRQReset();

        void WriteOutput(int output, int state);

        void WriteOutput1Contactless(int triggerConfig, int value);

        void WriteOutput2Contactless(int triggerConfig, int value);

        void WriteOutput3Contactless(int triggerConfig, int value);

        void SelectInputImpedanceAnalogIn(EAnalogInImpedance impedance);
    }
}
