// Stand-in for a parameter of the instrument's configuration as the SDK hands it out
// (MPSDK.Config.IPhysicalParameter).
namespace MPSDK.Config
{
    public interface IPhysicalParameter
    {
        int ActualValue { get; }
    }
}
