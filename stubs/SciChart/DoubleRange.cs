// Stand-in for SciChart's range of doubles (Abt.Controls.SciChart.DoubleRange).
using System;

namespace Abt.Controls.SciChart
{
    /// <summary>
    /// Range from Min to Max; Diff is their difference.
    /// </summary>
    public class DoubleRange
    {
        public DoubleRange(double min, double max)
        {
            Min = min;
            Max = max;
        }

        public double Min { get; private set; }

        public double Max { get; private set; }

        public IComparable Diff
        {
            get { return Max - Min; }
        }
    }
}
