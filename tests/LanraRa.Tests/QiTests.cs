/*
 * Runs whole Qi transmitter (base station) and receiver (mobile device) emulation sessions on a QI
 * coupler that has one emulation layer. It checks how each step's user values become emulation
 * calls in the Journal. RunAll executes steps in order and asserts each succeeds. It appends every
 * step's output lines and then its result text to a shared log, and returns the calls through
 * Calls. The other tests cover three things: values surviving copy and XML reload, a step for the
 * other emulation being refused with no calls made, and what fields left unforced or empty send.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ScriptCommand.RQiBaseStation.Configuration;
using LanraRa.ScriptCommand.RQiBaseStation.Dynamic;
using LanraRa.ScriptCommand.RQiBaseStation.Parameters;
using LanraRa.ScriptCommand.RQiMobileDevice.Configuration;
using LanraRa.ScriptCommand.RQiMobileDevice.Dynamic;
using LanraRa.ScriptCommand.RQiMobileDevice.Parameters;
using MPSDK.Coupler;
using MPSDK.Protocol;
using Xunit;
using BS = LanraRa.ScriptCommand.RQiBaseStation;
using BSdk = MPSDK.Protocol.RQiBaseStation;
using MD = LanraRa.ScriptCommand.RQiMobileDevice;
using MDdk = MPSDK.Protocol.RQiMobileDevice;

namespace LanraRa.Tests
{
    /// <summary>
    /// Qi power transmitter (base station) and power receiver (mobile device) emulation sessions.
    /// </summary>
    public class QiTests
    {
        /// <summary>
        /// The coupler offers only the one emulation passed in, so steps for the other emulation
        /// are refused on it.
        /// </summary>
        private static CCoupler Emulator(EProtocolInterface emulation)
        {
            var coupler = new CCoupler("QI", emulation);
            Instrument.Connect(coupler);
            return coupler;
        }

        private static List<string> RunAll(CCoupler coupler, IEnumerable<IScriptCommand> commands, List<string> log)
        {
            foreach (var command in commands)
            {
                var result = Instrument.Run(command, coupler, out var lines);
                // The step name prefixes the message, so a failure inside a long session names the
                // failing step.
                Assert.False(result.Failed, command.Name + ": " + result.Result);
                log.AddRange(lines);
                log.Add(result.Result);
            }
            return Calls(coupler);
        }

        /// <summary>
        /// The calls to the emulation, without the command timeouts the engine sets.
        /// </summary>
        private static List<string> Calls(CCoupler coupler)
        {
            // Replace turns calls such as Start() into Start, so the expected lists write calls
            // without arguments as bare names.
            return coupler.Journal.Where(c => c.Member != "Timeout").Select(c => c.ToString().Replace("()", "")).ToList();
        }

        [Fact]
        public void TransmitterSessionIsConfiguredWithTheUsersValues()
        {
            var coupler = Emulator(EProtocolInterface.RQiBaseStation);
            var log = new List<string>();

            var journal = RunAll(coupler, new IScriptCommand[]
            {
                new BS.CRQiOpen { ForceUpdate = true },
                new QiIdentPacket { Manufacturer = "1A2B", ForceVersion = true, Major = 1, Minor = 3 },
                new QiConfigPacket { GuaranteedPowerClass = 0, GuaranteedPower = 10, PotentialPowerClass = 1, PotentialPower = 30, NotResSens = 1 },
                new QiIdentScenario { ForceRpWindow = true, RpWindowOffset = 1, RpWindowSize = 8, MajorMin = "1", MinorMin = "0", MajorMax = "1", MinorMax = "3", MaxClass = "0", MaxPower = "14" },
                new QiNegoScenario { MaxFskPolarity = 1, MaxFskDepth = 2, MaxRpHeader = QiNegoScenario.EQiRpHeader.Packet24Bits },
                new QiCustomType2Reply { RequestType = BSdk.EQiType2RequestType.Custom, CustomRequest = "07312", ReplyType = BSdk.EQiType2ReplacementReply.Custom, CustomReply = "AB" },
                new QiPowerTransferScenario { AcceptAllPck = true, AcceptConfigPckReservedBits = false, EndLess = true, EptBehavior = BSdk.EQiEndPowerTransferBehavior.Restart },
                new QiForeignObjectDetection { CalibrationMethod = BSdk.EQiFodCalibrationMethod.LightLoad, CalibrationTimeout = 3000 },
                new QiStopCondition { CtrlError = true, FodOnRp = true, MaxTryEnabled = true, MaxTry = 3, ChargingTimeEnabled = true, ChargingTime = 60000, PowerPhaseExitEnabled = true, PowerPhaseExit = BSdk.EQiPowerTransferPhase.Negotiation, Delay = 500 },
                new CRQiTimings { Timing = BSdk.EQiTimings.RpPingPeriod, Value = 250 },
                new CRQiOperatingFrequency { OperatingFrequency = 140000 },
                new CRQiPhaseRatio { PhaseRatio = 45.5 },
                new CRQiInverterVoltage { InverterVoltage = 12.5 },
                new CRQiOperatingPoint(),
                new BS.CRQiStart(),
                new BS.CRQiStop(),
                new BS.CRQiClose()
            }, log);

            // Values are packed before sending. Manufacturer 1A2B becomes 6699. Potential power
            // class 1 with 30 becomes (1<<8)|30 = 286, and the RP window offset 1 with size 8
            // becomes 264. Versions 1.0 and 1.3 become (1<<4)|0 = 16 and 19. MaxPower "14" is read
            // as hex, giving 20.
            Assert.Equal(new[]
            {
                "Open(True)",
                "IdentManufacturer(6699)", "IdentMinorVersion(3)", "IdentMajorVersion(1)",
                "GuaranteedPower(10)", "PotentialPower(286)", "ConstantFrequency(1)",
                "ForceReceivedPowerWindow(264)", "MinimumAcceptedVersion(16)", "MaximumAcceptedVersion(19)",
                "MinimumControlHoldOff(5)", "MaximumControlHoldOff(205)", "MaximumConfigPower(20)",
            }, journal.Take(13));
            // FSK polarity 1 with depth 2 packs to (1<<8)|2 = 258.
            Assert.Contains("NegoFskMax(258)", journal);
            Assert.Contains("NegoRpHeaderMax(49)", journal);
            Assert.Contains("NegoForceExpectedCountField(255)", journal);
            // The custom request "07312" is sent cut to its first four characters, 0731.
            Assert.Contains("SetCustomReplyType2(0731, AB)", journal);
            Assert.Contains("SetScenarioGeneralParameters(" + (2 + 0x10 + (1 << 24)) + ")", journal);
            Assert.Contains("FodCalibrationMethod(LightLoad)", journal);
            Assert.Contains("FodCalibrationTimeout(3000)", journal);
            // The stop condition's MaxTry 3 sits in bits 16 and up, next to two flag bits 0x1 and
            // 0x400. The charging time and the exit delay with its phase come just before it.
            Assert.Equal(new[] { "SuccessChargingTime(60000)", "ExitAfterPhase(500, Negotiation)", "EndScenario(" + (0x1 + 0x400 + (3 << 16)) + ")" },
                journal.SkipWhile(c => !c.StartsWith("SuccessChargingTime")).Take(3));
            // Timing 250 is sent multiplied by 1000, phase ratio 45.5 as 4550, and inverter
            // voltage 12.5 as 12500. FullBridge(True) follows the phase ratio.
            Assert.Equal(new[]
            {
                "SetTiming(RpPingPeriod, 250000)", "OperatingFrequency(140000)", "PhaseRatio(4550)", "FullBridge(True)",
                "InverterVoltage(12500)", "GetOperatingPoint", "Start", "Stop", "Close"
            }, journal.Skip(journal.IndexOf("SetTiming(RpPingPeriod, 250000)")));
            // The timing and the operating point the instrument gives back, under their display names.
            Assert.Contains(log, l => l.Contains("RP ping period"));
            // The timing combo box maps the display name used in the log to the enum value.
            var timingChoices = (ComboBoxPropertyField)new CRQiTimings().GetProperties().First();
            Assert.Equal(BSdk.EQiTimings.RpPingPeriod, timingChoices.PossibleValues["RP ping period"]);
            // The operating point is logged in display units: 12.5 V, 140 kHz and a 45.5° phase
            // ratio.
            Assert.Contains(log, l => l.Contains("Operating point (full-bridge):") && l.Contains("inverter 12.5V")
                && l.Contains("fop 140kHz") && l.Contains("phase ratio 45.5°"));
        }

        [Fact]
        public void ReceiverSessionIsConfiguredWithTheUsersValues()
        {
            var coupler = Emulator(EProtocolInterface.RQiMobileDevice);
            var log = new List<string>();

            var journal = RunAll(coupler, new IScriptCommand[]
            {
                new MD.CRQiOpen { ForceUpdate = false },
                new RQiIdentPacket { BasicDevice = "FFFFFFFF", Manufacturer = "1A2B", Major = 1, Minor = 2 },
                new RQiConfigPacket { PowerClass = 0, MaxPower = 10, Polarity = 1, Depth = 2, Offset = 1, Size = 8 },
                new RQiScenarioPing { SignalStrength = true, EndPowerTransfer = true, ErrorName = MDdk.EQiEndPowerTransferValue.ChargeComplete, PowerTransferRestart = true, EndLess = false },
                new RQiScenarioIdent { SendIdent = true, SendConfig = true },
                new RQiScenarioNego { RestartIfNoNego = true, GetIdent = true, AutoNego = true, ResendMax = 3, SendEndNego = false, SendFod = false, SendWpid = true },
                new RQiScenarioPower { SendControlError = true, SendReceivedPower = true, SendReceivedPowerModeResponse = false },
                new RQiNegoPhase { PowerClass = 0, MaximumPower = 30, GuaranteedPowerClass = 0, GuaranteedPower = 20 },
                new RQiEndPowerTransfer { DelayEnabled = true, Delay = 1000, ErrorName = MDdk.EQiEndPowerTransferValue.OverTemperature, Leave = true, ExitDelay = 200 },
                new RQiAddPacket { Phase = MDdk.EQiPowerTransferPhase.Power, Packet = "180102", Delay = 250000 },
                new RQiWpidPacket { Wpid = "0123456789AB" },
                new CRQiTPR { CustomTpr = true, Modulator = MDdk.EModulatorType.ModulatorType_FODExtension, Sw3 = true, Rcm = true, VrTarget = 5100 },
                new RQiTimings { Timing = MDdk.EQiTimings.Twait, Value = 150 },
                new CRQiRegulationPt { VrTarget = 7200, IrTarget = 650 },
                new CRQiVr(),
                new CRQiIr(),
                new CRQiPpr(),
                new CRQiCurrentGenerator { Activate = true, Current = 1000 },
                new CRQiIr(),
                new CRQiPpr(),
                new MD.CRQiStart(),
                new MD.CRQiStop(),
                new MD.CRQiClose()
            }, log);

            // Basic device FFFFFFFF arrives as 2147483647, that is 0x7FFFFFFF, and manufacturer
            // 1A2B as 6699.
            Assert.Equal(new[] { "Open(False)", "IdentBasicDevice(2147483647)", "IdentExtendedField(False)", "IdentManufacturer(6699)" }, journal.Take(4));
            Assert.Contains("ConfigPower(10)", journal);
            // FSK and RP window are packed as in the transmitter session: 258 and 264.
            Assert.Contains("ConfigFsk(258)", journal);
            Assert.Contains("ConfigReceivedPowerWindow(264)", journal);
            // The ping scenario's flags fill the low bits, and the ChargeComplete code 0x01 sits
            // in bits 8 to 15.
            Assert.Contains("SelectScenario(Ping, " + (1 + 2 + 4 + (0x01 << 8)) + ")", journal);
            Assert.Contains("SelectScenario(Identification, 18)", journal);
            // The negotiation scenario carries ResendMax 3 in bits 16 and up, with its flags
            // below.
            Assert.Contains("SelectScenario(Negotiation, " + (1 + 2 + 8 + (3 << 16) + (1 << 12)) + ")", journal);
            Assert.Contains("SelectScenario(Power, 3)", journal);
            Assert.Contains("NegoCountField(-1)", journal);
            Assert.Contains("NegoDesiredMaxPower(30)", journal);
            // ExitDelay 200 comes first, then Delay 1000, then the OverTemperature code 3. Leave
            // is the last argument.
            Assert.Contains("EndPowerTransferPacket(200, 0, 0, 1000, 3, False, True)", journal);
            Assert.Contains("AdditionalPacket(Power, 180102, 250000, 0, None)", journal);
            // The WPID hex text is sent as its integer value, written here in decimal.
            Assert.Contains("Wpid(" + 0x0123456789AB + ")", journal);
            Assert.Contains("SelectCustomTpr(False)", journal);
            Assert.Contains("VrTarget(5100)", journal);
            Assert.Contains("Modulation(ModulatorType_FODExtension)", journal);
            Assert.Contains("ModulationCircuit(QiMod_Sw3, QiMod_Rcm)", journal);
            // Twait 150 is sent multiplied by 1000, like the transmitter timing.
            Assert.Contains("SetTiming(Twait, 150000)", journal);
            Assert.Equal(new[] { "VrTarget(7200)", "IrTarget(650)", "Vr", "Ir", "Ppr", "ActivateCurrentGenerator(1000)", "Ir", "Ppr", "Start", "Stop", "Close" },
                journal.Skip(journal.Count - 11));
            // Measurements follow from the regulation point. Vr is 7200 mV and Ir is 650 mA logged
            // as 650 000 µA, so PPR is 7.2 V × 0.65 A = 4 680 mW.
            Assert.Contains(log, l => l.Contains("Vr measured: 7 200 mV"));
            Assert.Contains(log, l => l.Contains("Ir measured: 650 000 µA"));
            Assert.Contains(log, l => l.Contains("PPR measured: 4 680 mW"));
            // With the current generator at 1000 mA, Ir reads 1 000 000 µA and PPR 7.2 V × 1 A = 7
            // 200 mW.
            Assert.Contains(log, l => l.Contains("Ir measured:1 000 000 µA"));
            Assert.Contains(log, l => l.Contains("PPR measured: 7 200 mW"));
            // The current generator's editor gives the value in the unit the step shows it in.
            var currentField = (NumericUpDownField)new CRQiCurrentGenerator().GetProperties().First();
            // The step's parameter text must end with the unit that the editor field shows.
            Assert.EndsWith(currentField.Unit, new CRQiCurrentGenerator().InParameter);
        }

        [Fact]
        public void CustomEndPowerTransferCodeSurvivesCopyAndReload()
        {
            var coupler = Emulator(EProtocolInterface.RQiMobileDevice);
            // A code outside the named values is given through Error, 0x42, with VendorSpecific or
            // Other as the name.
            var ept = new RQiEndPowerTransfer { DelayEnabled = true, Delay = 10, ErrorName = MDdk.EQiEndPowerTransferValue.VendorSpecific, Error = 0x42 };
            var ping = new RQiScenarioPing { EndPowerTransfer = true, ErrorName = MDdk.EQiEndPowerTransferValue.Other, Error = 0x42 };
            var nego = new RQiScenarioNego { SendEndPowerTransfer = true, ErrorName = MDdk.EQiEndPowerTransferValue.Other, Error = 0x42 };

            // Each is run as set by the user, as a copy of the step and as reloaded from its XML.
            foreach (var command in new IScriptCommand[] { ept, ping, nego })
            {
                // Each step is serialized to XML and read back, so the reloaded object carries
                // only what the XML kept.
                var serializer = new XmlSerializer(command.GetType());
                var xml = new StringWriter();
                serializer.Serialize(xml, command);
                var reloaded = (IScriptCommand)serializer.Deserialize(new StringReader(xml.ToString()));
                Instrument.Run(command, coupler, out _);
                // The copy is run too, so the code 0x42 must also survive Copy.
                Instrument.Run(((ScriptCommand.Bases.CAbstractCommand)command).Copy(), coupler, out _);
                Instrument.Run(reloaded, coupler, out _);
            }

            var journal = Calls(coupler);
            // The first three calls are the end power transfer packet sent three times, each with
            // 0x42 as 66.
            Assert.Equal(Enumerable.Repeat("EndPowerTransferPacket(0, 0, 0, 10, 66, False, False)", 3), journal.Take(3));
            // In the ping scenario value the code sits in bits 8 to 15. The number is taken from
            // the text after the space in "SelectScenario(Ping, N)".
            Assert.Equal(3, journal.Skip(3).Take(3).Count(c => ((ulong.Parse(c.Split(' ')[1].TrimEnd(')')) >> 8) & 0xFF) == 0x42));
            // In the negotiation scenario value the same code sits in bits 32 to 39.
            Assert.Equal(3, journal.Skip(6).Count(c => ((ulong.Parse(c.Split(' ')[1].TrimEnd(')')) >> 32) & 0xFF) == 0x42));
        }

        [Fact]
        public void EmulationTheInstrumentDoesNotOfferIsRefused()
        {
            var transmitter = Emulator(EProtocolInterface.RQiBaseStation);
            var onTransmitter = Instrument.Run(new MD.CRQiStart(), transmitter, out _);
            var receiver = Emulator(EProtocolInterface.RQiMobileDevice);
            var onReceiver = Instrument.Run(new BS.CRQiStart(), receiver, out _);

            Assert.True(onTransmitter.Failed);
            Assert.Contains("not valid for the QI coupler", onTransmitter.Result);
            Assert.True(onReceiver.Failed);
            // Journal is checked directly, Timeout entries included, so the refused steps reached
            // the emulation with no call at all.
            Assert.Empty(transmitter.Journal);
            Assert.Empty(receiver.Journal);
        }

        [Fact]
        public void CustomType2ReplyWithNoTextEnteredIsSentEmpty()
        {
            var transmitter = Emulator(EProtocolInterface.RQiBaseStation);
            // Neither custom text is set, and both arguments of the call are empty.
            var reply = new QiCustomType2Reply { RequestType = BSdk.EQiType2RequestType.Custom, ReplyType = BSdk.EQiType2ReplacementReply.Custom };

            var result = Instrument.Run(reply, transmitter, out _);

            Assert.False(result.Failed, result.Result);
            Assert.Equal(new[] { "SetCustomReplyType2(, )" }, Calls(transmitter));
        }

        [Fact]
        public void UnforcedFieldsSendTheirDefaults()
        {
            var transmitter = Emulator(EProtocolInterface.RQiBaseStation);
            var receiver = Emulator(EProtocolInterface.RQiMobileDevice);

            // An empty manufacturer sends 0. With ForceVersion off, Major 3 and Minor 7 are
            // ignored and version 1.2 is sent.
            Instrument.Run(new QiIdentPacket { Manufacturer = "", ForceVersion = false, Major = 3, Minor = 7 }, transmitter, out _);
            // A default stop condition sends charging time 0, disables the phase exit and carries
            // MaxTry 10 as 10<<16.
            Instrument.Run(new QiStopCondition(), transmitter, out _);
            // Without DelayEnabled the delay goes out as 0, and Error 5 without a matching name
            // goes out as 0.
            Instrument.Run(new RQiEndPowerTransfer { Delay = 10, Error = 5 }, receiver, out _);
            // With Jump set, the exit delay goes out as 0 and the sixth argument becomes True,
            // even though Leave and ExitDelay 200 are given.
            Instrument.Run(new RQiEndPowerTransfer { DelayEnabled = true, Delay = 10, Leave = true, ExitDelay = 200, Jump = true }, receiver, out _);
            // With Activate off, the generator is deactivated and the current is not sent.
            Instrument.Run(new CRQiCurrentGenerator { Activate = false, Current = 1000 }, receiver, out _);

            Assert.Equal(new[] { "IdentManufacturer(0)", "IdentMinorVersion(2)", "IdentMajorVersion(1)", "SuccessChargingTime(0)", "DisableExitPhase", "EndScenario(" + (10 << 16) + ")" },
                Calls(transmitter));
            Assert.Equal(new[] { "EndPowerTransferPacket(0, 0, 0, 0, 0, False, False)", "EndPowerTransferPacket(0, 0, 0, 10, 0, True, False)", "DeactivateCurrentGenerator" },
                Calls(receiver));
        }
    }
}
