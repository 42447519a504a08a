// Part of the instrument stand-in: the ISO 14443 part shared by its contactless layers
// (MPSDK.Protocol.CR14443), with a card that answers each frame with the frame it was sent, and
// each frame sent through the ISO 14443-4 protocol with the data it was sent and 90 00.
using MPModel.Conversions;
using MPSDK.Coupler;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.SmartCard;

namespace MPSDK.Protocol
{
    public class CR14443 : IR14443
    {
        protected readonly CCoupler _coupler;

        public CR14443(CCoupler coupler)
        {
            _coupler = coupler;
        }

        /// <summary>
        /// When set, the card's answer to every frame sent through the ISO 14443-4 protocol.
        /// </summary>
        public CFrame CardAnswer { get; set; }

        public void SelectCardType(EClCardType cardType)
        {
            _coupler.Record("SelectCardType", cardType);
        }

        /// <summary>
        /// The reception channel selected (an ESeparatedRx value).
        /// </summary>
        public int SeparatedRx { get; private set; }

        public void ActivateSeparatedRx(int channel)
        {
            _coupler.Record("ActivateSeparatedRx", channel);
            SeparatedRx = channel;
        }

        public void AdjustRxChannel()
        {
            _coupler.Record("AdjustRxChannel");
        }

        public void SetFieldStrength(int percent)
        {
            _coupler.Record("SetFieldStrength", percent);
        }

        public void SetFieldStrength(int unit, int value)
        {
            _coupler.Record("SetFieldStrength", unit, value);
        }

        public string[] ExchangeCommand(int sizeInBits, string hexFrame)
        {
            _coupler.Record("ExchangeCommand", sizeInBits, hexFrame);
            return new[] { sizeInBits.ToString(), hexFrame };
        }

        /// <summary>
        /// Unless CardAnswer is set, the answer is the frame sent with 90 00 added after it, so
        /// "00A4" comes back as 00 A4 90 00. The SDK's reader instead returns what the card in its
        /// field sends back.
        /// </summary>
        public CFrame SendFrameProtocol(string hexFrame, int nbBytes)
        {
            _coupler.Record("SendFrameProtocol", hexFrame, nbBytes);
            if (CardAnswer != null)
                return CardAnswer;
            var answer = Echo(hexFrame);
            answer.WriteData(answer.NBBytes, new byte[] { 0x90, 0x00 }, 2);
            return answer;
        }

        public void DeselectSequence()
        {
            _coupler.Record("DeselectSequence");
        }

        public void SelectDataRate(EClDataRateTx pcdToPicc, EClDataRateRx piccToPcd)
        {
            _coupler.Record("SelectDataRate", pcdToPicc, piccToPcd);
        }

        /// <summary>
        /// This setter and the other setters of this class only write the value to the journal and
        /// keep nothing, where the SDK's instrument changes how its reader works.
        /// </summary>
        public bool EmdHandling
        {
            set { _coupler.Record("EmdHandling", value); }
        }

        public int ProtocolStopTimeout
        {
            set { _coupler.Record("ProtocolStopTimeout", value); }
        }

        public bool RejectInvertedModulation
        {
            set { _coupler.Record("RejectInvertedModulation", value); }
        }

        public void SelectModulationGeneration(int mode)
        {
            _coupler.Record("SelectModulationGeneration", mode);
        }

        public int RxParity
        {
            set { _coupler.Record("RxParity", value); }
        }

        public int TxParity
        {
            set { _coupler.Record("TxParity", value); }
        }

        public bool ReverseFeliCaBitCoding
        {
            set { _coupler.Record("ReverseFeliCaBitCoding", value); }
        }

        public void SetFeliCaDutyCycle(int firstPart, int secondPart)
        {
            _coupler.Record("SetFeliCaDutyCycle", firstPart, secondPart);
        }

        public void SetModulationShape(int fallingEdgeCount, int risingEdgeCount, string fallingEdge, string risingEdge)
        {
            _coupler.Record("SetModulationShape", fallingEdgeCount, risingEdgeCount, fallingEdge, risingEdge);
        }

        public void SetPauseWidth(int pauseWidth)
        {
            _coupler.Record("SetPauseWidth", pauseWidth);
        }

        /// <summary>
        /// The frame as sent back by the card.
        /// </summary>
        protected static CFrame Echo(string hexFrame)
        {
            var answer = new CFrame();
            var bytes = hexFrame.ConvertHexStringToBytes();
            answer.WriteData(0, bytes, bytes.Length);
            return answer;
        }
    }
}
