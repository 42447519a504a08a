// Stand-in for a row of the modulation finder's table
// (SignalComponentModules.ModulationFinder.ManualModulationFinderControl.ViewModel.ItemViewModel):
// a measured figure with its title, unit and display format.
namespace SignalComponentModules.ModulationFinder.ManualModulationFinderControl.ViewModel
{
    public class ItemViewModel
    {
        public string Title { get; set; }

        public double Value { get; set; }

        public double MinimumValue { get; set; }

        public string Unit { get; set; }

        public string ValueFormatString { get; set; }
    }
}
