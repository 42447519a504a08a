// Stand-in for the SDK's low-level USB host layer (MPSDK.Protocol.IRUsbLl).
using MPSDK.SmartCard;

namespace MPSDK.Protocol
{
    public interface IRUsbLl
    {
        /// <summary>
        /// Whether a device is attached to the bus.
        /// </summary>
        ECardStatus Status { get; }

        bool IsResetDurationProgrammable { get; }

        /// <summary>
        /// Longest bus reset, in ms.
        /// </summary>
        int GetResetDurationMax { get; }

        /// <summary>
        /// Shortest bus reset, in ms.
        /// </summary>
        int GetResetDurationMin { get; }

        uint MaxRetry { set; }

        /// <summary>
        /// Longest wait for NACKed packets, in ms.
        /// </summary>
        uint Timeout { set; }

        /// <summary>
        /// Resets the bus for this many ms.
        /// </summary>
        void Reset(int duration);

        /// <summary>
        /// Gives the device at index (0: not addressed yet) the address, reads its descriptors and
        /// returns its new index.
        /// </summary>
        int Enumerate(int address, int index, out string deviceDescriptor, out string configurationDescriptor);

        /// <summary>
        /// Sends a token and its data (null: none) and returns the data packet that came back.
        /// </summary>
        CFrame SendPacket(int deviceIndex, int endpoint, EUsbPid pid, CFrame data, int expectedSize);

        /// <summary>
        /// Sends a control request; returns the length and the hex data of the answer.
        /// </summary>
        string[] CustomRequest(int deviceIndex, int requestType, int request, int value, int index, int length, string data);
    }
}
