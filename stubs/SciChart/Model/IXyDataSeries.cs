// Stand-in for SciChart's X-Y data series interface (Abt.Controls.SciChart.Model.DataSeries.IXyDataSeries).
using System.Collections.Generic;

namespace Abt.Controls.SciChart.Model.DataSeries
{
    /// <summary>
    /// Points with one Y value each.
    /// </summary>
    public interface IXyDataSeries<TX, TY> : IDataSeries
    {
        void Append(IEnumerable<TX> x, IEnumerable<TY> y);
    }
}
