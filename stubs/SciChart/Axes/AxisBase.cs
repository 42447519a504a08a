// Stand-in for SciChart's axis base (Abt.Controls.SciChart.Visuals.Axes.AxisBase).
using System.Windows.Controls;

namespace Abt.Controls.SciChart.Visuals.Axes
{
    /// <summary>
    /// Axis of a chart, with the range of values it shows.
    /// </summary>
    public abstract class AxisBase : Control
    {
        protected AxisBase()
        {
            VisibleRange = new DoubleRange(0, 10);
        }

        public DoubleRange VisibleRange { get; set; }
    }
}
