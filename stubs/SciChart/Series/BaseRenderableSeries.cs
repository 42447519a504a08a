// Stand-in for SciChart's series base (Abt.Controls.SciChart.Visuals.RenderableSeries.BaseRenderableSeries).
using System.Windows;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.PointMarkers;

namespace Abt.Controls.SciChart.Visuals.RenderableSeries
{
    /// <summary>
    /// Series drawn on a chart from its data series, with an optional marker on each point.
    /// </summary>
    public abstract class BaseRenderableSeries : FrameworkElement
    {
        public static readonly DependencyProperty DataSeriesProperty = DependencyProperty.Register(
            "DataSeries", typeof(IDataSeries), typeof(BaseRenderableSeries), new PropertyMetadata(null));

        public IDataSeries DataSeries
        {
            get { return (IDataSeries)GetValue(DataSeriesProperty); }
            set { SetValue(DataSeriesProperty, value); }
        }

        public BasePointMarker PointMarker { get; set; }
    }
}
