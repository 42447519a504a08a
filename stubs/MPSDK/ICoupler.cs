// Stand-in for the SDK's instrument connection (MPSDK.ICoupler), handed to the plug-in by the
// host. MPSDK.Coupler.CCoupler is the instrument stand-in that implements it.
using System.Collections.Generic;
using MPSDK.Config;
using MPSDK.MPCom.Enumeration;
using MPSDK.Protocol;
using MPSDK.Scope;
using MPSDK.SmartCard;
using MPSDK.Test;

namespace MPSDK
{
    public interface ICoupler
    {
        /// <summary>
        /// The model of the instrument: "TC3", "MP65", "CL3"...
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The number of the instrument that remote commands name.
        /// </summary>
        int CouplerNumber { get; }

        bool IsVirtual { get; }

        bool IsConnected { get; }

        /// <summary>
        /// Whether the instrument's licence allows the Script plug-in.
        /// </summary>
        bool IsPluginScriptEnable { get; }

        /// <summary>
        /// The daughter board fitted, or null.
        /// </summary>
        CDaughterBoard DaughterBoard { get; }

        /// <summary>
        /// The states each contact can be forced to.
        /// </summary>
        Dictionary<EPin, List<EPinState>> PinStateAvailable { get; }

        /// <summary>
        /// Timeout in ms of the next exchanges with the instrument.
        /// </summary>
        int Timeout { set; }

        /// <summary>
        /// The protocol layer the instrument offers for this interface, or null.
        /// </summary>
        object GetProtocolInterface(EProtocolInterface protocolInterface);

        object GetScopeInterface(EScopeInterface scopeInterface);

        object GetTestInterface(ETestInterface testInterface);

        IConfigInterface GetConfigInterface(EConfigInterface configInterface);

        /// <summary>
        /// Sends a remote command and returns the instrument's answer.
        /// </summary>
        string SendCommand(string command);

        void Abort();

        void ResetCommunication();
    }

    public class CDaughterBoard
    {
        public CDaughterBoard(string driverVersion)
        {
            Version = new CDaughterBoardVersion { DriverVersion = driverVersion };
        }

        public CDaughterBoardVersion Version { get; private set; }
    }

    public class CDaughterBoardVersion
    {
        /// <summary>
        /// The version of the board's driver: "1.13".
        /// </summary>
        public string DriverVersion { get; set; }
    }
}
