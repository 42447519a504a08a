// Stand-in for SciChart's series of points with one X and two Y values
// (Abt.Controls.SciChart.Model.DataSeries.XyyDataSeries). It keeps the points; drawing them is
// the chart's work.
using System.Collections.Generic;

namespace Abt.Controls.SciChart.Model.DataSeries
{
    public class XyyDataSeries<TX, TY>
    {
        private readonly List<TX> _xValues = new List<TX>();
        private readonly List<TY> _yValues = new List<TY>();
        private readonly List<TY> _y1Values = new List<TY>();

        public void Append(TX x, TY y, TY y1)
        {
            _xValues.Add(x);
            _yValues.Add(y);
            _y1Values.Add(y1);
        }

        /// <summary>
        /// Appends the points pairwise; the three sequences have the same length.
        /// </summary>
        public void Append(IEnumerable<TX> x, IEnumerable<TY> y, IEnumerable<TY> y1)
        {
            _xValues.AddRange(x);
            _yValues.AddRange(y);
            _y1Values.AddRange(y1);
        }

        public void Clear()
        {
            _xValues.Clear();
            _yValues.Clear();
            _y1Values.Clear();
        }
    }
}
