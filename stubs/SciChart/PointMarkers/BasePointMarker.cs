// Stand-in for SciChart's point marker base (Abt.Controls.SciChart.Visuals.PointMarkers.BasePointMarker).
using System.Windows.Media;

namespace Abt.Controls.SciChart.Visuals.PointMarkers
{
    /// <summary>
    /// Marker drawn on each point of a series.
    /// </summary>
    public abstract class BasePointMarker
    {
        public double Width { get; set; }

        public double Height { get; set; }

        public Color Fill { get; set; }
    }
}
