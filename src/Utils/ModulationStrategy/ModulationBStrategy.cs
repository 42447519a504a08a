/*
 * Turns a B-type modulation measurement into display items, name/value/unit records, text lines,
 * and a tolerance check against another measurement. The measurement is described by V1, fall and
 * rise times Tf and Tr, and overshoot and undershoot after each edge. Every method reads the
 * strategy's Modulation cast to BModulation. Display and text values scale V1 by 1000 into mV and
 * times by 1,000,000 into µs. The record list passes raw values and carries only four of the
 * figures.
 */
using System;
using SignalComponentModules.ModulationFinder.ManualModulationFinderControl.ViewModel;
using System.Collections.Generic;
using SignalProcessing.EstimatorFunctions.ObjectModel;
using SignalProcessing.ObjectModel;

namespace LanraRa.Utils.ModulationStrategy
{
	public class ModulationBStrategy : AModulationStrategy
	{
		public ModulationBStrategy(IModulation mod)
			: base(mod)
		{
		}

		/// <summary>
		/// Builds eight items with scaled values rounded to three decimals; for example, Tf =
		/// 0.0000015 shows as 1.5 µs. The last two items both read UndershootAfterRisingEdge, so
		/// that figure appears twice under different titles.
		/// </summary>
		public override List<ItemViewModel> GetSignalListItem()
		{
			// The as cast gives null for a non-B modulation, and the first property read then
			// throws NullReferenceException.
			var modulation = Modulation as BModulation;

			//V1
			ItemViewModel V10 = new ItemViewModel { Title = "V1", Value = Math.Round(modulation.V1 * 1000, 3), Unit = "mV", ValueFormatString = "N0" };
			//Tf
			ItemViewModel ttD = new ItemViewModel { Title = "Tf", Value = Math.Round(modulation.Tf * 1000000, 3), Unit = "µs", ValueFormatString = "N0" };
			//Tr
			ItemViewModel tdV = new ItemViewModel { Title = "Tr", Value = Math.Round(modulation.Tr * 1000000, 3), Unit = "µs", ValueFormatString = "N0" };
			//overshoot_falling
            ItemViewModel overshootFallingEdge = new ItemViewModel { Title = "Overshoot after falling", Value = Math.Round(modulation.OvershootAfterFallingEdge, 3), Unit = "%", ValueFormatString = "N2" };
			//undershoot_falling
			ItemViewModel undershootFallingEdge = new ItemViewModel { Title = "undershoot after falling", Value = Math.Round(modulation.UndershootAfterFallingEdge, 3), Unit = "%", ValueFormatString = "N2" };
            //overshoot_rising
            ItemViewModel overshootRisingEdge = new ItemViewModel { Title = "Overshoot after rising", Value = Math.Round(modulation.OvershootAfterRisingEdge, 3), Unit = "%", ValueFormatString = "N2" };
            //undershoot_rising
            ItemViewModel undershootRisingEdge = new ItemViewModel { Title = "undershoot after rising", Value = Math.Round(modulation.UndershootAfterRisingEdge, 3), Unit = "%", ValueFormatString = "N2" };
            //undershoot_rising
            ItemViewModel UndershootAfterRisingEdge = new ItemViewModel { Title = "Undershootafter rising", Value = Math.Round(modulation.UndershootAfterRisingEdge, 3), Unit = "%", ValueFormatString = "N2" };

			List<ItemViewModel> ret = new List<ItemViewModel>
			{
					V10, ttD,tdV, overshootFallingEdge, undershootFallingEdge, overshootRisingEdge, undershootRisingEdge, UndershootAfterRisingEdge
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
		/// Returns Tr, Tf, falling-edge overshoot and rising-edge undershoot in that order,
		/// unscaled and unrounded. This order differs from the display list.
		/// </summary>
		public override List<WaveformCharacteristics> GetSignalWaveformCharacteristicseList()
		{
			var modulation = Modulation as BModulation;

			var ret = new List<WaveformCharacteristics>
			{
				new WaveformCharacteristics{Name ="Tr", Unit ="ns", Value =modulation.Tr},
				new WaveformCharacteristics{Name ="Tf", Unit ="ns", Value =modulation.Tf},
				new WaveformCharacteristics{Name ="Overshoot", Unit ="ns", Value =modulation.OvershootAfterFallingEdge},
				new WaveformCharacteristics{Name ="Undershoot", Unit ="ns", Value =modulation.UndershootAfterRisingEdge}
			};

			return ret;
		}

		public override EModulationType GetModulationType()
		{
			return EModulationType.B;
		}

		/// <summary>
		/// All seven tests run because &amp;= does not short-circuit, and all must pass for a true
		/// result.
		/// </summary>
		public override bool CheckModulation(IModulation modulation)
		{
			var ret = true;

			// Direct casts throw InvalidCastException unless both modulations are BModulation.
			BModulation bMod = (BModulation)modulation;
			BModulation cMod = (BModulation)Modulation;

            // The Modulation figure may differ by at most 1.44e-7.
            ret &= (Math.Abs(cMod.Modulation - bMod.Modulation) <= 1.44E-7);
            // 20E-8 is 2e-7, so a Tf of 1.00e-6 against 1.15e-6 differs by 1.5e-7 and passes. Tr
            // uses the same bound.
            ret &= (Math.Abs(cMod.Tf - bMod.Tf) <= 20E-8);
            // 005E-1f is 0.5, the same bound as the other three overshoot and undershoot checks.
            ret &= (Math.Abs(cMod.OvershootAfterFallingEdge - bMod.OvershootAfterFallingEdge) <= 005E-1f);
            ret &= (Math.Abs(cMod.UndershootAfterFallingEdge - bMod.UndershootAfterFallingEdge) <= 0.5f);
            ret &= (Math.Abs(cMod.Tr - bMod.Tr) <= 20E-8);
            ret &= (Math.Abs(cMod.OvershootAfterRisingEdge - bMod.OvershootAfterRisingEdge) <= 0.5f);
            ret &= (Math.Abs(cMod.UndershootAfterRisingEdge - bMod.UndershootAfterRisingEdge) <= 0.5f);
            
			return ret;
		}

		/// <summary>
		/// Gives only V1, Tf and Tr as text, each rounded to four decimals after scaling and ending
		/// with a full stop. The overshoot and undershoot figures are left out.
		/// </summary>
		public override List<string> GetModulationCharacteristicsString()
		{
			var mod = (BModulation)Modulation;

			return new List<string> 
		    {
		        "V1: " + Math.Round(mod.V1 * 1000, 4) + " mV.", 
		        "Tf: " + Math.Round(mod.Tf * 1000000, 4) + " µs.", 
		        "Tr: " + Math.Round(mod.Tr * 1000000, 4) + " µs.",
		    };
		}
	}
}
