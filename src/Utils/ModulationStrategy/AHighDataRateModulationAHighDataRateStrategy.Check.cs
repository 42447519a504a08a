namespace LanraRa.Utils.ModulationStrategy
{
    using System;
    using System.Collections.Generic;

    using SignalComponentModules.ModulationFinder.ManualModulationFinderControl.ViewModel;

    using SignalProcessing.EstimatorFunctions.ObjectModel;
    #pragma warning disable 1591
    /// <summary>
    /// The checks and text of the high data rate strategy, with the tolerances of the A-type one; its
    /// times are held in ms.
    /// </summary>
    public partial class AHighDataRateModulationAHighDataRateStrategy
    {
        /// <summary>
        /// The figures are durations, not the instants on the signal that cursors would mark, so
        /// no pair is given.
        /// </summary>
        public override List<CursorsPair> GetSignalCursorsPairs()
        {
            return new List<CursorsPair>();
        }

        /// <summary>
        /// True when t1, t5 and t6 are within 1E-4 ms (0.1 µs) and the shoots after the edges within 2
        /// of the other capture's; a capture of another type throws at the cast.
        /// </summary>
        public override bool CheckModulation(IModulation modulation)
        {
            var ret = true;

            var bMod = (AHighDataRateModulation)modulation;
            var cMod = (AHighDataRateModulation)Modulation;

            ret &= (Math.Abs(cMod.T1 - bMod.T1) <= 10E-5);

            ret &= (Math.Abs(cMod.T5 - bMod.T5) <= 10E-5);

            ret &= (Math.Abs(cMod.T6 - bMod.T6) <= 10E-5);

            ret &= (Math.Abs(cMod.OvershootAfterFallingEdge - bMod.OvershootAfterFallingEdge) <= 2.0f);

            ret &= (Math.Abs(cMod.UndershootAfterRisingEdge - bMod.UndershootAfterRisingEdge) <= 2.0f);

            return ret;
        }

        /// <summary>
        /// The times in ns, as the display rows show them, then the shoots.
        /// </summary>
        public override List<string> GetModulationCharacteristicsString()
        {
            var mod = (AHighDataRateModulation)Modulation;

            return new List<string>
            {
                "T1: " + Math.Round(mod.T1 * 1e6d) + " ns",
                "T5: " + Math.Round(mod.T5 * 1e6d) + " ns",
                "T6: " + Math.Round(mod.T6 * 1e6d) + " ns",
                "Overshoot: " + Math.Round(mod.OvershootAfterFallingEdge, 3) + " %",
                "Undershoot: " + Math.Round(mod.UndershootAfterRisingEdge, 3) + " %"
            };
        }
    }
}
