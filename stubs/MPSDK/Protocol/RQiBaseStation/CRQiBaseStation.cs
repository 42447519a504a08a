// Part of the instrument stand-in: its Qi power transmitter emulation
// (MPSDK.Protocol.RQiBaseStation.CRQiBaseStation). Every setting and call goes to the journal;
// the settings are kept and the measures are worked out from them.
using System.Collections.Generic;
using MPSDK.Coupler;

namespace MPSDK.Protocol.RQiBaseStation
{
    /// <summary>
    /// Emulates a Qi power transmitter by passing each method call and each property assignment to
    /// the coupler's Record, with its name and arguments. Assigned values are kept in a dictionary
    /// under the property's name, so a getter returns the last value set, or the type's default (0,
    /// false, the enum's zero value) when none was. Of the getters, only Ppt and GetOperatingPoint
    /// record, once per call. GetOperatingPoint scales stored settings: InverterVoltage 12000 gives
    /// 12.0, OperatingFrequency 127000 gives 127.0, DutyCycle 50 gives 0.5, FullBridge true gives
    /// bridge type 1. Ppt returns MaxTransmittedPower.
    /// </summary>
    public class CRQiBaseStation : IRQiBaseStation
    {
        private readonly CCoupler _coupler;
        private readonly Dictionary<string, object> _settings = new Dictionary<string, object>();

        public CRQiBaseStation(CCoupler coupler)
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

        public void SetCustomReplyType1(byte ack, byte nak, byte nd)
        {
            _coupler.Record("SetCustomReplyType1", ack, nak, nd);
        }

        public void SetCustomReplyType2(string request, string reply)
        {
            _coupler.Record("SetCustomReplyType2", request, reply);
        }

        public void ReplaceReplyType2(string request, EQiType2ReplacementReply reply)
        {
            _coupler.Record("ReplaceReplyType2", request, reply);
        }

        public void SetScenarioGeneralParameters(ulong parameters)
        {
            _coupler.Record("SetScenarioGeneralParameters", parameters);
        }

        public void ExitAfterPhase(uint delay, EQiPowerTransferPhase phase)
        {
            _coupler.Record("ExitAfterPhase", delay, phase);
        }

        public void DisableExitPhase()
        {
            _coupler.Record("DisableExitPhase");
        }

        public void SetTiming(EQiTimings timing, uint duration)
        {
            _coupler.Record("SetTiming", timing, duration);
        }

        /// <summary>
        /// The operating point set: the bridge, the inverter voltage (mV to V), the operating
        /// frequency (Hz to kHz), the duty cycle and the phase (hundredths to units).
        /// </summary>
        public void GetOperatingPoint(out byte bridgeType, out double inverterVoltage, out double frequency, out double dutyCycle, out double phase)
        {
            _coupler.Record("GetOperatingPoint");
            bridgeType = (byte)(FullBridge ? 1 : 0);
            inverterVoltage = InverterVoltage / 1000.0;
            frequency = OperatingFrequency / 1000.0;
            dutyCycle = DutyCycle / 100.0;
            phase = PhaseRatio / 100.0;
        }

        /// <summary>
        /// The stand-in transmits the power it was told it may transmit at most.
        /// </summary>
        public uint Ppt
        {
            get
            {
                _coupler.Record("Ppt");
                return MaxTransmittedPower;
            }
        }

        public ushort GuaranteedPower
        {
            get { return Get<ushort>("GuaranteedPower"); }
            set { Set("GuaranteedPower", value); }
        }

        public ushort PotentialPower
        {
            get { return Get<ushort>("PotentialPower"); }
            set { Set("PotentialPower", value); }
        }

        public byte ConstantFrequency
        {
            get { return Get<byte>("ConstantFrequency"); }
            set { Set("ConstantFrequency", value); }
        }

        public EQiFodCalibrationMethod FodCalibrationMethod
        {
            get { return Get<EQiFodCalibrationMethod>("FodCalibrationMethod"); }
            set { Set("FodCalibrationMethod", value); }
        }

        public uint FodCalibrationTimeout
        {
            get { return Get<uint>("FodCalibrationTimeout"); }
            set { Set("FodCalibrationTimeout", value); }
        }

        public byte FodCalibrationControlErrorMax
        {
            get { return Get<byte>("FodCalibrationControlErrorMax"); }
            set { Set("FodCalibrationControlErrorMax", value); }
        }

        public byte FodCalibrationNakRp
        {
            get { return Get<byte>("FodCalibrationNakRp"); }
            set { Set("FodCalibrationNakRp", value); }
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

        public ushort ForceReceivedPowerWindow
        {
            get { return Get<ushort>("ForceReceivedPowerWindow"); }
            set { Set("ForceReceivedPowerWindow", value); }
        }

        public byte MinimumAcceptedVersion
        {
            get { return Get<byte>("MinimumAcceptedVersion"); }
            set { Set("MinimumAcceptedVersion", value); }
        }

        public byte MaximumAcceptedVersion
        {
            get { return Get<byte>("MaximumAcceptedVersion"); }
            set { Set("MaximumAcceptedVersion", value); }
        }

        public byte MinimumControlHoldOff
        {
            get { return Get<byte>("MinimumControlHoldOff"); }
            set { Set("MinimumControlHoldOff", value); }
        }

        public byte MaximumControlHoldOff
        {
            get { return Get<byte>("MaximumControlHoldOff"); }
            set { Set("MaximumControlHoldOff", value); }
        }

        public ushort MaximumConfigPower
        {
            get { return Get<ushort>("MaximumConfigPower"); }
            set { Set("MaximumConfigPower", value); }
        }

        public uint NegoGuaranteedPowerMax
        {
            get { return Get<uint>("NegoGuaranteedPowerMax"); }
            set { Set("NegoGuaranteedPowerMax", value); }
        }

        public uint NegoGuaranteedPowerMin
        {
            get { return Get<uint>("NegoGuaranteedPowerMin"); }
            set { Set("NegoGuaranteedPowerMin", value); }
        }

        public uint NegoMaximumPowerMax
        {
            get { return Get<uint>("NegoMaximumPowerMax"); }
            set { Set("NegoMaximumPowerMax", value); }
        }

        public uint NegoMaximumPowerMin
        {
            get { return Get<uint>("NegoMaximumPowerMin"); }
            set { Set("NegoMaximumPowerMin", value); }
        }

        public ushort NegoFskMax
        {
            get { return Get<ushort>("NegoFskMax"); }
            set { Set("NegoFskMax", value); }
        }

        public ushort NegoFskMin
        {
            get { return Get<ushort>("NegoFskMin"); }
            set { Set("NegoFskMin", value); }
        }

        public byte NegoRpHeaderMax
        {
            get { return Get<byte>("NegoRpHeaderMax"); }
            set { Set("NegoRpHeaderMax", value); }
        }

        public byte NegoRpHeaderMin
        {
            get { return Get<byte>("NegoRpHeaderMin"); }
            set { Set("NegoRpHeaderMin", value); }
        }

        public byte NegoForceExpectedCountField
        {
            get { return Get<byte>("NegoForceExpectedCountField"); }
            set { Set("NegoForceExpectedCountField", value); }
        }

        public uint MaxTransmittedPower
        {
            get { return Get<uint>("MaxTransmittedPower"); }
            set { Set("MaxTransmittedPower", value); }
        }

        public uint OverMaxTransmittedPower
        {
            get { return Get<uint>("OverMaxTransmittedPower"); }
            set { Set("OverMaxTransmittedPower", value); }
        }

        public uint OverMaxTransmittedPowerPercent
        {
            get { return Get<uint>("OverMaxTransmittedPowerPercent"); }
            set { Set("OverMaxTransmittedPowerPercent", value); }
        }

        public uint FodLightCalibrationMaxPowerReported
        {
            get { return Get<uint>("FodLightCalibrationMaxPowerReported"); }
            set { Set("FodLightCalibrationMaxPowerReported", value); }
        }

        public uint MaxPowerLoss
        {
            get { return Get<uint>("MaxPowerLoss"); }
            set { Set("MaxPowerLoss", value); }
        }

        public uint FodLightCalibrationMaxPowerLoss
        {
            get { return Get<uint>("FodLightCalibrationMaxPowerLoss"); }
            set { Set("FodLightCalibrationMaxPowerLoss", value); }
        }

        public uint FodLoadCalibrationMaxPowerReported
        {
            get { return Get<uint>("FodLoadCalibrationMaxPowerReported"); }
            set { Set("FodLoadCalibrationMaxPowerReported", value); }
        }

        public uint MaxOverContractPower
        {
            get { return Get<uint>("MaxOverContractPower"); }
            set { Set("MaxOverContractPower", value); }
        }

        public uint SuccessChargingTime
        {
            get { return Get<uint>("SuccessChargingTime"); }
            set { Set("SuccessChargingTime", value); }
        }

        public uint EndScenario
        {
            get { return Get<uint>("EndScenario"); }
            set { Set("EndScenario", value); }
        }

        public ushort InverterVoltage
        {
            get { return Get<ushort>("InverterVoltage"); }
            set { Set("InverterVoltage", value); }
        }

        public uint DutyCycle
        {
            get { return Get<uint>("DutyCycle"); }
            set { Set("DutyCycle", value); }
        }

        public bool FullBridge
        {
            get { return Get<bool>("FullBridge"); }
            set { Set("FullBridge", value); }
        }

        public bool MediumPower
        {
            get { return Get<bool>("MediumPower"); }
            set { Set("MediumPower", value); }
        }

        public EQiModFrequencyTarget FrequencyModulationTarget
        {
            get { return Get<EQiModFrequencyTarget>("FrequencyModulationTarget"); }
            set { Set("FrequencyModulationTarget", value); }
        }

        public EQiIdemodulatorType IdemodulatorType
        {
            get { return Get<EQiIdemodulatorType>("IdemodulatorType"); }
            set { Set("IdemodulatorType", value); }
        }

        public uint OperatingFrequency
        {
            get { return Get<uint>("OperatingFrequency"); }
            set { Set("OperatingFrequency", value); }
        }

        public uint PhaseRatio
        {
            get { return Get<uint>("PhaseRatio"); }
            set { Set("PhaseRatio", value); }
        }

        public EQiTPT TPT
        {
            get { return Get<EQiTPT>("TPT"); }
            set { Set("TPT", value); }
        }

        public ushort TestPoints
        {
            get { return Get<ushort>("TestPoints"); }
            set { Set("TestPoints", value); }
        }

        public uint DetectionThreshold
        {
            get { return Get<uint>("DetectionThreshold"); }
            set { Set("DetectionThreshold", value); }
        }

        public uint PidFrequencyMin
        {
            get { return Get<uint>("PidFrequencyMin"); }
            set { Set("PidFrequencyMin", value); }
        }

        public uint PidFrequencyMax
        {
            get { return Get<uint>("PidFrequencyMax"); }
            set { Set("PidFrequencyMax", value); }
        }

        public uint PidDutycycleMin
        {
            get { return Get<uint>("PidDutycycleMin"); }
            set { Set("PidDutycycleMin", value); }
        }

        public uint PidDutycycleMax
        {
            get { return Get<uint>("PidDutycycleMax"); }
            set { Set("PidDutycycleMax", value); }
        }

        public uint PidPhaseRatioMin
        {
            get { return Get<uint>("PidPhaseRatioMin"); }
            set { Set("PidPhaseRatioMin", value); }
        }

        public uint PidPhaseRatioMax
        {
            get { return Get<uint>("PidPhaseRatioMax"); }
            set { Set("PidPhaseRatioMax", value); }
        }

        public uint PidPhaseRatioFreq
        {
            get { return Get<uint>("PidPhaseRatioFreq"); }
            set { Set("PidPhaseRatioFreq", value); }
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
