// Stand-in for the SDK's Qi power receiver emulation (MPSDK.Protocol.RQiMobileDevice.IRQiMobileDevice):
// the instrument acts as a Qi mobile device; the settings are held until Start.
using MPSDK.SmartCard;

namespace MPSDK.Protocol.RQiMobileDevice
{
    public interface IRQiMobileDevice
    {
        void Open(bool forceFirmwareUpdate);
        void Start();
        void Stop();
        void Close();

        void AdditionalPacket(EQiPowerTransferPhase phase, CFrame packet, uint period, int maxSend, EQiReplyTypes expectedReply);

        ushort ConfigPower { get; set; }
        ushort ConfigFsk { get; set; }
        byte ConfigCountField { get; set; }
        ushort ConfigReceivedPowerWindow { get; set; }
        ushort ConfigReservedField { get; set; }
        byte ConfigPropField { get; set; }
        byte ConfigNegField { get; set; }

        void EndPowerTransferPacket(uint exitDelay, ushort reserved1, byte reserved2, uint delay, byte code, bool jump, bool leave);

        uint IdentBasicDevice { get; set; }
        bool IdentExtendedField { get; set; }
        ulong IdentExtendedDevice { get; set; }
        ushort IdentManufacturer { get; set; }
        byte IdentMinorVersion { get; set; }
        byte IdentMajorVersion { get; set; }

        int NegoCountField { get; set; }
        ushort NegoDesiredMaxPower { get; set; }
        ushort NegoDesiredGuaranteedPower { get; set; }
        ushort NegoDesiredFsk { get; set; }
        byte NegoDesiredRpHeader { get; set; }

        void SelectScenario(EQiPowerTransferPhase phase, ulong scenario);
        void SkipPowerTransfer(bool enable, uint delay, ushort reserved1, byte reserved2);
        void SelectEndConditions(uint chargingTime, byte powerPhaseEntries, byte controlErrors, EQiPowerTransferPhase phase, byte rxPowerTransfer, byte selectionPhaseEntries);

        ulong Wpid { get; set; }

        /// <summary>
        /// Current generator, in mA.
        /// </summary>
        void ActivateCurrentGenerator(int current);
        void DeactivateCurrentGenerator();

        /// <summary>
        /// Rectified current in µA.
        /// </summary>
        int Ir { get; }

        /// <summary>
        /// Load in Ω.
        /// </summary>
        float Load { get; set; }

        /// <summary>
        /// Received power in mW.
        /// </summary>
        int Ppr { get; }

        /// <summary>
        /// Regulation point: Vr in mV, Ir in mA.
        /// </summary>
        int VrTarget { get; set; }
        int IrTarget { get; set; }

        /// <summary>
        /// Rectified voltage in mV.
        /// </summary>
        int Vr { get; }

        int ErrorMulFactor { get; set; }
        int ErrorOffset { get; set; }
        int ReceivedPowerOffset { get; set; }

        uint FskSensitivity { get; set; }
        byte QReport { get; set; }
        int QReportOffsetPercent { get; set; }
        uint ReceivedPowerMaxDelta { get; set; }
        byte ReceivedPowerMaxErrors { get; set; }
        uint ReceivedPowerMeasurementDelay { get; set; }
        EQiErrorAction ReceivedPowerErrorAction { get; set; }
        ushort TestPoints { get; set; }
        int FieldThreshold { get; set; }
        ushort MaxAnalogPingDuration { get; set; }
        bool MediumPower { get; set; }
        byte PreambleSize { get; set; }
        void SetTiming(EQiTimings timing, uint duration);

        void SelectCustomTpr(bool fodSupport);
        float LightLoad { get; set; }
        float Cs { get; set; }
        float Cd { get; set; }
        int VrMax { get; set; }
        EModulatorType Modulation { get; set; }
        EQiModulationCircuits ModulationCircuit { get; set; }
        EQiTPR TPR { get; set; }
    }
}
