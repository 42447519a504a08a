// Stand-in for SciChart's axis label formatting (Abt.Controls.SciChart.Visuals.Axes.ILabelProvider).
namespace Abt.Controls.SciChart.Visuals.Axes
{
    /// <summary>
    /// Formats the labels of an axis; the plug-in only hands one to a chart.
    /// </summary>
    public interface ILabelProvider
    {
    }
}
