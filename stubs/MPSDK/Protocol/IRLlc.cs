// Stand-in for the SDK's Logical Link Control layer over SWP (MPSDK.Protocol.IRLlc): activation
// settings, SHDLC link settings, frames and line locking.
using MPSDK.SmartCard;

namespace MPSDK.Protocol
{
    public interface IRLlc
    {
        int ActEnable { set; }
        int ActPowerMode { set; }
        int ActTS2ResTimeout { set; }
        int ActTS2FrpTimeout { set; }
        int ActRetry { set; }
        int ShdlcRXTimeout { set; }
        int CltRXTimeout { set; }
        int RawRXTimeout { set; }
        int ShdlcTXTimeout { set; }
        int ShdlcAckTimeout { set; }
        int ShdlcNbTXRetry { set; }
        int ShdlcConnectTimeout { set; }

        /// <summary>
        /// Endpoint capabilities of the RSET frame; -1 when not sent.
        /// </summary>
        int ShdlcEc { set; }

        /// <summary>
        /// Window size of the RSET frame; -1 when not sent.
        /// </summary>
        int ShdlcWsi { set; }

        int ShdlcNbConnectRetry { set; }

        /// <summary>
        /// The sync id the card sent at activation; -1 when none came.
        /// </summary>
        int SyncId { get; }

        /// <summary>
        /// The extended capability byte the card sent at activation; -1 when none came.
        /// </summary>
        int ExtendedCapability { get; }

        void Activate();

        void Deactivate();

        void Reset(ELlcProtocol protocol);

        /// <summary>
        /// The next frame received on the protocol; null when none came.
        /// </summary>
        CFrame ReceiveFrame(ELlcProtocol protocol);

        /// <summary>
        /// Sends the frame; element 0 of the answer is the return code in hex.
        /// </summary>
        string[] SendFrame(ELlcProtocol protocol, CFrame frame);

        void SendFrames(ELlcProtocol protocol, CFrame[] frames);

        void Lock(EChannelIdentifier channel, ELockStatus status, int delay, EUnit unit);
    }
}
