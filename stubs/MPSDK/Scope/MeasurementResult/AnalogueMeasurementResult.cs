// Stand-in for the SDK's result of an analog measurement
// (MPSDK.Scope.MeasurementResult.AnalogueMeasurementResult).
using System.Globalization;

namespace MPSDK.Scope.MeasurementResult
{
    public class AnalogueMeasurementResult
    {
        public AnalogueMeasurementResult(string name, double value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public double Value { get; private set; }

        /// <summary>
        /// "Name = value".
        /// </summary>
        public string GetResultFormatted()
        {
            return Name + " = " + Value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
