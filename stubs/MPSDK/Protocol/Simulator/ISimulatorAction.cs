// Stand-in for one action of a card-emulation scenario of the instrument's simulator
// (MPSDK.Protocol.Simulator.ISimulatorAction).
namespace MPSDK.Protocol.Simulator
{
    public interface ISimulatorAction
    {
    }
}
