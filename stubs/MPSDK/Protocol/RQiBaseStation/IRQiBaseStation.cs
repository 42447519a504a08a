// Stand-in for the SDK's Qi power transmitter emulation (MPSDK.Protocol.RQiBaseStation.IRQiBaseStation):
// the instrument acts as a Qi base station; the settings are held until Start.
namespace MPSDK.Protocol.RQiBaseStation
{
    /// <summary>
    /// Declares the transmitter emulation: Open, Start, Stop and Close, plus properties and setters
    /// for capability and identification packets, custom replies, FOD calibration, negotiation and
    /// power limits, exit phases, operating point, timings and the PID control bounds.
    /// </summary>
    public interface IRQiBaseStation
    {
        void Open(bool forceFirmwareUpdate);
        void Start();
        void Stop();
        void Close();

        // Transmitter capability packet: class << 8 | power
        ushort GuaranteedPower { get; set; }
        ushort PotentialPower { get; set; }
        byte ConstantFrequency { get; set; }

        void SetCustomReplyType1(byte ack, byte nak, byte nd);
        void SetCustomReplyType2(string request, string reply);
        void ReplaceReplyType2(string request, EQiType2ReplacementReply reply);

        EQiFodCalibrationMethod FodCalibrationMethod { get; set; }
        uint FodCalibrationTimeout { get; set; }
        byte FodCalibrationControlErrorMax { get; set; }
        byte FodCalibrationNakRp { get; set; }

        ushort IdentManufacturer { get; set; }
        byte IdentMinorVersion { get; set; }
        byte IdentMajorVersion { get; set; }

        ushort ForceReceivedPowerWindow { get; set; }
        byte MinimumAcceptedVersion { get; set; }
        byte MaximumAcceptedVersion { get; set; }
        byte MinimumControlHoldOff { get; set; }
        byte MaximumControlHoldOff { get; set; }
        ushort MaximumConfigPower { get; set; }

        uint NegoGuaranteedPowerMax { get; set; }
        uint NegoGuaranteedPowerMin { get; set; }
        uint NegoMaximumPowerMax { get; set; }
        uint NegoMaximumPowerMin { get; set; }
        ushort NegoFskMax { get; set; }
        ushort NegoFskMin { get; set; }
        byte NegoRpHeaderMax { get; set; }
        byte NegoRpHeaderMin { get; set; }
        byte NegoForceExpectedCountField { get; set; }

        uint MaxTransmittedPower { get; set; }
        uint OverMaxTransmittedPower { get; set; }
        uint OverMaxTransmittedPowerPercent { get; set; }
        uint FodLightCalibrationMaxPowerReported { get; set; }
        uint MaxPowerLoss { get; set; }
        uint FodLightCalibrationMaxPowerLoss { get; set; }
        uint FodLoadCalibrationMaxPowerReported { get; set; }
        uint MaxOverContractPower { get; set; }

        void SetScenarioGeneralParameters(ulong parameters);

        uint SuccessChargingTime { get; set; }
        void ExitAfterPhase(uint delay, EQiPowerTransferPhase phase);
        void DisableExitPhase();
        uint EndScenario { get; set; }

        /// <summary>
        /// Inverter voltage in mV.
        /// </summary>
        ushort InverterVoltage { get; set; }

        /// <summary>
        /// The operating point: bridge (0 half, 1 full), inverter voltage in V, operating
        /// frequency in kHz, duty cycle in % and phase in °.
        /// </summary>
        void GetOperatingPoint(out byte bridgeType, out double inverterVoltage, out double frequency, out double dutyCycle, out double phase);

        /// <summary>
        /// Transmitted power in mW.
        /// </summary>
        uint Ppt { get; }

        uint DutyCycle { get; set; }
        bool FullBridge { get; set; }
        bool MediumPower { get; set; }
        EQiModFrequencyTarget FrequencyModulationTarget { get; set; }
        EQiIdemodulatorType IdemodulatorType { get; set; }
        uint OperatingFrequency { get; set; }
        uint PhaseRatio { get; set; }
        EQiTPT TPT { get; set; }
        ushort TestPoints { get; set; }
        uint DetectionThreshold { get; set; }
        void SetTiming(EQiTimings timing, uint duration);

        uint PidFrequencyMin { get; set; }
        uint PidFrequencyMax { get; set; }
        uint PidDutycycleMin { get; set; }
        uint PidDutycycleMax { get; set; }
        uint PidPhaseRatioMin { get; set; }
        uint PidPhaseRatioMax { get; set; }
        uint PidPhaseRatioFreq { get; set; }
    }
}
