// Stand-in for the control library's time axis labels (WPFControls.Waveform.Formatters.TimeLabelFormatter).
using Abt.Controls.SciChart.Visuals.Axes;

namespace WPFControls.Waveform.Formatters
{
    /// <summary>
    /// Labels of an axis in seconds; the plug-in only hands one to a chart.
    /// </summary>
    public class TimeLabelFormatter : ILabelProvider
    {
    }
}
