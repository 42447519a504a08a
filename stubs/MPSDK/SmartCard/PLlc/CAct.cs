// Stand-in for the SDK's SWP activation frames (MPSDK.SmartCard.PLlc.CAct and its kinds
// CActVerifySyncId, CActPowerMode, CActReady): control field 011, the FR and INF bits and the
// command (ACT_SYNC 001, ACT_POWER_MODE 010, ACT_READY 011), then the information byte when INF is
// set, then the data.
using System.Linq;

namespace MPSDK.SmartCard.PLlc
{
    public class CAct : CLpdu
    {
        public enum EInf
        {
            NONE = 0,
            INF = 1
        }

        public enum EFR
        {
            RFU = 0,
            FR = 1
        }

        private byte[] _actData = new byte[0];

        public byte[] ActData
        {
            set { _actData = value ?? new byte[0]; }
        }

        public EInf Inf { get; set; }

        public byte ActInformation { get; set; }

        public EFR FR { get; set; }

        public override byte LlcCtrlField
        {
            get { return (byte)(0x60 | ((int)FR << 4) | ((int)Inf << 3) | Command); }
        }

        public override byte[] Data
        {
            get
            {
                var information = Inf == EInf.INF ? new[] { ActInformation } : new byte[0];
                return new[] { LlcCtrlField }.Concat(information).Concat(_actData).ToArray();
            }
        }

        protected virtual int Command
        {
            get { return 0; }
        }
    }

    public class CActVerifySyncId : CAct
    {
        protected override int Command
        {
            get { return 1; }
        }
    }

    public class CActPowerMode : CAct
    {
        protected override int Command
        {
            get { return 2; }
        }
    }

    public class CActReady : CAct
    {
        protected override int Command
        {
            get { return 3; }
        }
    }
}
