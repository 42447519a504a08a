// Stand-in for the SDK's contactless card simulator (MPSDK.Protocol.Simulator.Contactless.IContactlessSimulator).
namespace MPSDK.Protocol.Simulator.Contactless
{
    public interface IContactlessSimulator
    {
        void CloseLastSimulator();
    }
}
