// Part of the instrument stand-in: its miscellaneous functions (MPSDK.Protocol.CRMisc), RF
// perturbations included.
using System.Collections.Generic;
using MPSDK.Coupler;
using MPSDK.MPCom;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.MPCom.Misc;

namespace MPSDK.Protocol
{
    public class CRMisc : IRMisc
    {
        private readonly CCoupler _coupler;

        public CRMisc(CCoupler coupler)
        {
            _coupler = coupler;
        }

        /// <summary>
        /// The stand-in never trips, so no pin is pending.
        /// </summary>
        public EPins IRQGet()
        {
            _coupler.Record("IRQGet");
            return EPins.NO;
        }

        public void IRQReset()
        {
            _coupler.Record("IRQReset");
        }

        /// <summary>
        /// The contactless trigger outputs the instrument has; none until its creator gives some.
        /// </summary>
        public List<CClTriggerOutId> ListClTriggerOut { get; set; }

        public void WriteOutput(int output, int state)
        {
            _coupler.Record("WriteOutput", output, state);
        }

        public void WriteOutput1Contactless(int triggerConfig, int value)
        {
            _coupler.Record("WriteOutput1Contactless", triggerConfig, value);
        }

        public void WriteOutput2Contactless(int triggerConfig, int value)
        {
            _coupler.Record("WriteOutput2Contactless", triggerConfig, value);
        }

        public void WriteOutput3Contactless(int triggerConfig, int value)
        {
            _coupler.Record("WriteOutput3Contactless", triggerConfig, value);
        }

        public void SelectInputImpedanceAnalogIn(EAnalogInImpedance impedance)
        {
            _coupler.Record("SelectInputImpedanceAnalogIn", impedance);
        }

        public void AddRfPerturbation(RfPerturbationParameters parameters)
        {
            _coupler.Record("AddRfPerturbation", parameters);
        }

        public void StartRfPerturbation(RfPerturbationParameters parameters)
        {
            _coupler.Record("StartRfPerturbation", parameters);
        }

        public void CancelRfPerturbation()
        {
            _coupler.Record("CancelRfPerturbation");
        }
    }
}
