// Part of the instrument stand-in: its ISO 14443 Type A layer (MPSDK.Protocol.CR14443_TypeA),
// with a card of the UID, ATQA, SAK and ATS its creator gives it, that answers each APDU with the
// data it was sent and 90 00, and each RATS with its ATS.
using MPSDK.Coupler;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.SmartCard;
using MPSDK.SmartCard.P7816_4;

namespace MPSDK.Protocol
{
    public class CR14443_TypeA : CR14443, IR14443_TypeA
    {
        private int _protocolErrorManagement;

        public CR14443_TypeA(CCoupler coupler)
            : base(coupler)
        {
            Uid = string.Empty;
            Atqa = string.Empty;
            Sak = string.Empty;
            Ats = string.Empty;
        }

        /// <summary>
        /// The card's UID, ATQA, SAK and ATS, as hex.
        /// </summary>
        public string Uid { get; set; }

        public string Atqa { get; set; }

        public string Sak { get; set; }

        public string Ats { get; set; }

        /// <summary>
        /// The value the instrument measures for each response time asked.
        /// </summary>
        public int ResponseTime { get; set; }

        public int ProtocolErrorManagement
        {
            get { return _protocolErrorManagement; }
            set
            {
                _coupler.Record("ProtocolErrorManagement", value);
                _protocolErrorManagement = value;
            }
        }

        public void SetFrameWaitingTime(int frameWaitingTime)
        {
            _coupler.Record("SetFrameWaitingTime", frameWaitingTime);
        }

        /// <summary>
        /// The response is built from the APDU itself and 90 00, with no card reached, where the
        /// SDK's reader returns the card's own response.
        /// </summary>
        public CRApdu SendAPDU(CCApdu apdu)
        {
            _coupler.Record("SendAPDU", apdu);
            return new CRApdu(apdu.Command, apdu.Lc, 0x90, 0x00);
        }

        public void AntiTearing(int clockCount)
        {
            _coupler.Record("AntiTearing", clockCount);
        }

        public int CidSupport
        {
            set { _coupler.Record("CidSupport", value); }
        }

        public int NadSupport
        {
            set { _coupler.Record("NadSupport", value); }
        }

        public string ChangePiccMaxSize
        {
            set { _coupler.Record("ChangePiccMaxSize", value); }
        }

        public int PiccResponseTime(EClPiccResponseTimeAction action, EClUnit unit)
        {
            _coupler.Record("PiccResponseTime", action, unit);
            return ResponseTime;
        }

        public int PowerLevelIndication
        {
            set { _coupler.Record("PowerLevelIndication", value); }
        }

        public void SetPowerOn()
        {
            _coupler.Record("SetPowerOn");
        }

        public void SetPowerOff()
        {
            _coupler.Record("SetPowerOff");
        }

        public int NbDeselect
        {
            set { _coupler.Record("NbDeselect", value); }
        }

        public int NbRetransmission
        {
            set { _coupler.Record("NbRetransmission", value); }
        }

        public CFrame SendSBlockParameters(string hexFrame)
        {
            _coupler.Record("SendSBlockParameters", hexFrame);
            return Echo(hexFrame);
        }

        public void TestRfResetCmd(int step, int resetDuration, int minGuardTime, CBitsFrame frame)
        {
            _coupler.Record("TestRfResetCmd", step, resetDuration, minGuardTime, frame);
        }

        /// <summary>
        /// The answer is a fixed "00000001" followed by the Uid and Sak given by the creator,
        /// whatever card a real anticollision would find.
        /// </summary>
        public string[] AntiCollision()
        {
            _coupler.Record("AntiCollision");
            return new[] { "00000001", Uid, Sak };
        }

        public string RequestA()
        {
            _coupler.Record("RequestA");
            return Atqa;
        }

        public string WakeUpA()
        {
            _coupler.Record("WakeUpA");
            return Atqa;
        }

        public void HaltA()
        {
            _coupler.Record("HaltA");
        }

        public int CreateParityError
        {
            set { _coupler.Record("CreateParityError", value); }
        }

        public CFrame SendFreeRATS(int nbBytes, string hexFrame)
        {
            _coupler.Record("SendFreeRATS", nbBytes, hexFrame);
            return Echo(Ats);
        }

        public string[] SendRATS()
        {
            _coupler.Record("SendRATS");
            return new[] { "00000001", Ats };
        }

        public void SendPps(int cid, int dri, int dsi)
        {
            _coupler.Record("SendPps", cid, dri, dsi);
        }
    }
}
