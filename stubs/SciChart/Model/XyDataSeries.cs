// Stand-in for SciChart's X-Y data series (Abt.Controls.SciChart.Model.DataSeries.XyDataSeries).
using System.Collections.Generic;

namespace Abt.Controls.SciChart.Model.DataSeries
{
    /// <summary>
    /// Points with one Y value each.
    /// </summary>
    public class XyDataSeries<TX, TY> : DataSeriesBase<TX>, IXyDataSeries<TX, TY>
    {
        private readonly List<TY> _y = new List<TY>();

        public void Append(IEnumerable<TX> x, IEnumerable<TY> y)
        {
            XList.AddRange(x);
            _y.AddRange(y);
        }

        public override void Clear()
        {
            base.Clear();
            _y.Clear();
        }
    }
}
