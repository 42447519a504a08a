// Part of the instrument stand-in: its NFC layer (MPSDK.Protocol.CRNfc), with a target of the
// NFCID1, SENS_RES, SEL_RES, NFCID2 and PAD its creator gives it. It answers a SEL_REQ of its
// NFCID1 only, a POLL_REQ with the system code asked for, an ATR_REQ with the NFCID3 and
// parameters it was sent (TO 0E), and each data exchange with the data it was sent. As a target,
// it receives the frame its creator gives to the initiator.
using MPModel.Conversions;
using MPSDK.Coupler;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.MPCom.Enumeration.ContactLess.NFC;
using MPSDK.SmartCard;

namespace MPSDK.Protocol
{
    public class CRNfc : CR14443, IRNfc
    {
        public CRNfc(CCoupler coupler)
            : base(coupler)
        {
            Nfcid1 = string.Empty;
            SelRes = "00";
            Nfcid2 = string.Empty;
            Pad = string.Empty;
            InitiatorFrame = string.Empty;
        }

        public string Nfcid1 { get; set; }

        /// <summary>
        /// The SENS_RES; null for no target in the field.
        /// </summary>
        public string SensRes { get; set; }

        public string SelRes { get; set; }

        public string Nfcid2 { get; set; }

        public string Pad { get; set; }

        /// <summary>
        /// The frame the initiator sends to the instrument acting as target, as hex.
        /// </summary>
        public string InitiatorFrame { get; set; }

        public void NfcConfigure(EClNfcComMode mode, EClNfcComType type, EClDataRateTx dataRate)
        {
            _coupler.Record("NfcConfigure", mode, type, dataRate);
        }

        public void PerformRfCollisionAvoidance(int powerMode, int value)
        {
            _coupler.Record("PerformRfCollisionAvoidance", powerMode, value);
        }

        public int DelayRfSwitchedOff
        {
            set { _coupler.Record("DelayRfSwitchedOff", value); }
        }

        public string SensReq()
        {
            _coupler.Record("SensReq");
            return SensRes;
        }

        public string AllReq()
        {
            _coupler.Record("AllReq");
            return SensRes;
        }

        public string[] SddReq()
        {
            _coupler.Record("SddReq");
            return new[] { (Nfcid1.Length / 2).ToString(), Nfcid1, SelRes };
        }

        public int SelReq(string nfcid1, int nbBytes)
        {
            _coupler.Record("SelReq", nfcid1, nbBytes);
            return nfcid1.ToUpper() == Nfcid1.ToUpper() ? SelRes.HexToByte() : -1;
        }

        public void SlpReq()
        {
            _coupler.Record("SlpReq");
        }

        public string[] PollReq(int systemCode, int requestCode, int timeSlotNumber)
        {
            _coupler.Record("PollReq", systemCode, requestCode, timeSlotNumber);
            return new[] { Nfcid2, Pad, requestCode == 1 ? systemCode.ToString("X4") : string.Empty };
        }

        public string[] AtrReq(int nbBytes, string frame)
        {
            _coupler.Record("AtrReq", nbBytes, frame);
            var request = frame.PadRight(28, '0');
            var answer = request.Substring(0, 26) + "0E" + request.Substring(26);
            return new[] { (answer.Length / 2).ToString(), answer };
        }

        public void PslReq(string brs, string fsl)
        {
            _coupler.Record("PslReq", brs, fsl);
        }

        public string[] DepReq(string frame, int nbBytes)
        {
            _coupler.Record("DepReq", frame, nbBytes);
            return new[] { nbBytes.ToString(), frame };
        }

        public string[] ExchangeNfcData(string frame, int nbBytes)
        {
            _coupler.Record("ExchangeNfcData", frame, nbBytes);
            return new[] { nbBytes.ToString(), frame };
        }

        public void DslReq()
        {
            _coupler.Record("DslReq");
        }

        public void RslReq()
        {
            _coupler.Record("RslReq");
        }

        public void WakeUpReq(string nfcid3)
        {
            _coupler.Record("WakeUpReq", nfcid3);
        }

        public void SendFrameAsTarget(int nbBytes, string frame)
        {
            _coupler.Record("SendFrameAsTarget", nbBytes, frame);
        }

        public CFrame WaitAndGetFrameAsTarget(int waitingTime)
        {
            _coupler.Record("WaitAndGetFrameAsTarget", waitingTime);
            return Echo(InitiatorFrame);
        }
    }
}
