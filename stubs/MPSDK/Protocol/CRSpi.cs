// Part of the instrument stand-in: its SPI master (MPSDK.Protocol.CRSpi), wired to a slave in
// loopback that clocks back the bytes it last received.
using System.Linq;
using MPSDK.Coupler;
using MPSDK.MPCom.Enumeration;
using MPSDK.SmartCard;

namespace MPSDK.Protocol
{
    public class CRSpi : IRSpi
    {
        private readonly CCoupler _coupler;
        private byte[] _loopback = new byte[0];

        public CRSpi(CCoupler coupler)
        {
            _coupler = coupler;
        }

        public void Activate()
        {
            _coupler.Record("Activate");
        }

        public void Deactivate()
        {
            _coupler.Record("Deactivate");
        }

        public void ChangeParameters(ESpiParameter parameter, int value, int reserved)
        {
            _coupler.Record("ChangeParameters", parameter, value, reserved);
        }

        public void SendFrame(CFrame frame)
        {
            _coupler.Record("SendFrame", frame);
            _loopback = frame.Data;
        }

        public CFrame ReceiveFrame(int size)
        {
            _coupler.Record("ReceiveFrame", size);
            return Loopback(size);
        }

        public CFrame SendAndReceiveFrame(CFrame frame, int sizeRx)
        {
            _coupler.Record("SendAndReceiveFrame", frame, sizeRx);
            _loopback = frame.Data;
            return Loopback(sizeRx);
        }

        /// <summary>
        /// At most size bytes of the last frame sent; null when none is asked or none was sent.
        /// </summary>
        private CFrame Loopback(int size)
        {
            var bytes = _loopback.Take(size).ToArray();
            if (bytes.Length == 0)
                return null;
            var answer = new CFrame();
            answer.WriteData(0, bytes, bytes.Length);
            return answer;
        }
    }
}
