// Stand-in for the instrument (MPSDK.Coupler.CCoupler). No device is driven: the stand-in offers
// the protocol, scope and test interfaces it is created with, writes every call it receives into
// its journal, and answers from what it was sent. Its model, number, daughter board and contact
// states are set by whoever creates it.
using System;
using System.Collections.Generic;
using System.Linq;
using MPSDK.Config;
using MPSDK.MPCom.Enumeration;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiBaseStation;
using MPSDK.Protocol.RQiMobileDevice;
using MPSDK.Scope;
using MPSDK.Scope.Burst;
using MPSDK.SmartCard;
using MPSDK.Test;
using MPSDK.Test.RfFieldMeasurement;

namespace MPSDK.Coupler
{
    public class CCoupler : ICoupler, IConfigInterface
    {
        private readonly Dictionary<Enum, object> _interfaces = new Dictionary<Enum, object>();
        private readonly Dictionary<EPhysicalParameter, CPhysicalParameter> _parameters = new Dictionary<EPhysicalParameter, CPhysicalParameter>();
        private readonly List<CCouplerCall> _journal = new List<CCouplerCall>();

        /// <summary>
        /// An instrument of this model that offers these interfaces (EProtocolInterface,
        /// EScopeInterface or ETestInterface values).
        /// </summary>
        public CCoupler(string name, params Enum[] interfaces)
        {
            Name = name;
            PinStateAvailable = new Dictionary<EPin, List<EPinState>>();
            foreach (var offered in interfaces)
                _interfaces[offered] = CreateInterface(offered);
        }

        public string Name { get; private set; }

        public int CouplerNumber { get; set; }

        public bool IsVirtual { get; set; }

        public bool IsConnected { get; set; }

        /// <summary>
        /// The licence answer: false until whoever creates the instrument sets it.
        /// </summary>
        public bool IsPluginScriptEnable { get; set; }

        public CDaughterBoard DaughterBoard { get; set; }

        public Dictionary<EPin, List<EPinState>> PinStateAvailable { get; set; }

        /// <summary>
        /// The answer to the last remote command.
        /// </summary>
        public string LastReceivedAnswer { get; private set; }

        /// <summary>
        /// Every call received, oldest first.
        /// </summary>
        public IList<CCouplerCall> Journal
        {
            get { lock (_journal) return _journal.ToList(); }
        }

        public int Timeout
        {
            set { Record("Timeout", value); }
        }

        public object GetProtocolInterface(EProtocolInterface protocolInterface)
        {
            return GetInterface(protocolInterface);
        }

        public object GetScopeInterface(EScopeInterface scopeInterface)
        {
            return GetInterface(scopeInterface);
        }

        public object GetTestInterface(ETestInterface testInterface)
        {
            return GetInterface(testInterface);
        }

        public IConfigInterface GetConfigInterface(EConfigInterface configInterface)
        {
            return this;
        }

        public CPhysicalParameter GetPhysicalParameter(EPhysicalParameter parameter)
        {
            CPhysicalParameter value;
            if (!_parameters.TryGetValue(parameter, out value))
                _parameters[parameter] = value = new CPhysicalParameter();
            return value;
        }

        /// <summary>
        /// The instrument accepts every command: its answer is error code 0 and the command.
        /// </summary>
        public string SendCommand(string command)
        {
            Record("SendCommand", command);
            LastReceivedAnswer = "0 " + command;
            return LastReceivedAnswer;
        }

        public void Abort()
        {
            Record("Abort");
        }

        public void ResetCommunication()
        {
            Record("ResetCommunication");
        }

        internal void Record(string member, params object[] arguments)
        {
            lock (_journal)
                _journal.Add(new CCouplerCall(member, arguments));
        }

        private object GetInterface(Enum offered)
        {
            object layer;
            return _interfaces.TryGetValue(offered, out layer) ? layer : null;
        }

        private object CreateInterface(Enum offered)
        {
            switch (offered)
            {
                case EProtocolInterface.R7816:
                    return new CR7816(this);
                case EProtocolInterface.R7816Ll:
                    return new CR7816Ll(this);
                case EProtocolInterface.R14443_TypeA:
                    return new CR14443_TypeA(this);
                case EProtocolInterface.R14443_TypeB:
                    return new CR14443_TypeB(this);
                case EProtocolInterface.RFeliCa:
                    return new MPSDK.Protocol.RFeliCa.CRFeliCa(this);
                case EProtocolInterface.CONTACTLESS_MIFARE:
                    return new MPSDK.Protocol.RMifare.CRMifare(this);
                case EProtocolInterface.RNfc:
                    return new CRNfc(this);
                case EProtocolInterface.R15693:
                    return new CR15693(this);
                case EProtocolInterface.MISC:
                    return new CRMisc(this);
                case EProtocolInterface.RCardDetect:
                    return new CCardDetector(this);
                case EProtocolInterface.PIN:
                    return new CRAsynchronous(this);
                case EProtocolInterface.I2C:
                    return new CRI2c(this);
                case EProtocolInterface.CouplerCVCom_RSPI:
                    return new CRSpi(this);
                case EProtocolInterface.RUsbL2:
                    return new CRUsb(this);
                case EProtocolInterface.RUsbLl:
                    return new CRUsbLl(this);
                case EProtocolInterface.RQiBaseStation:
                    return new CRQiBaseStation(this);
                case EProtocolInterface.RQiMobileDevice:
                    return new CRQiMobileDevice(this);
                case EProtocolInterface.Sequencer:
                    return new CContactSequencer(this);
                case EProtocolInterface.ContactlessSequencer:
                    return new MPSDK.Protocol.Sequencer.Contactless.CContactlessSequencer(this);
                case EProtocolInterface.ContactlessSimulator:
                    return new MPSDK.Protocol.Simulator.Contactless.CContactlessSimulator(this);
                case EScopeInterface.Spy:
                    return new CSpy();
                case EProtocolInterface.RLlc:
                    return new CRLlc(this);
                case EProtocolInterface.RSWP:
                    return new CRSwp(this);
                case EScopeInterface.SwpLowFrequencyMeasure:
                    return new CLowFreqMeasureSwpCurrent(this);
                case EScopeInterface.CurrentMeasure:
                    return new CLowFreqMeasureCurrent(this);
                case EScopeInterface.LowFreqMeasureVoltage:
                    return new CLowFreqMeasureVoltage(this);
                case EScopeInterface.BurstClMeasure:
                    return new TCL3BurstClMeasure(this);
                case ETestInterface.TestRfFieldMeasurement:
                    return new CRfFieldMeasurement(this);
                case ETestInterface.LoadModulationAmplitude:
                    return new CLoadModulationAmplitudeTest(this);
                default:
                    throw new NotSupportedException("The stand-in has no " + offered + " interface");
            }
        }
    }
}
