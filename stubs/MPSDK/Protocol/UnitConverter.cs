// Stand-in for the SDK's unit names (MPSDK.Protocol.UnitConverter).
using MPModel.Tools.Enums;

namespace MPSDK.Protocol
{
    public static class UnitConverter
    {
        /// <summary>
        /// The symbol of the unit: "µs".
        /// </summary>
        public static string GetName(EUnit unit)
        {
            return unit.GetDisplayName();
        }
    }
}
