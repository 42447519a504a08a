// Stand-in for the SDK's SPI master layer (MPSDK.Protocol.IRSpi).
using MPSDK.MPCom.Enumeration;
using MPSDK.SmartCard;

namespace MPSDK.Protocol
{
    public interface IRSpi
    {
        void Activate();

        void Deactivate();

        /// <summary>
        /// Sets one parameter of the link: on/off settings as 1 or 0, timeouts in ms, the clock in Hz.
        /// </summary>
        void ChangeParameters(ESpiParameter parameter, int value, int reserved);

        void SendFrame(CFrame frame);

        /// <summary>
        /// Reads size bytes from the slave; null when nothing came.
        /// </summary>
        CFrame ReceiveFrame(int size);

        CFrame SendAndReceiveFrame(CFrame frame, int sizeRx);
    }
}
