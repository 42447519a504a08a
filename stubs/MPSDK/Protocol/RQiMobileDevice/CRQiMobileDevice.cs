// Part of the instrument stand-in: its Qi power receiver emulation
// (MPSDK.Protocol.RQiMobileDevice.CRQiMobileDevice). Every setting and call goes to the journal;
// the settings are kept and the measures are worked out from them.
using System.Collections.Generic;
using MPSDK.Coupler;
using MPSDK.SmartCard;

namespace MPSDK.Protocol.RQiMobileDevice
{
    /// <summary>
    /// Emulates the receiver by journaling every public call and setter through the coupler's
    /// Record and keeping each set value in a name-keyed dictionary. A plain property reads back
    /// its last value, or the type's default when never set, without journaling the read; Vr, Ir
    /// and Ppr do journal. The drawn current is the generator's mA value while it is nonzero, else
    /// IrTarget; deactivating stores 0, so IrTarget applies again. Ir scales that to µA, and Ppr
    /// multiplies VrTarget by it in long before dividing by 1000: 5000 mV and 1000 mA give 5000 mW.
    /// </summary>
    public class CRQiMobileDevice : IRQiMobileDevice
    {
        private readonly CCoupler _coupler;
        private readonly Dictionary<string, object> _settings = new Dictionary<string, object>();

        public CRQiMobileDevice(CCoupler coupler)
        {
            _coupler = coupler;
        }

        public void Open(bool forceFirmwareUpdate)
        {
            _coupler.Record("Open", forceFirmwareUpdate);
        }

        public void Start()
        {
            _coupler.Record("Start");
        }

        public void Stop()
        {
            _coupler.Record("Stop");
        }

        public void Close()
        {
            _coupler.Record("Close");
        }

        public void AdditionalPacket(EQiPowerTransferPhase phase, CFrame packet, uint period, int maxSend, EQiReplyTypes expectedReply)
        {
            _coupler.Record("AdditionalPacket", phase, packet, period, maxSend, expectedReply);
        }

        public void EndPowerTransferPacket(uint exitDelay, ushort reserved1, byte reserved2, uint delay, byte code, bool jump, bool leave)
        {
            _coupler.Record("EndPowerTransferPacket", exitDelay, reserved1, reserved2, delay, code, jump, leave);
        }

        public void SelectScenario(EQiPowerTransferPhase phase, ulong scenario)
        {
            _coupler.Record("SelectScenario", phase, scenario);
        }

        public void SkipPowerTransfer(bool enable, uint delay, ushort reserved1, byte reserved2)
        {
            _coupler.Record("SkipPowerTransfer", enable, delay, reserved1, reserved2);
        }

        public void SelectEndConditions(uint chargingTime, byte powerPhaseEntries, byte controlErrors, EQiPowerTransferPhase phase, byte rxPowerTransfer, byte selectionPhaseEntries)
        {
            _coupler.Record("SelectEndConditions", chargingTime, powerPhaseEntries, controlErrors, phase, rxPowerTransfer, selectionPhaseEntries);
        }

        public void ActivateCurrentGenerator(int current)
        {
            _coupler.Record("ActivateCurrentGenerator", current);
            _settings["Generator"] = current;
        }

        public void DeactivateCurrentGenerator()
        {
            _coupler.Record("DeactivateCurrentGenerator");
            _settings["Generator"] = 0;
        }

        public void SetTiming(EQiTimings timing, uint duration)
        {
            _coupler.Record("SetTiming", timing, duration);
        }

        public void SelectCustomTpr(bool fodSupport)
        {
            _coupler.Record("SelectCustomTpr", fodSupport);
        }

        /// <summary>
        /// The receiver regulates to its targets: Vr is the voltage target.
        /// </summary>
        public int Vr
        {
            get
            {
                _coupler.Record("Vr");
                return VrTarget;
            }
        }

        /// <summary>
        /// The current the receiver draws, in µA: the generator's current while it is on, else the
        /// current target, both set in mA.
        /// </summary>
        public int Ir
        {
            get
            {
                _coupler.Record("Ir");
                return Current * 1000;
            }
        }

        /// <summary>
        /// Vr (mV) times the current Ir reads (mA), in mW.
        /// </summary>
        public int Ppr
        {
            get
            {
                _coupler.Record("Ppr");
                return (int)((long)VrTarget * Current / 1000);
            }
        }

        private int Current
        {
            get
            {
                var generator = Get<int>("Generator");
                return generator != 0 ? generator : IrTarget;
            }
        }

        public ushort ConfigPower
        {
            get { return Get<ushort>("ConfigPower"); }
            set { Set("ConfigPower", value); }
        }

        public ushort ConfigFsk
        {
            get { return Get<ushort>("ConfigFsk"); }
            set { Set("ConfigFsk", value); }
        }

        public byte ConfigCountField
        {
            get { return Get<byte>("ConfigCountField"); }
            set { Set("ConfigCountField", value); }
        }

        public ushort ConfigReceivedPowerWindow
        {
            get { return Get<ushort>("ConfigReceivedPowerWindow"); }
            set { Set("ConfigReceivedPowerWindow", value); }
        }

        public ushort ConfigReservedField
        {
            get { return Get<ushort>("ConfigReservedField"); }
            set { Set("ConfigReservedField", value); }
        }

        public byte ConfigPropField
        {
            get { return Get<byte>("ConfigPropField"); }
            set { Set("ConfigPropField", value); }
        }

        public byte ConfigNegField
        {
            get { return Get<byte>("ConfigNegField"); }
            set { Set("ConfigNegField", value); }
        }

        public uint IdentBasicDevice
        {
            get { return Get<uint>("IdentBasicDevice"); }
            set { Set("IdentBasicDevice", value); }
        }

        public bool IdentExtendedField
        {
            get { return Get<bool>("IdentExtendedField"); }
            set { Set("IdentExtendedField", value); }
        }

        public ulong IdentExtendedDevice
        {
            get { return Get<ulong>("IdentExtendedDevice"); }
            set { Set("IdentExtendedDevice", value); }
        }

        public ushort IdentManufacturer
        {
            get { return Get<ushort>("IdentManufacturer"); }
            set { Set("IdentManufacturer", value); }
        }

        public byte IdentMinorVersion
        {
            get { return Get<byte>("IdentMinorVersion"); }
            set { Set("IdentMinorVersion", value); }
        }

        public byte IdentMajorVersion
        {
            get { return Get<byte>("IdentMajorVersion"); }
            set { Set("IdentMajorVersion", value); }
        }

        public int NegoCountField
        {
            get { return Get<int>("NegoCountField"); }
            set { Set("NegoCountField", value); }
        }

        public ushort NegoDesiredMaxPower
        {
            get { return Get<ushort>("NegoDesiredMaxPower"); }
            set { Set("NegoDesiredMaxPower", value); }
        }

        public ushort NegoDesiredGuaranteedPower
        {
            get { return Get<ushort>("NegoDesiredGuaranteedPower"); }
            set { Set("NegoDesiredGuaranteedPower", value); }
        }

        public ushort NegoDesiredFsk
        {
            get { return Get<ushort>("NegoDesiredFsk"); }
            set { Set("NegoDesiredFsk", value); }
        }

        public byte NegoDesiredRpHeader
        {
            get { return Get<byte>("NegoDesiredRpHeader"); }
            set { Set("NegoDesiredRpHeader", value); }
        }

        public ulong Wpid
        {
            get { return Get<ulong>("Wpid"); }
            set { Set("Wpid", value); }
        }

        public float Load
        {
            get { return Get<float>("Load"); }
            set { Set("Load", value); }
        }

        public int VrTarget
        {
            get { return Get<int>("VrTarget"); }
            set { Set("VrTarget", value); }
        }

        public int IrTarget
        {
            get { return Get<int>("IrTarget"); }
            set { Set("IrTarget", value); }
        }

        public int ErrorMulFactor
        {
            get { return Get<int>("ErrorMulFactor"); }
            set { Set("ErrorMulFactor", value); }
        }

        public int ErrorOffset
        {
            get { return Get<int>("ErrorOffset"); }
            set { Set("ErrorOffset", value); }
        }

        public int ReceivedPowerOffset
        {
            get { return Get<int>("ReceivedPowerOffset"); }
            set { Set("ReceivedPowerOffset", value); }
        }

        public uint FskSensitivity
        {
            get { return Get<uint>("FskSensitivity"); }
            set { Set("FskSensitivity", value); }
        }

        public byte QReport
        {
            get { return Get<byte>("QReport"); }
            set { Set("QReport", value); }
        }

        public int QReportOffsetPercent
        {
            get { return Get<int>("QReportOffsetPercent"); }
            set { Set("QReportOffsetPercent", value); }
        }

        public uint ReceivedPowerMaxDelta
        {
            get { return Get<uint>("ReceivedPowerMaxDelta"); }
            set { Set("ReceivedPowerMaxDelta", value); }
        }

        public byte ReceivedPowerMaxErrors
        {
            get { return Get<byte>("ReceivedPowerMaxErrors"); }
            set { Set("ReceivedPowerMaxErrors", value); }
        }

        public uint ReceivedPowerMeasurementDelay
        {
            get { return Get<uint>("ReceivedPowerMeasurementDelay"); }
            set { Set("ReceivedPowerMeasurementDelay", value); }
        }

        public EQiErrorAction ReceivedPowerErrorAction
        {
            get { return Get<EQiErrorAction>("ReceivedPowerErrorAction"); }
            set { Set("ReceivedPowerErrorAction", value); }
        }

        public ushort TestPoints
        {
            get { return Get<ushort>("TestPoints"); }
            set { Set("TestPoints", value); }
        }

        public int FieldThreshold
        {
            get { return Get<int>("FieldThreshold"); }
            set { Set("FieldThreshold", value); }
        }

        public ushort MaxAnalogPingDuration
        {
            get { return Get<ushort>("MaxAnalogPingDuration"); }
            set { Set("MaxAnalogPingDuration", value); }
        }

        public bool MediumPower
        {
            get { return Get<bool>("MediumPower"); }
            set { Set("MediumPower", value); }
        }

        public byte PreambleSize
        {
            get { return Get<byte>("PreambleSize"); }
            set { Set("PreambleSize", value); }
        }

        public float LightLoad
        {
            get { return Get<float>("LightLoad"); }
            set { Set("LightLoad", value); }
        }

        public float Cs
        {
            get { return Get<float>("Cs"); }
            set { Set("Cs", value); }
        }

        public float Cd
        {
            get { return Get<float>("Cd"); }
            set { Set("Cd", value); }
        }

        public int VrMax
        {
            get { return Get<int>("VrMax"); }
            set { Set("VrMax", value); }
        }

        public EModulatorType Modulation
        {
            get { return Get<EModulatorType>("Modulation"); }
            set { Set("Modulation", value); }
        }

        public EQiModulationCircuits ModulationCircuit
        {
            get { return Get<EQiModulationCircuits>("ModulationCircuit"); }
            set { Set("ModulationCircuit", value); }
        }

        public EQiTPR TPR
        {
            get { return Get<EQiTPR>("TPR"); }
            set { Set("TPR", value); }
        }

        private T Get<T>(string name)
        {
            object value;
            return _settings.TryGetValue(name, out value) ? (T)value : default(T);
        }

        private void Set(string name, object value)
        {
            _coupler.Record(name, value);
            _settings[name] = value;
        }
    }
}
