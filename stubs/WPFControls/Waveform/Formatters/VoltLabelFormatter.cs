// Stand-in for the control library's volt axis labels (WPFControls.Waveform.Formatters.VoltLabelFormatter).
using Abt.Controls.SciChart.Visuals.Axes;

namespace WPFControls.Waveform.Formatters
{
    /// <summary>
    /// Labels of an axis in volts; the plug-in only hands one to a chart.
    /// </summary>
    public class VoltLabelFormatter : ILabelProvider
    {
    }
}
