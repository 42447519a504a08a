// Stand-in for the SDK's unit symbols (MPSDK.Protocol.UnitConverter).
using MPModel.Tools.Enums;

namespace MPSDK.Protocol
{
    public static class UnitConverter
    {
        /// <summary>
        /// The symbol of the unit, e.g. "µs" for EUnit.Microsecond.
        /// </summary>
        public static string GetName(EUnit unit)
        {
            return unit.GetDisplayName();
        }
    }
}
