// Stand-in for the SDK's conversions of settings (MPSDK.Tools.CConvert).
namespace MPSDK.Tools
{
    public static class CConvert
    {
        /// <summary>
        /// The value as a count, where a negative value or one at least as large as the infinite
        /// value means infinite.
        /// </summary>
        public static uint ToInfinity(long value, uint infinity)
        {
            return value < 0 || value >= infinity ? infinity : (uint)value;
        }
    }
}
