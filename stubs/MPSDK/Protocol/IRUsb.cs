// Stand-in for the SDK's ISO/IEC 7816 card over USB layer (MPSDK.Protocol.IRUsb).
using MPSDK.MPCom.Enumeration;
using MPSDK.SmartCard;
using MPSDK.SmartCard.P7816_4;

namespace MPSDK.Protocol
{
    public interface IRUsb
    {
        /// <summary>
        /// The Answer To Reset of the last activation.
        /// </summary>
        CFrame Atr { get; }

        uint ActivationDelay { set; }

        uint DefaultAltInterface { set; }

        uint DefaultConfig { set; }

        uint DefaultInterface { set; }

        /// <summary>
        /// 1 to put the contacts in high impedance on activation, else 0.
        /// </summary>
        uint HzStateOnActivation { set; }

        void Activate();

        void Deactivate();

        CRApdu SendFrame(CCApdu apdu);

        /// <summary>
        /// Suspends the bus (ON) or resumes it (OFF).
        /// </summary>
        void UsbSuspend(EState state);
    }
}
