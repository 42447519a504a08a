// Stand-in for SciChart's cross marker (Abt.Controls.SciChart.Visuals.PointMarkers.CrossPointMarker).
namespace Abt.Controls.SciChart.Visuals.PointMarkers
{
    /// <summary>
    /// Marker drawn as a cross.
    /// </summary>
    public class CrossPointMarker : BasePointMarker
    {
    }
}
