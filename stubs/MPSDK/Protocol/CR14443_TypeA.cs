// Part of the instrument stand-in: its ISO 14443 Type A layer (MPSDK.Protocol.CR14443_TypeA).
using MPSDK.Coupler;
using MPSDK.MPCom.Enumeration.ContactLess;

namespace MPSDK.Protocol
{
    public class CR14443_TypeA : IR14443_TypeA
    {
        private readonly CCoupler _coupler;
        private int _protocolErrorManagement;

        public CR14443_TypeA(CCoupler coupler)
        {
            _coupler = coupler;
        }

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
    }
}
