// Part of the instrument stand-in: its ISO/IEC 7816 low-level layer (MPSDK.Protocol.CR7816Ll). Every
// setting is written to the journal.
using MPSDK.Coupler;
using MPSDK.Protocol.R7816Ll;

namespace MPSDK.Protocol
{
    public class CR7816Ll : IR7816Ll
    {
        private readonly CCoupler _coupler;

        public CR7816Ll(CCoupler coupler)
        {
            _coupler = coupler;
        }

        /// <summary>
        /// The duration of the last command that the stop watch measured, in clock cycles.
        /// </summary>
        public int LastCommandDuration { get; set; }

        public int EtuWidth { set { _coupler.Record("EtuWidth", value); } }
        public int InitialETU { set { _coupler.Record("InitialETU", value); } }
        public int InitialWaitingTime { set { _coupler.Record("InitialWaitingTime", value); } }
        public int ExtraGuardTime { set { _coupler.Record("ExtraGuardTime", value); } }
        public int ResetLowTime { set { _coupler.Record("ResetLowTime", value); } }
        public int BlockGuardTime { set { _coupler.Record("BlockGuardTime", value); } }
        public uint AwaitedATRCharNumber { set { _coupler.Record("AwaitedATRCharNumber", value); } }
        public uint WorkWaitingTime { set { _coupler.Record("WorkWaitingTime", value); } }
        public uint BlockWaitingTime { set { _coupler.Record("BlockWaitingTime", value); } }
        public uint CharacterWaitingTime { set { _coupler.Record("CharacterWaitingTime", value); } }
        public byte IFSC { set { _coupler.Record("IFSC", value); } }
        public byte IFSD { set { _coupler.Record("IFSD", value); } }
        public EConvention Convention { set { _coupler.Record("Convention", value); } }

        public void SetGuardTime(int guardTimeEtu, int additionalClockCycles)
        {
            _coupler.Record("SetGuardTime", guardTimeEtu, additionalClockCycles);
        }

        public void SetParity(EParity parity, bool errorCheck)
        {
            _coupler.Record("SetParity", parity, errorCheck);
        }

        public void AntiTearing(int clockCount)
        {
            _coupler.Record("AntiTearing", clockCount);
        }

        public void AntiTearing_ns(uint nanoseconds)
        {
            _coupler.Record("AntiTearing_ns", nanoseconds);
        }

        public void ClockStop(EClockStop clockStop, int tg, int th)
        {
            _coupler.Record("ClockStop", clockStop, tg, th);
        }

        public void ClockStop(EClockStop clockStop, int tg, int th, bool autoStop)
        {
            _coupler.Record("ClockStop", clockStop, tg, th, autoStop);
        }

        /// <summary>
        /// SW_TIME answers the duration of the last command; the other actions answer 0.
        /// </summary>
        public int StopWatch(EStopWatch action)
        {
            _coupler.Record("StopWatch", action);
            // The SW_TIME value is the LastCommandDuration given by the creator, not a measured
            // one.
            return action == EStopWatch.SW_TIME ? LastCommandDuration : 0;
        }

        public void SendIFSRequest(byte ifs)
        {
            _coupler.Record("SendIFSRequest", ifs);
        }

        public void Lock(EChannelIdentifier channel, ELockStatus status, int delay, EUnit unit)
        {
            _coupler.Record("Lock", channel, status, delay, unit);
        }
    }
}
