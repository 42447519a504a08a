// Part of the instrument stand-in: its ISO/IEC 7816 contact layer (MPSDK.Protocol.CR7816), with a
// card that answers each APDU with the data it was sent and the status word 90 00, and each raw
// frame or PPS request with the bytes it was sent.
using System.Linq;
using MPSDK.Coupler;
using MPSDK.SmartCard;
using MPSDK.SmartCard.P7816_3;
using MPSDK.SmartCard.P7816_4;

namespace MPSDK.Protocol
{
    public class CR7816 : IR7816
    {
        private readonly CCoupler _coupler;

        public CR7816(CCoupler coupler)
        {
            _coupler = coupler;
            Atr = new CFrame();
        }

        /// <summary>
        /// The Answer To Reset of the card in the reader.
        /// </summary>
        public CFrame Atr { get; set; }

        /// <summary>
        /// The card's response time, in clock cycles.
        /// </summary>
        public int ResponseTime { get; set; }

        public void Activate()
        {
            _coupler.Record("Activate");
        }

        public void Deactivate()
        {
            _coupler.Record("Deactivate");
        }

        public void IsoDeactivate()
        {
            _coupler.Record("IsoDeactivate");
        }

        public int IccResponseTime()
        {
            _coupler.Record("IccResponseTime");
            return ResponseTime;
        }

        public CRApdu SendFrame(CCApdu apdu)
        {
            _coupler.Record("SendFrame", apdu);
            return new CRApdu(apdu.Command, apdu.Lc, 0x90, 0x00);
        }

        public CFrame SendFrame(CFrame frame, int nbBytesExpected)
        {
            _coupler.Record("SendFrame", frame, nbBytesExpected);
            return Echo(frame, nbBytesExpected);
        }

        public CFrame SendFrameB(CFrame frame, int nbBytesExpected, int timeoutEtu)
        {
            _coupler.Record("SendFrameB", frame, nbBytesExpected, timeoutEtu);
            return Echo(frame, nbBytesExpected);
        }

        public CPps SendPPS(CPps pps)
        {
            _coupler.Record("SendPPS", pps);
            return new CPps(pps.Bytes);
        }

        public void ChangeProtocolParameters(uint parameter, uint value)
        {
            _coupler.Record("ChangeProtocolParameters", parameter, value);
        }

        public void ChangeProtocolParameters(uint parameter, CFrame value)
        {
            _coupler.Record("ChangeProtocolParameters", parameter, value);
        }

        /// <summary>
        /// At most the bytes expected of those sent; null when none is expected.
        /// </summary>
        private static CFrame Echo(CFrame frame, int nbBytesExpected)
        {
            if (nbBytesExpected <= 0)
                return null;
            var answer = new CFrame();
            var bytes = frame.Data.Take(nbBytesExpected).ToArray();
            answer.WriteData(0, bytes, bytes.Length);
            return answer;
        }
    }
}
