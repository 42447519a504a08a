/*
 * Presents the timings and edge values of an AHighDataRateModulation in two forms: as display rows
 * and as named waveform characteristics. Both lists read the base class's Modulation, cast to
 * AHighDataRateModulation, and use the same order. GetModulationType reports the modulation as
 * Type0.
 */
namespace LanraRa.Utils.ModulationStrategy
{
    using System.Collections.Generic;

    using SignalComponentModules.ModulationFinder.ManualModulationFinderControl.ViewModel;

    using SignalProcessing.EstimatorFunctions.ObjectModel;
    using SignalProcessing.ObjectModel;
    #pragma warning disable 1591
    public partial class AHighDataRateModulationAHighDataRateStrategy : AModulationStrategy
    {
        public AHighDataRateModulationAHighDataRateStrategy(IModulation mod)
            : base(mod)
        {
        }

        public override List<ItemViewModel> GetSignalListItem()
        {
            // Precondition: Modulation must be an AHighDataRateModulation; otherwise the as-cast
            // yields null and the first member access throws NullReferenceException.
            var mod = Modulation as AHighDataRateModulation;
            // Timings are multiplied by 1e6 for display and shown with no decimals; a T1 of 0.0025
            // becomes 2500, shown as 2,500 under an English culture.
            var t1 = new ItemViewModel { Title = "t1", Value = mod.T1 * 1e6d, Unit = "ns", ValueFormatString = "N0" };
            var t5 = new ItemViewModel { Title = "t5", Value = mod.T5 * 1e6d, Unit = "ns", ValueFormatString = "N0" };
            var t6 = new ItemViewModel { Title = "t6", Value = mod.T6 * 1e6d, Unit = "ns", ValueFormatString = "N0" };

            // NaN marks rows that this modulation gives no value for. The ringing and overshoot
            // duration rows also carry a minimum of zero.
            var ringing = new ItemViewModel { Title = "Ringing Duration", Value = double.NaN, MinimumValue = 0d, Unit = "%", ValueFormatString = "N2" };
            // Overshoot and undershoot are percentages of the step, shown with two decimals.
            var overshoot = new ItemViewModel { Title = "Overshoot", Value = mod.OvershootAfterFallingEdge, Unit = "%", ValueFormatString = "N2" };
            var overshootDuration = new ItemViewModel { Title = "Overshoot Duration", Value = double.NaN, MinimumValue = 0d, Unit = "ns", ValueFormatString = "N0" };
            var undershoot = new ItemViewModel { Title = "Undershoot", Value = mod.UndershootAfterRisingEdge, Unit = "%", ValueFormatString = "N2" };
            var undershootDuration = new ItemViewModel { Title = "Undershoot Duration", Value = double.NaN, Unit = "ns", ValueFormatString = "N0" };


            // This row order is the same order GetSignalWaveformCharacteristicseList uses.
            var ret = new List<ItemViewModel> { t1, t5, t6, ringing, overshoot, overshootDuration, undershoot, undershootDuration };

            return ret;
        }

        public override List<WaveformCharacteristics> GetSignalWaveformCharacteristicseList()
        {
            var mod = Modulation as AHighDataRateModulation;
            // Values are passed unscaled, unlike the display rows, with NaN in the same three
            // rows.
            var ret = new List<WaveformCharacteristics>
                      {
                          new WaveformCharacteristics {Name = "t1", Unit = "ns", Value = mod.T1},
                          new WaveformCharacteristics {Name = "t5", Unit = "ns", Value = mod.T5},
                          new WaveformCharacteristics {Name = "t6", Unit = "ns", Value = mod.T6},
                          new WaveformCharacteristics {Name = "Ringing Duration", Unit = "%", Value = double.NaN},
                          new WaveformCharacteristics {Name = "Overshoot", Unit = "ns", Value = mod.OvershootAfterFallingEdge},
                          new WaveformCharacteristics {Name = "Overshoot Duration", Unit = "ns", Value = double.NaN},
                          new WaveformCharacteristics {Name = "Undershoot", Unit = "ns", Value = mod.UndershootAfterRisingEdge},
                          new WaveformCharacteristics {Name = "Undershoot Duration", Unit = "ns", Value = double.NaN},
                      };
            return ret;
        }

        public override EModulationType GetModulationType()
        {
            // Every instance returns this value, whatever the modulation holds.
            return EModulationType.Type0;
        }
    }
}
