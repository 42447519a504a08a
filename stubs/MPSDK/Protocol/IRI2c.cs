// Stand-in for the SDK's I²C master layer (MPSDK.Protocol.IRI2c).
using MPSDK.MPCom.Enumeration;
using MPSDK.SmartCard;

namespace MPSDK.Protocol
{
    public interface IRI2c
    {
        void Activate();

        void Deactivate();

        void Flush(EI2cFlushFlag flag);

        void SendFrame(int address, CFrame frame);

        /// <summary>
        /// Reads size bytes from the slave at this address; null when nothing came.
        /// </summary>
        CFrame ReceiveFrame(int address, int size);

        CFrame SendAndReceiveFrame(int address, CFrame frame, int sizeRx);

        /// <summary>
        /// Sets one parameter of the link (CI2cParameterType.Value); unit 0 none, 2 ms, 4 ns.
        /// </summary>
        void ChangeParameters(int type, int value, int unit);

        /// <summary>
        /// Cuts the power this many clock cycles after the start of the next frame.
        /// </summary>
        void AntiTearing(uint clockCount);

        void AntiTearing_ns(uint nanoseconds);
    }
}
