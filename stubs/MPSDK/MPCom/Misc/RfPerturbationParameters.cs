// Stand-in for the SDK's settings of an RF perturbation (MPSDK.MPCom.Misc.RfPerturbationParameters).
using MPSDK.MPCom.Enumeration;
using MPSDK.MPCom.Enumeration.ContactLess;

namespace MPSDK.MPCom.Misc
{
    public class RfPerturbationParameters
    {
        public ERfPerturbation PerturbationType { get; set; }

        /// <summary>
        /// In percent of the unmodulated field.
        /// </summary>
        public double Amplitude { get; set; }

        /// <summary>
        /// Delay after the trigger, in ns.
        /// </summary>
        public long Delay { get; set; }

        /// <summary>
        /// In ns.
        /// </summary>
        public long Duration { get; set; }

        /// <summary>
        /// int.MaxValue repeats the perturbation on each trigger.
        /// </summary>
        public int Occurences { get; set; }

        public ERfMeasureTrigger StartTrigger { get; set; }

        public bool MaintainLevel { get; set; }
    }
}
