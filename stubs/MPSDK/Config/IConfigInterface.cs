// Stand-in for a configuration group of the instrument (MPSDK.Config.IConfigInterface) and one of
// its parameters (MPSDK.Config.CPhysicalParameter and IPhysicalParameter).
namespace MPSDK.Config
{
    public interface IConfigInterface
    {
        CPhysicalParameter GetPhysicalParameter(EPhysicalParameter parameter);
    }

    public interface IPhysicalParameter
    {
        int ActualValue { get; }
    }

    public class CPhysicalParameter : IPhysicalParameter
    {
        /// <summary>
        /// The value applied on the instrument.
        /// </summary>
        public int ActualValue { get; set; }
    }
}
