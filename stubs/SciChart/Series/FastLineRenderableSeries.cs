// Stand-in for SciChart's line series (Abt.Controls.SciChart.Visuals.RenderableSeries.FastLineRenderableSeries).
namespace Abt.Controls.SciChart.Visuals.RenderableSeries
{
    /// <summary>
    /// Series drawn as a line through its points.
    /// </summary>
    public class FastLineRenderableSeries : BaseRenderableSeries
    {
    }
}
