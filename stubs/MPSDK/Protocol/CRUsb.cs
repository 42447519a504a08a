// Part of the instrument stand-in: its ISO/IEC 7816 card over USB (MPSDK.Protocol.CRUsb), with a
// card that answers each APDU with the data it was sent and the status word 90 00.
using MPSDK.Coupler;
using MPSDK.MPCom.Enumeration;
using MPSDK.SmartCard;
using MPSDK.SmartCard.P7816_4;

namespace MPSDK.Protocol
{
    public class CRUsb : IRUsb
    {
        private readonly CCoupler _coupler;

        public CRUsb(CCoupler coupler)
        {
            _coupler = coupler;
            Atr = new CFrame();
        }

        /// <summary>
        /// The Answer To Reset of the card; its creator sets it.
        /// </summary>
        public CFrame Atr { get; set; }

        public uint ActivationDelay
        {
            set { _coupler.Record("ActivationDelay", value); }
        }

        public uint DefaultAltInterface
        {
            set { _coupler.Record("DefaultAltInterface", value); }
        }

        public uint DefaultConfig
        {
            set { _coupler.Record("DefaultConfig", value); }
        }

        public uint DefaultInterface
        {
            set { _coupler.Record("DefaultInterface", value); }
        }

        public uint HzStateOnActivation
        {
            set { _coupler.Record("HzStateOnActivation", value); }
        }

        public void Activate()
        {
            _coupler.Record("Activate");
        }

        public void Deactivate()
        {
            _coupler.Record("Deactivate");
        }

        public CRApdu SendFrame(CCApdu apdu)
        {
            _coupler.Record("SendFrame", apdu);
            return new CRApdu(apdu.Command, apdu.Lc, 0x90, 0x00);
        }

        public void UsbSuspend(EState state)
        {
            _coupler.Record("UsbSuspend", state);
        }
    }
}
