/*
 * Turns an A-type modulation measurement into what the application shows and compares: display
 * items, name/value/unit records, text lines, and a tolerance check against another measurement.
 * Each method reads the strategy's Modulation cast to AModulation. Display and text values scale
 * V1 by 1000 into mV and times by 1,000,000 into µs, so they are held in volts and seconds. The
 * record list passes the raw values unchanged.
 */
using System;
using SignalComponentModules.ModulationFinder.ManualModulationFinderControl.ViewModel;
using System.Collections.Generic;
using SignalProcessing.EstimatorFunctions.ObjectModel;
using SignalProcessing.ObjectModel;

namespace LanraRa.Utils.ModulationStrategy
{
	public class ModulationAStrategy : AModulationStrategy
	{
		public ModulationAStrategy(IModulation mod)
			: base(mod)
		{
		}

		/// <summary>
		/// Builds seven items in a fixed order. Each value is scaled, then rounded to three
		/// decimals with Math.Round's default round-half-to-even. For example, T1 = 0.0000025
		/// becomes 2.5 µs and V1 = 0.0123 becomes 12.3 mV. Ringing level and overshoot are
		/// percentages and are only rounded.
		/// </summary>
		public override List<ItemViewModel> GetSignalListItem()
		{
			// The as cast gives null for any other modulation type, and reading V1 then throws
			// NullReferenceException.
			var modulation = Modulation as AModulation;

			//V1
			ItemViewModel V10 = new ItemViewModel { Title = "V1", Value = Math.Round(modulation.V1 * 1000, 3), Unit = "mV", ValueFormatString = "N0" };
			//t1
			ItemViewModel t10 = new ItemViewModel { Title = "t1", Value = Math.Round(modulation.T1 * 1000000, 3), Unit = "µs", ValueFormatString = "N0" };
            //t2
            ItemViewModel t20 = new ItemViewModel { Title = "t2", Value = Math.Round(modulation.T2 * 1000000, 3), Unit = "µs", ValueFormatString = "N0" };
            //t3
            ItemViewModel t3 = new ItemViewModel { Title = "t3", Value = Math.Round(modulation.T3 * 1000000, 3), Unit = "µs", ValueFormatString = "N0" };
			//t4
			ItemViewModel t4 = new ItemViewModel { Title = "t4", Value = Math.Round(modulation.T4 * 1000000, 3), Unit = "µs", ValueFormatString = "N0" };
            //Ringing Level
            ItemViewModel ringingLevel = new ItemViewModel { Title = "Ringing Level", Value = Math.Round(modulation.RingingLevel, 3), Unit = "%", ValueFormatString = "N2" };
            //Overshoot
			ItemViewModel Overshoot = new ItemViewModel { Title = "Overshoot", Value = Math.Round(modulation.OvershootAfterFallingEdge, 3), Unit = "%", ValueFormatString = "N2" };
             
            List<ItemViewModel> ret = new List<ItemViewModel>
            {
					V10, t10, t20, t3, t4, ringingLevel, Overshoot
            };

			return ret;
		}

		/// <summary>
		/// The figures are durations, not the instants on the signal that cursors would mark, so
		/// no pair is given.
		/// </summary>
		public override List<CursorsPair> GetSignalCursorsPairs()
		{
			return new List<CursorsPair>();
		}

		/// <summary>
		/// Values are copied without scaling or rounding, so the consumer receives the stored
		/// figures directly.
		/// </summary>
		public override List<WaveformCharacteristics> GetSignalWaveformCharacteristicseList()
		{
			var modulation = Modulation as AModulation;

			var ret = new List<WaveformCharacteristics>
			{
				new WaveformCharacteristics{Name ="V1", Unit ="ns", Value =modulation.V1},
                new WaveformCharacteristics{Name ="t1", Unit ="ns", Value =modulation.T1},
                new WaveformCharacteristics{Name ="t2", Unit ="ns", Value =modulation.T2},
                new WaveformCharacteristics{Name ="t3", Unit ="ns", Value =modulation.T3},
                new WaveformCharacteristics{Name ="t4", Unit ="ns", Value =modulation.T4},
                new WaveformCharacteristics{Name ="Ringing Level", Unit ="%", Value =modulation.RingingLevel},
                new WaveformCharacteristics{Name ="Overshoot", Unit ="ns", Value =modulation.OvershootAfterFallingEdge}
			};

			return ret;
		}

		public override EModulationType GetModulationType()
		{
			return EModulationType.A;
		}

		/// <summary>
		/// Compares this strategy's measurement with another. Both casts throw InvalidCastException
		/// unless each side is an AModulation.
		/// </summary>
		public override bool CheckModulation(IModulation modulation)
		{
			var ret = true;

			AModulation bMod = (AModulation)modulation;
			AModulation cMod = (AModulation)Modulation;

			// Every test runs because &= on bool does not short-circuit, and the result is true
			// only when all six pass. 10E-8 is 1e-7: a T1 of 2.00e-6 against 2.08e-6 differs by
			// 8e-8 and passes.
			ret &= (Math.Abs(cMod.T1 - bMod.T1) <= 10E-8);

            ret &= (Math.Abs(cMod.T2 - bMod.T2) <= 10E-8);

            ret &= (Math.Abs(cMod.T3 - bMod.T3) <= 10E-8);

            ret &= (Math.Abs(cMod.T4 - bMod.T4) <= 10E-8);

            // Rising-edge overshoot and undershoot may each differ by at most 2.0.
            ret &= (Math.Abs(cMod.OvershootAfterRisingEdge - modulation.OvershootAfterRisingEdge) <= 2.0f);

            ret &= (Math.Abs(cMod.UndershootAfterRisingEdge - modulation.UndershootAfterRisingEdge) <= 2.0f);

			return ret;
		}

		/// <summary>
		/// Uses the display scaling, but V1 is rounded to four decimals rather than three, and the
		/// numbers are concatenated with the current culture's default formatting.
		/// </summary>
		public override List<string> GetModulationCharacteristicsString()
		{
			AModulation mod = (AModulation)Modulation;

			var ret = new List<string>();

			ret.Add("V1: " + Math.Round(mod.V1 * 1000, 4) + " mV");

			ret.Add("T1: " + Math.Round(mod.T1 * 1000000, 3) + " µs");

            ret.Add("T2: " + Math.Round(mod.T2 * 1000000, 3) + " µs");

            ret.Add("T3: " + Math.Round(mod.T3 * 1000000, 3) + " µs");

            ret.Add("T4: " + Math.Round(mod.T4 * 1000000, 3) + " µs");

            ret.Add("Ringing Level: " + Math.Round(mod.RingingLevel, 3) + " %");

            ret.Add("Overshoot: " + Math.Round(mod.OvershootAfterFallingEdge, 3) + " %");

            return ret;
		}
	}
}
