// Stand-in for the SDK's analog measurements of a card response and their names
// (MPSDK.Scope.MeasurementResult.EAdvancedAnalogMeasurement and AdvancedMeasurementFactory).
using System.ComponentModel;
using MPModel.Tools.Enums;

namespace MPSDK.Scope.MeasurementResult
{
    public enum EAdvancedAnalogMeasurement
    {
        [EnumDisplayName("Load modulation amplitude")]
        [Description("Amplitude of the load modulation of the card response.")]
        LoadModulationAmplitude = 0
    }

    public static class AdvancedMeasurementFactory
    {
        public static string GetAnalogueMeasurementName(EAdvancedAnalogMeasurement measurement)
        {
            return measurement.GetDisplayName();
        }

        public static string GetAnalogueMeasurementDescription(EAdvancedAnalogMeasurement measurement)
        {
            var field = typeof(EAdvancedAnalogMeasurement).GetField(measurement.ToString());
            var description = field == null ? null : (DescriptionAttribute)System.Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return description != null ? description.Description : string.Empty;
        }
    }
}
