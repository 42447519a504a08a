// Stand-in for the SDK's ISO 14443 Type A protocol layer (MPSDK.Protocol.IR14443_TypeA).
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.SmartCard;
using MPSDK.SmartCard.P7816_4;

namespace MPSDK.Protocol
{
    public interface IR14443_TypeA : IR14443
    {
        /// <summary>
        /// 0 when the layer does not manage protocol errors.
        /// </summary>
        int ProtocolErrorManagement { get; set; }

        void SetFrameWaitingTime(int frameWaitingTime);

        CRApdu SendAPDU(CCApdu apdu);

        /// <summary>
        /// Switches the field off after the number of carrier cycles given.
        /// </summary>
        void AntiTearing(int clockCount);

        int CidSupport { set; }

        int NadSupport { set; }

        /// <summary>
        /// The maximum frame size of the card, in bytes as text.
        /// </summary>
        string ChangePiccMaxSize { set; }

        int PiccResponseTime(EClPiccResponseTimeAction action, EClUnit unit);

        /// <summary>
        /// The power level indicated to the card, in percent; 0 for none.
        /// </summary>
        int PowerLevelIndication { set; }

        void SetPowerOn();

        void SetPowerOff();

        int NbDeselect { set; }

        int NbRetransmission { set; }

        CFrame SendSBlockParameters(string hexFrame);

        void TestRfResetCmd(int step, int resetDuration, int minGuardTime, CBitsFrame frame);

        /// <summary>
        /// [0] the result, [1] the UID, [2] the SAK.
        /// </summary>
        string[] AntiCollision();

        /// <summary>
        /// The ATQA as hex.
        /// </summary>
        string RequestA();

        string WakeUpA();

        void HaltA();

        /// <summary>
        /// The index of the byte sent with a wrong parity.
        /// </summary>
        int CreateParityError { set; }

        CFrame SendFreeRATS(int nbBytes, string hexFrame);

        string[] SendRATS();

        void SendPps(int cid, int dri, int dsi);
    }
}
