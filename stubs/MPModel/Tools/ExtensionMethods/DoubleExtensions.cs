// Stand-in for the host's numeric extensions (MPModel.Tools.ExtensionMethods).
using System;

namespace MPModel.Tools.ExtensionMethods
{
    public static class DoubleExtensions
    {
        /// <summary>
        /// True when the two values are equal to 10 significant digits.
        /// </summary>
        public static bool MpEqual10DigitsPrecision(this double value, double other)
        {
            if (value == other)
                return true;
            double scale = Math.Max(Math.Abs(value), Math.Abs(other));
            return Math.Abs(value - other) <= scale * 1e-10;
        }
    }
}
