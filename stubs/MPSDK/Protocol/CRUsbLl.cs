// Part of the instrument stand-in: its low-level USB host (MPSDK.Protocol.CRUsbLl), with a device
// in loopback that answers an IN token or a control request with the data it was last sent in a
// SETUP or OUT packet or a control request. Whether a device is attached, its descriptors and the
// reset range are set by whoever creates it.
using System.Linq;
using MPModel.Conversions;
using MPSDK.Coupler;
using MPSDK.SmartCard;

namespace MPSDK.Protocol
{
    public class CRUsbLl : IRUsbLl
    {
        private readonly CCoupler _coupler;
        private byte[] _loopback = new byte[0];
        private int _devices;
        private ECardStatus _status = ECardStatus.Absent;

        public CRUsbLl(CCoupler coupler)
        {
            _coupler = coupler;
            DeviceDescriptor = string.Empty;
            ConfigurationDescriptor = string.Empty;
        }

        public ECardStatus Status
        {
            get
            {
                _coupler.Record("Status");
                return _status;
            }
            set { _status = value; }
        }

        public string DeviceDescriptor { get; set; }

        public string ConfigurationDescriptor { get; set; }

        public bool IsResetDurationProgrammable { get; set; }

        public int GetResetDurationMax { get; set; }

        public int GetResetDurationMin { get; set; }

        public uint MaxRetry
        {
            set { _coupler.Record("MaxRetry", value); }
        }

        public uint Timeout
        {
            set { _coupler.Record("Timeout", value); }
        }

        public void Reset(int duration)
        {
            _coupler.Record("Reset", duration);
        }

        /// <summary>
        /// Each enumerated device gets the next index.
        /// </summary>
        public int Enumerate(int address, int index, out string deviceDescriptor, out string configurationDescriptor)
        {
            _coupler.Record("Enumerate", address, index);
            deviceDescriptor = DeviceDescriptor;
            configurationDescriptor = ConfigurationDescriptor;
            return ++_devices;
        }

        public CFrame SendPacket(int deviceIndex, int endpoint, EUsbPid pid, CFrame data, int expectedSize)
        {
            _coupler.Record("SendPacket", deviceIndex, endpoint, pid, data, expectedSize);
            if (data != null && pid != EUsbPid.IN)
                _loopback = data.Data;
            if (expectedSize <= 0)
                return null;
            var bytes = _loopback.Take(expectedSize).ToArray();
            var answer = new CFrame();
            answer.WriteData(0, bytes, bytes.Length);
            return answer;
        }

        public string[] CustomRequest(int deviceIndex, int requestType, int request, int value, int index, int length, string data)
        {
            _coupler.Record("CustomRequest", deviceIndex, requestType, request, value, index, length, data);
            if (!string.IsNullOrEmpty(data))
                _loopback = CHexTools.ConvertHexStringToBytes(data);
            var bytes = _loopback.Take(length).ToArray();
            return new[] { bytes.Length.ToString(), CHexTools.ConvertBytesToHexString(bytes) };
        }
    }
}
