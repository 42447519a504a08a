// Stand-in for SciChart's data series interface (Abt.Controls.SciChart.Model.DataSeries.IDataSeries).
using System;
using System.Collections.Generic;

namespace Abt.Controls.SciChart.Model.DataSeries
{
    /// <summary>
    /// Points a series draws, read by their X values.
    /// </summary>
    public interface IDataSeries
    {
        IEnumerable<double> XValues { get; }

        void Clear();

        IDisposable SuspendUpdates();
    }
}
