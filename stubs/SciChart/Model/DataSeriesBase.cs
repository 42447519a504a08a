// Stand-in for SciChart's data series base (Abt.Controls.SciChart.Model.DataSeries.DataSeries).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Abt.Controls.SciChart.Model.DataSeries
{
    /// <summary>
    /// X values of a series and the suspension of its updates; subclasses hold the Y values.
    /// </summary>
    public abstract class DataSeriesBase<TX> : IDataSeries
    {
        protected readonly List<TX> XList = new List<TX>();

        public IEnumerable<double> XValues
        {
            get { return XList.Select(x => Convert.ToDouble(x)); }
        }

        public virtual void Clear()
        {
            XList.Clear();
        }

        /// <summary>
        /// Nothing is drawn from the series, so there are no updates to hold back.
        /// </summary>
        public IDisposable SuspendUpdates()
        {
            return new Suspension();
        }

        private class Suspension : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
