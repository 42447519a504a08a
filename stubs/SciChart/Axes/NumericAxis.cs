// Stand-in for SciChart's numeric axis (Abt.Controls.SciChart.Visuals.Axes.NumericAxis).
namespace Abt.Controls.SciChart.Visuals.Axes
{
    /// <summary>
    /// Axis of numbers.
    /// </summary>
    public class NumericAxis : AxisBase
    {
    }
}
