/*
 * Defines the name/value/unit record the strategies return, and the strategy for a vicinity
 * modulation. That strategy turns a VicinityModulation into display items, records, text lines and
 * a tolerance check. It covers the same figures as the A-type strategy except the ringing level.
 * Each method reads the strategy's Modulation cast to VicinityModulation. Display and text values
 * scale V1 by 1000 into mV and times by 1,000,000 into µs.
 */
using System;
using SignalProcessing.EstimatorFunctions.ObjectModel;
using System.Collections.Generic;
using SignalComponentModules.ModulationFinder.ManualModulationFinderControl.ViewModel;
using SignalProcessing.ObjectModel;

namespace LanraRa.Utils.ModulationStrategy
{
	/// <summary>
	/// A plain triple. The strategies fill Value with the measurement's stored figure, unscaled,
	/// and Unit is free text.
	/// </summary>
	public class WaveformCharacteristics
	{
		public string Name { get; set; }
		public double Value { get; set; }
		public string Unit { get; set; }
	}

	public class ModulationVStrategy : AModulationStrategy
	{
		public ModulationVStrategy(IModulation mod)
			: base(mod)
		{
		}

		/// <summary>
		/// Builds six items in a fixed order. Scaled values are rounded to three decimals; for
		/// example, T3 = 0.000004 shows as 4 µs. Overshoot is a percentage and is only rounded.
		/// </summary>
		public override List<ItemViewModel> GetSignalListItem()
		{
			// The as cast gives null for any other modulation type, and reading V1 then throws
			// NullReferenceException.
			var modulation = Modulation as VicinityModulation;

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
            //Overshoot
			ItemViewModel Overshoot = new ItemViewModel { Title = "Overshoot", Value = Math.Round(modulation.OvershootAfterFallingEdge, 3), Unit = "%", ValueFormatString = "N2" };
             
            List<ItemViewModel> ret = new List<ItemViewModel>
            {
					V10, t10, t20, t3, t4, Overshoot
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
		/// Copies V1, the four times and overshoot without scaling or rounding.
		/// </summary>
		public override List<WaveformCharacteristics> GetSignalWaveformCharacteristicseList()
		{
			var modulation = Modulation as VicinityModulation;

			var ret = new List<WaveformCharacteristics>
			{
				new WaveformCharacteristics{Name ="V1", Unit ="ns", Value =modulation.V1},
                new WaveformCharacteristics{Name ="t1", Unit ="ns", Value =modulation.T1},
                new WaveformCharacteristics{Name ="t2", Unit ="ns", Value =modulation.T2},
                new WaveformCharacteristics{Name ="t3", Unit ="ns", Value =modulation.T3},
                new WaveformCharacteristics{Name ="t4", Unit ="ns", Value =modulation.T4},
                new WaveformCharacteristics{Name ="Overshoot", Unit ="ns", Value =modulation.OvershootAfterFallingEdge}
			};

			return ret;
		}

		public override EModulationType GetModulationType()
		{
			return EModulationType.V;
		}

		/// <summary>
		/// Returns true only when all six differences are within bounds. The four times must each
		/// be within 1e-7, written 10E-8, and the two rising-edge figures within 2.0. Every test
		/// runs because &amp;= does not short-circuit.
		/// </summary>
		public override bool CheckModulation(IModulation modulation)
		{
			var ret = true;

			// Direct casts throw InvalidCastException if either modulation is not a
			// VicinityModulation.
			VicinityModulation bMod = (VicinityModulation)modulation;
			VicinityModulation cMod = (VicinityModulation)Modulation;
            
            ret &= (Math.Abs(cMod.T1 - bMod.T1) <= 10E-8);

            ret &= (Math.Abs(cMod.T2 - bMod.T2) <= 10E-8);

            ret &= (Math.Abs(cMod.T3 - bMod.T3) <= 10E-8);

            ret &= (Math.Abs(cMod.T4 - bMod.T4) <= 10E-8);

            ret &= (Math.Abs(cMod.OvershootAfterRisingEdge - modulation.OvershootAfterRisingEdge) <= 2.0f);

            ret &= (Math.Abs(cMod.UndershootAfterRisingEdge - modulation.UndershootAfterRisingEdge) <= 2.0f);
			return ret;
		}

		/// <summary>
		/// Text lines use the display scaling, but V1 is rounded to four decimals while the times
		/// and overshoot are rounded to three.
		/// </summary>
		public override List<string> GetModulationCharacteristicsString()
		{
			var mod = (VicinityModulation)Modulation;

			var ret = new List<string> ();

			ret.Add("V1: " + Math.Round(mod.V1 * 1000, 4) + " mV");

			ret.Add("T1: " + Math.Round(mod.T1 * 1000000, 3) + " µs");

            ret.Add("T2: " + Math.Round(mod.T2 * 1000000, 3) + " µs");

            ret.Add("T3: " + Math.Round(mod.T3 * 1000000, 3) + " µs");

            ret.Add("T4: " + Math.Round(mod.T4 * 1000000, 3) + " µs");

            ret.Add("Overshoot: " + Math.Round(mod.OvershootAfterFallingEdge, 3) + " %");

            return ret;
            
		}
	}
}
