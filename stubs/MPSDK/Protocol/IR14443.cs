// Stand-in for the SDK's ISO 14443 contactless protocol layer (MPSDK.Protocol.IR14443).
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.SmartCard;

namespace MPSDK.Protocol
{
    public interface IR14443
    {
        void SelectCardType(EClCardType cardType);

        /// <summary>
        /// Sets the level of the signal received on the separate Rx input.
        /// </summary>
        void AdjustRxChannel();

        /// <summary>
        /// Selects the reception channel (an ESeparatedRx value).
        /// </summary>
        void ActivateSeparatedRx(int channel);

        /// <summary>
        /// Sets the RF field strength, in percent.
        /// </summary>
        void SetFieldStrength(int percent);

        /// <summary>
        /// Sets the RF field strength in a unit: 1 percent, 4 per thousand, 7 millivolts.
        /// </summary>
        void SetFieldStrength(int unit, int value);

        /// <summary>
        /// Sends a frame of sizeInBits bits; [0] is the size of the answer in bits, [1] the
        /// answer as hex.
        /// </summary>
        string[] ExchangeCommand(int sizeInBits, string hexFrame);

        /// <summary>
        /// Sends a frame through the ISO 14443-4 protocol and returns the answer.
        /// </summary>
        CFrame SendFrameProtocol(string hexFrame, int nbBytes);

        void DeselectSequence();

        void SelectDataRate(EClDataRateTx pcdToPicc, EClDataRateRx piccToPcd);

        bool EmdHandling { set; }

        /// <summary>
        /// The time after which waiting time extensions stop being granted, in ms.
        /// </summary>
        int ProtocolStopTimeout { set; }

        bool RejectInvertedModulation { set; }

        void SelectModulationGeneration(int mode);

        /// <summary>
        /// 1 when the parity bits are checked on reception.
        /// </summary>
        int RxParity { set; }

        /// <summary>
        /// 1 when the parity bits are sent.
        /// </summary>
        int TxParity { set; }

        /// <summary>
        /// True when the FeliCa bits are coded the other way round.
        /// </summary>
        bool ReverseFeliCaBitCoding { set; }

        /// <summary>
        /// The lengths of the two parts of a FeliCa bit, in carrier cycles.
        /// </summary>
        void SetFeliCaDutyCycle(int firstPart, int secondPart);

        /// <summary>
        /// Loads the modulation shape: the number of values of the falling and of the rising
        /// edge, then each edge's values joined by spaces.
        /// </summary>
        void SetModulationShape(int fallingEdgeCount, int risingEdgeCount, string fallingEdge, string risingEdge);

        /// <summary>
        /// The width of the modulation pause, in ns.
        /// </summary>
        void SetPauseWidth(int pauseWidth);
    }
}
