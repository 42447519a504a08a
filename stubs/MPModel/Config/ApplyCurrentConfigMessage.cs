// Stand-in for the host's message asking it to send its current configuration to the instrument
// again (MPModel.Config.ApplyCurrentConfigMessage).
namespace MPModel.Config
{
    public class ApplyCurrentConfigMessage
    {
    }
}
