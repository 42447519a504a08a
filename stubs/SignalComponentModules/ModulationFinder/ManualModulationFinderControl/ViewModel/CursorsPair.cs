// Stand-in for a pair of cursors on the modulation finder's chart
// (SignalComponentModules.ModulationFinder.ManualModulationFinderControl.ViewModel.CursorsPair); the
// plug-in only lists them, so it has no member the plug-in uses.
namespace SignalComponentModules.ModulationFinder.ManualModulationFinderControl.ViewModel
{
    public class CursorsPair
    {
    }
}
