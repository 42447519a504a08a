// Stand-in for one parameter of a configuration group of the instrument
// (MPSDK.Config.IPhysicalParameter) and its unit.
namespace MPSDK.Config
{
    public interface IPhysicalParameter
    {
        int ActualValue { get; set; }

        CPhysicalUnit Unit { get; }
    }

    public class CPhysicalUnit
    {
        /// <summary>
        /// The unit in use: "%" or "‰".
        /// </summary>
        public string ActiveUnit { get; set; } = "%";
    }
}
