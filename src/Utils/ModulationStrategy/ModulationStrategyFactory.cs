/*
 * Chooses the strategy matching a modulation's runtime type, testing A, A high-data-rate, B and
 * vicinity in that order. The first match wins, and any other type, or null, returns null.
 */
using SignalProcessing.EstimatorFunctions.ObjectModel;
using LanraRa.Utils.ModulationStrategy;

namespace LanraRa.Utils.ModulationStrategy
{
	public static class ModulationStrategyFactory
	{
		public static AModulationStrategy GetModulationStrategy(IModulation modulation)
		{
			if(modulation is AModulation){
				return new ModulationAStrategy(modulation);
			}else if(modulation is AHighDataRateModulation){
				return new AHighDataRateModulationAHighDataRateStrategy(modulation);
			}else if (modulation is BModulation){
				return new ModulationBStrategy(modulation);
			}else if (modulation is VicinityModulation){
				return new ModulationVStrategy(modulation);
            }
			
			return null;
		}
	}
}
