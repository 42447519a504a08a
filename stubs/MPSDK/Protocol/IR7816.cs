// Stand-in for the SDK's ISO/IEC 7816-3 and 7816-4 contact protocol layer (MPSDK.Protocol.IR7816).
using MPSDK.SmartCard;
using MPSDK.SmartCard.P7816_3;
using MPSDK.SmartCard.P7816_4;

namespace MPSDK.Protocol
{
    public interface IR7816
    {
        /// <summary>
        /// The Answer To Reset of the last activation.
        /// </summary>
        CFrame Atr { get; }

        void Activate();

        void Deactivate();

        void IsoDeactivate();

        /// <summary>
        /// The card's response time to the last command, in clock cycles.
        /// </summary>
        int IccResponseTime();

        CRApdu SendFrame(CCApdu apdu);

        /// <summary>
        /// Sends raw bytes and returns what came back, null when nothing did.
        /// </summary>
        CFrame SendFrame(CFrame frame, int nbBytesExpected);

        CFrame SendFrameB(CFrame frame, int nbBytesExpected, int timeoutEtu);

        /// <summary>
        /// Sends a PPS request and returns the card's answer.
        /// </summary>
        CPps SendPPS(CPps pps);

        void ChangeProtocolParameters(uint parameter, uint value);

        void ChangeProtocolParameters(uint parameter, CFrame value);
    }
}
