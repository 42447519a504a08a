// Part of the instrument stand-in: its I²C master (MPSDK.Protocol.CRI2c), on a bus whose slaves
// answer a read with the bytes last written to their address.
using System.Collections.Generic;
using System.Linq;
using MPSDK.Coupler;
using MPSDK.MPCom.Enumeration;
using MPSDK.SmartCard;

namespace MPSDK.Protocol
{
    public class CRI2c : IRI2c
    {
        private readonly CCoupler _coupler;
        private readonly Dictionary<int, byte[]> _slaves = new Dictionary<int, byte[]>();

        public CRI2c(CCoupler coupler)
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

        public void Flush(EI2cFlushFlag flag)
        {
            _coupler.Record("Flush", flag);
        }

        public void SendFrame(int address, CFrame frame)
        {
            _coupler.Record("SendFrame", address, frame);
            // Each write replaces what the address holds, and a read gives at most the size asked:
            // a write of 01 02 03 then a read of 2 gives 01 02. A real slave answers with its own
            // data.
            _slaves[address] = frame.Data;
        }

        public CFrame ReceiveFrame(int address, int size)
        {
            _coupler.Record("ReceiveFrame", address, size);
            return Read(address, size);
        }

        public CFrame SendAndReceiveFrame(int address, CFrame frame, int sizeRx)
        {
            _coupler.Record("SendAndReceiveFrame", address, frame, sizeRx);
            _slaves[address] = frame.Data;
            return Read(address, sizeRx);
        }

        public void ChangeParameters(int type, int value, int unit)
        {
            _coupler.Record("ChangeParameters", type, value, unit);
        }

        public void AntiTearing(uint clockCount)
        {
            _coupler.Record("AntiTearing", clockCount);
        }

        public void AntiTearing_ns(uint nanoseconds)
        {
            _coupler.Record("AntiTearing_ns", nanoseconds);
        }

        /// <summary>
        /// At most size bytes of those last written to the address; null when there are none.
        /// </summary>
        private CFrame Read(int address, int size)
        {
            byte[] written;
            if (!_slaves.TryGetValue(address, out written) || size <= 0 || written.Length == 0)
                return null;
            var bytes = written.Take(size).ToArray();
            var answer = new CFrame();
            answer.WriteData(0, bytes, bytes.Length);
            return answer;
        }
    }
}
