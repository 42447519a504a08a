// Stand-in for the SDK's result of an analog measurement
// (MPSDK.Scope.MeasurementResult.AnalogueMeasurementResult).
using System.Globalization;

namespace MPSDK.Scope.MeasurementResult
{
    public class AnalogueMeasurementResult
    {
        private readonly double _value;

        public AnalogueMeasurementResult(string name, double value)
        {
            Name = name;
            _value = value;
        }

        public string Name { get; private set; }

        /// <summary>
        /// "Name = value".
        /// </summary>
        public string GetResultFormatted()
        {
            return Name + " = " + _value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
