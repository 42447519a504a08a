// Stand-in for the SDK's Single Wire Protocol layer (MPSDK.Protocol.IRSwp): line and I/O control,
// timing settings, frames and line locking.
using MPSDK.MPCom.Enumeration;
using MPSDK.Protocol.R7816Ll;
using MPSDK.SmartCard;

namespace MPSDK.Protocol
{
    public interface IRSwp
    {
        /// <summary>
        /// 1 blocks each send until the frame is out, 0 does not.
        /// </summary>
        int BlockingMode { set; }

        /// <summary>
        /// Idle bits before the resume, 2 to 15.
        /// </summary>
        int ResumeP2 { set; }

        /// <summary>
        /// Resume duration, in ns.
        /// </summary>
        int ResumeP3 { set; }

        int Timeout { set; }

        int TransferMode { set; }

        void Activate();

        void Deactivate();

        void IoActivate();

        void IoDeactivate();

        void Flush(ESwpFlushFlag flag);

        void SendFrame(CFrame frame);

        /// <summary>
        /// Sends the first bits of the frame, from the most significant one, with no SOF, EOF or stuffing.
        /// </summary>
        void SendBits(CFrame frame, int nbBits);

        /// <summary>
        /// Sends the frame with this CRC (hex) in place of its own.
        /// </summary>
        void SendFrameCRC(CFrame frame, string crc);

        /// <summary>
        /// The next frame received; null when none came.
        /// </summary>
        CFrame ReceiveFrame();

        void Lock(EChannelIdentifier channel, ELockStatus status, int delay, EUnit unit);

        /// <summary>
        /// Cuts the card's power this many ns after the next frame.
        /// </summary>
        void AntiTearing(uint nanoseconds);

        /// <summary>
        /// Runs the action; SW_TIME answers the duration measured, in ns.
        /// </summary>
        int StopWatch(EStopWatch action);

        void SetActivationTime(int time, EUnit unit);
    }
}
