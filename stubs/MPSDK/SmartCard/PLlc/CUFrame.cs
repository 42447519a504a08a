// Stand-in for the SDK's SHDLC unnumbered frames (MPSDK.SmartCard.PLlc.CUFrame and its kinds
// CReset, CUA): control field 111 and the five bits of the modifier, RSET 11001 and UA 00110. RSET
// carries the window size and the endpoint capabilities when they are given.
using System.Collections.Generic;

namespace MPSDK.SmartCard.PLlc
{
    public class CUFrame : CLpdu
    {
        public override byte LlcCtrlField
        {
            get { return (byte)(0xE0 | Modifier); }
        }

        protected virtual int Modifier
        {
            get { return 0; }
        }
    }

    public class CReset : CUFrame
    {
        /// <summary>
        /// The endpoint capabilities: SREJ not supported, or supported.
        /// </summary>
        public enum EEc : byte
        {
            Ns = 0x00,
            Ec = 0x01
        }

        private byte? _wsi;
        private byte? _ec;

        public byte Wsi
        {
            get { return _wsi ?? 0; }
            set { _wsi = value; Update(); }
        }

        public byte Ec
        {
            get { return _ec ?? 0; }
            set { _ec = value; Update(); }
        }

        protected override int Modifier
        {
            get { return 0x19; }
        }

        private void Update()
        {
            var payload = new List<byte>();
            if (_wsi.HasValue)
                payload.Add(_wsi.Value);
            if (_ec.HasValue)
                payload.Add(_ec.Value);
            Payload = new CFrame();
            Payload.WriteData(0, payload.ToArray(), payload.Count);
        }
    }

    public class CUA : CUFrame
    {
        protected override int Modifier
        {
            get { return 0x06; }
        }
    }
}
