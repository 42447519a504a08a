/*
 * Unit suffixes shown after measured values. Each one starts with a space so it can be appended
 * straight to a formatted number, so "5" plus Millivolt reads "5 mV".
 */
namespace LanraRa.Resources.Collections
{
    public class CMeasureUnitValues
    {
        /// <summary>
        /// These are static readonly fields rather than const, so other assemblies read the value
        /// at run time instead of compiling it in.
        /// </summary>
        public static readonly string ClockCycles = " Clock cycles";
        public static readonly string Etu = " Etu";
        public static readonly string Volt = " V";
        public static readonly string Millivolt = " mV";
        public static readonly string NanoAmpere = " nA";
        public static readonly string MicroAmpere = " µA";
        public static readonly string MilliAmpere = " mA";
        public static readonly string Ohms = " Ω";
        public static readonly string Second = " s";
        public static readonly string Millisecond = " ms";
        public static readonly string Microsecond = " µs";
        public static readonly string Nanosecond = " ns";
        public static readonly string Hertz = " Hz";
        public static readonly string Percentage = " %";
        public static readonly string Bauds = " bauds";
        public static readonly string MilliWatt = " mW";
        public static readonly string NanoFarad = " nF";
        public static readonly string Degree = " °";
    }
}
