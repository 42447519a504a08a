/*
 * Base for strategies that turn one modulation into display rows, cursor pairs, waveform
 * characteristics, a modulation type and description strings. Each subclass implements all of
 * these against the modulation passed to the constructor.
 */
namespace LanraRa.Utils.ModulationStrategy
{
    using System.Collections.Generic;

    using SignalComponentModules.ModulationFinder.ManualModulationFinderControl.ViewModel;

    using SignalProcessing.EstimatorFunctions.ObjectModel;
    using SignalProcessing.ObjectModel;
    #pragma warning disable 1591
    public abstract class AModulationStrategy
    {
        /// <summary>
        /// Set once by the constructor; subclasses cast it to their own modulation type before
        /// reading it.
        /// </summary>
        protected IModulation Modulation;

        public abstract List<ItemViewModel> GetSignalListItem();

        public abstract List<CursorsPair> GetSignalCursorsPairs();

        public abstract List<WaveformCharacteristics> GetSignalWaveformCharacteristicseList();
        public abstract EModulationType GetModulationType();

        public abstract bool CheckModulation(IModulation modulation);

        public abstract List<string> GetModulationCharacteristicsString();

        protected AModulationStrategy(IModulation mod)
        {
            Modulation = mod;
        }
        
    }
}
