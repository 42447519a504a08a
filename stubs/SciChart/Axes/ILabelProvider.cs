// Stand-in for SciChart's axis label formatting (Abt.Controls.SciChart.Visuals.Axes.ILabelProvider).
namespace Abt.Controls.SciChart.Visuals.Axes
{
    /// <summary>
    /// Turns an axis value into the text of its label.
    /// </summary>
    public interface ILabelProvider
    {
        string FormatLabel(System.IComparable dataValue);
    }
}
