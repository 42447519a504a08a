// Stand-in for SciChart's X-Y-Y data series (Abt.Controls.SciChart.Model.DataSeries.XyyDataSeries).
using System.Collections.Generic;

namespace Abt.Controls.SciChart.Model.DataSeries
{
    /// <summary>
    /// Points with two Y values each.
    /// </summary>
    public class XyyDataSeries<TX, TY> : DataSeriesBase<TX>
    {
        private readonly List<TY> _y = new List<TY>();
        private readonly List<TY> _y1 = new List<TY>();

        public void Append(TX x, TY y, TY y1)
        {
            XList.Add(x);
            _y.Add(y);
            _y1.Add(y1);
        }

        /// <summary>
        /// Stores the values only; SciChart's Append also raises a change event so charts redraw.
        /// </summary>
        public void Append(IEnumerable<TX> x, IEnumerable<TY> y, IEnumerable<TY> y1)
        {
            XList.AddRange(x);
            _y.AddRange(y);
            _y1.AddRange(y1);
        }

        public override void Clear()
        {
            base.Clear();
            _y.Clear();
            _y1.Clear();
        }
    }
}
