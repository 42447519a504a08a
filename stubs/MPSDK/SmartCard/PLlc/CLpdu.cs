// Stand-in for the SDK's LLC protocol data unit of the SWP line (MPSDK.SmartCard.PLlc.CLpdu), as
// ETSI TS 102 613 frames it: the LLC control field, then the payload (the line adds SOF, CRC and EOF).
using System.Linq;

namespace MPSDK.SmartCard.PLlc
{
    public class CLpdu : CFrame
    {
        /// <summary>
        /// The frames the plug-in builds, compared by name. The U-frame editor names RESET (with
        /// its window size) UWSI and UA U: those names share the value.
        /// </summary>
        public enum EType
        {
            ACT_POWER_MODE,
            ACT_READY,
            ACT_SYNC_ID,
            REJ,
            RNR,
            RR,
            SREJ,
            RESET,
            UWSI = RESET,
            UA,
            U = UA
        }

        private byte _llcCtrlField;

        public CLpdu()
        {
            Payload = new CFrame();
        }

        public virtual byte LlcCtrlField
        {
            get { return _llcCtrlField; }
            set { _llcCtrlField = value; }
        }

        public CFrame Payload { get; set; }

        /// <summary>
        /// The control field and the payload.
        /// </summary>
        public override byte[] Data
        {
            get { return new[] { LlcCtrlField }.Concat(Payload != null ? Payload.Data : new byte[0]).ToArray(); }
        }

        public int NBBytes
        {
            get { return Data.Length; }
        }
    }
}
