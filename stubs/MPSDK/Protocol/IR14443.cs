// Stand-in for the SDK's ISO 14443 contactless protocol layer (MPSDK.Protocol.IR14443).
using MPSDK.MPCom.Enumeration.ContactLess;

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
    }
}
