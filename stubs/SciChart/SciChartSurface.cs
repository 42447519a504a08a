// Stand-in for SciChart's chart surface (Abt.Controls.SciChart.Visuals.SciChartSurface).
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals.RenderableSeries;

namespace Abt.Controls.SciChart.Visuals
{
    /// <summary>
    /// Chart holding its series and its X axis.
    /// </summary>
    public class SciChartSurface : Control
    {
        public SciChartSurface()
        {
            RenderableSeries = new ObservableCollection<BaseRenderableSeries>();
        }

        public ObservableCollection<BaseRenderableSeries> RenderableSeries { get; set; }

        public AxisBase XAxis { get; set; }

        /// <summary>
        /// Makes the X axis show the whole range of the data of the series.
        /// </summary>
        public void ZoomExtents()
        {
            if (XAxis == null)
                return;
            double min = double.MaxValue, max = double.MinValue;
            foreach (var series in RenderableSeries)
            {
                var data = series.DataSeries;
                if (data == null)
                    continue;
                foreach (var x in data.XValues)
                {
                    if (x < min) min = x;
                    if (x > max) max = x;
                }
            }
            if (min <= max)
                XAxis.VisibleRange = new DoubleRange(min, max);
        }
    }
}
