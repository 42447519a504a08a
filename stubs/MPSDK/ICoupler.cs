// Stand-in for the SDK's instrument connection (MPSDK.ICoupler), handed to the plug-in by the
// host. MPSDK.Coupler.CCoupler is the instrument stand-in that implements it.
using MPSDK.Config;
using MPSDK.Protocol;

namespace MPSDK
{
    public interface ICoupler
    {
        string Name { get; }

        bool IsVirtual { get; }

        /// <summary>
        /// Timeout in ms of the next exchanges with the instrument.
        /// </summary>
        int Timeout { set; }

        /// <summary>
        /// The protocol layer the instrument offers for this interface, or null.
        /// </summary>
        object GetProtocolInterface(EProtocolInterface protocolInterface);

        IConfigInterface GetConfigInterface(EConfigInterface configInterface);

        void Abort();

        void ResetCommunication();
    }
}
