// Stand-in for the SDK's ISO/IEC 7816-3 low-level contact layer (MPSDK.Protocol.IR7816Ll):
// timings, character framing, T=1 block settings and line control.
using MPSDK.Protocol.R7816Ll;

namespace MPSDK.Protocol
{
    public interface IR7816Ll
    {
        int EtuWidth { set; }
        int InitialETU { set; }
        int InitialWaitingTime { set; }
        int ExtraGuardTime { set; }
        int ResetLowTime { set; }
        int BlockGuardTime { set; }
        uint AwaitedATRCharNumber { set; }
        uint WorkWaitingTime { set; }
        uint BlockWaitingTime { set; }
        uint CharacterWaitingTime { set; }
        byte IFSC { set; }
        byte IFSD { set; }
        EConvention Convention { set; }

        void SetGuardTime(int guardTimeEtu, int additionalClockCycles);

        void SetParity(EParity parity, bool errorCheck);

        /// <summary>
        /// Cuts the card's power after this many clock cycles.
        /// </summary>
        void AntiTearing(int clockCount);

        void AntiTearing_ns(uint nanoseconds);

        void ClockStop(EClockStop clockStop, int tg, int th);

        void ClockStop(EClockStop clockStop, int tg, int th, bool autoStop);

        int StopWatch(EStopWatch action);

        void SendIFSRequest(byte ifs);

        void Lock(EChannelIdentifier channel, ELockStatus status, int delay, EUnit unit);
    }
}
