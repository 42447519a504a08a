/*
 * Exercise the ISO 14443 script commands against a simulated contactless coupler and check what
 * reaches it. Each test builds a fresh reader through Reader, which also clears the shared
 * CPersistentContext values. It then presets the card answers or feature flags the commands need,
 * runs the commands through Instrument.Run, and compares the coupler's Journal with the expected
 * order and values, read through Calls or Arguments. The result text and log of each run are
 * checked for the values the command decoded or the error it reported. RoundTrip saves commands to
 * XML and reads them back, to check that their settings survive.
 */
using System.Collections.Generic;
using System.Linq;
using LanraRa.ScriptCommand.ParameterizedScriptCommand.R14443.NFC;
using LanraRa.ScriptCommand.ParameterizedScriptCommand.R14443.TypeA;
using LanraRa.ScriptCommand.R14443;
using LanraRa.ScriptCommand.R14443.EmvCo;
using LanraRa.ScriptCommand.R14443.TypeA;
using LanraRa.ScriptCommand.R14443.TypeB;
using LanraRa.ScriptCommand.R14443.TypeB.Configure;
using MPModel.Conversions;
using MPSDK.Coupler;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;
using MPSDK.SmartCard;
using Xunit;

namespace LanraRa.Tests
{
    /// <summary>
    /// The ISO 14443 commands common to every card type, the Type A, Type B and EMVCo commands.
    /// </summary>
    public class R14443Tests
    {
        /// <summary>
        /// Builds and connects a coupler named MP500 TCL3 with the given protocol interfaces, or
        /// with both Type A and Type B when none are given; that name is what the refusal messages
        /// quote.
        /// </summary>
        private static CouplerContactless Reader(params EProtocolInterface[] interfaces)
        {
            // CPersistentContext is static and shared by all commands, so it is cleared first;
            // otherwise a NativeEmvAid or ForceClType left by one test would change the calls of
            // the next.
            CPersistentContext.ResetNativePropertiesValues();
            var coupler = new CouplerContactless("MP500 TCL3", interfaces.Length > 0
                ? interfaces.Cast<System.Enum>().ToArray()
                : new System.Enum[] { EProtocolInterface.R14443_TypeA, EProtocolInterface.R14443_TypeB });
            Instrument.Connect(coupler);
            return coupler;
        }

        /// <summary>
        /// Casts to the Type A interface so a test can preset the ATQA, UID, SAK, ATS, response
        /// time or card answer that the simulated card returns.
        /// </summary>
        private static CR14443_TypeA TypeA(CCoupler coupler)
        {
            return (CR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeA);
        }

        /// <summary>
        /// Same for Type B, used to preset the ATQB that Type B requests decode.
        /// </summary>
        private static CR14443_TypeB TypeB(CCoupler coupler)
        {
            return (CR14443_TypeB)coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeB);
        }

        /// <summary>
        /// The calls the instrument received, the command timeouts aside.
        /// </summary>
        private static List<string> Calls(CCoupler coupler)
        {
            // Each entry is rendered by its ToString as the member name with its arguments, e.g.
            // SetFieldStrength(4, 800), which is the form the expected arrays spell out.
            return coupler.Journal.Where(c => c.Member != "Timeout").Select(c => c.ToString()).ToList();
        }

        /// <summary>
        /// The arguments of each call of the member, in order.
        /// </summary>
        private static List<object[]> Arguments(CCoupler coupler, string member)
        {
            // Returns the raw argument arrays so enums and integers are compared by value rather
            // than by printed text; a member never called gives an empty list, and indexing [0] on
            // it would throw.
            return coupler.Journal.Where(c => c.Member == member).Select(c => c.Arguments).ToList();
        }

        /// <summary>
        /// Writes the bytes of a hex string into a new CFrame from offset 0 with their full count,
        /// for use as a preset card answer.
        /// </summary>
        private static CFrame Frame(string hex)
        {
            var frame = new CFrame();
            var bytes = hex.ConvertHexStringToBytes();
            frame.WriteData(0, bytes, bytes.Length);
            return frame;
        }

        /// <summary>
        /// Runs five field commands in order: power on in per-thousand, default power on, power
        /// off, reset, then a millivolt power on built beforehand; each must give exactly one call
        /// and nothing else but timeouts.
        /// </summary>
        [Fact]
        public void FieldIsSwitchedOnInTheUnitChosenOffAndReset()
        {
            var coupler = Reader();
            // The feature flags are set before any command is built; the millivolt maximum of 5000
            // is the value the final SetFieldStrength(7, 5000) carries, as inMillivolts never sets
            // RfFieldValue.
            coupler.RfGenerationFeatureSupported.MaximumRfFieldValuePercentSupported = 100;
            coupler.RfGenerationFeatureSupported.AccurateResetSupported = true;
            coupler.RfGenerationFeatureSupported.RfFieldPowerMvSupported = true;
            coupler.RfGenerationFeatureSupported.MaximumRfFieldValueMvSupported = 5000;
            // An AID is stored so the test can show that running these field commands leaves
            // NativeEmvAid empty.
            CPersistentContext.NativeEmvAid = "A0000000041010";
            var inMillivolts = new CR14443_PowerOn();
            // Properties are enumerated before Mode is set, as done for each command in this file
            // that is configured after construction.
            inMillivolts.GetProperties().ToList();
            inMillivolts.Mode = CR14443_PowerOn.ERfFieldMode.Mv;

            // Only this run's log is kept; it must state the 800 per-thousand field that was
            // applied.
            Instrument.Run(new CR14443_PowerOn { Mode = CR14443_PowerOn.ERfFieldMode.Perthousand, RfFieldValue = 800 }, coupler, out var log);
            Instrument.Run(new CR14443_PowerOn(), coupler, out _);
            Instrument.Run(new CR14443_PowerOff(), coupler, out _);
            Instrument.Run(new RfFieldReset { ResetDuration = 5000, MinGuardTime = 300 }, coupler, out _);
            Instrument.Run(inMillivolts, coupler, out _);

            Assert.Contains("RF Field applied = 800 ‰", log);
            // A default CR14443_PowerOn gives SetPowerOn() rather than a field strength, and the
            // reset passes its 5000 and 300 after a leading 1000.
            Assert.Equal(new[] { "SetFieldStrength(4, 800)", "SetPowerOn()", "SetPowerOff()", "TestRfResetCmd(1000, 5000, 300, 0 bits)", "SetFieldStrength(7, 5000)" }, Calls(coupler));
            Assert.Equal(string.Empty, CPersistentContext.NativeEmvAid);
        }

        /// <summary>
        /// The first typed command sends SelectCardType and a second of the same type does not;
        /// common commands such as deselect, CID/NAD and PICC max never send it. ForceClType makes
        /// the next typed command send it again although the type is unchanged, and a Type B
        /// command switches it to TYPE_B.
        /// </summary>
        [Fact]
        public void TypedCommandsSelectTheirCardTypeOnceAndCommonOnesKeepIt()
        {
            var coupler = Reader();

            Instrument.Run(new CR14443_A_Halt(), coupler, out _);
            Instrument.Run(new CR14443_A_Halt(), coupler, out _);
            Instrument.Run(new CR14443_Deselect(), coupler, out _);
            // A forced selection, as an NFC target configuration asks, is kept for the next typed command.
            CPersistentContext.ForceClType = true;
            // ChangeCidNad and PICCMax run between the forced flag and the next typed command
            // without sending SelectCardType, so the flag still holds when HaltA runs.
            Instrument.Run(new CR14443_ChangeCidNad(), coupler, out _);
            Instrument.Run(new CR14443_PICCMax(), coupler, out _);
            Instrument.Run(new CR14443_A_Halt(), coupler, out _);
            Instrument.Run(new CR14443_B_FrameTypeBTiming(), coupler, out _);
            Instrument.Run(new CR14443_B_Halt(), coupler, out _);

            // ProtocolErrorManagement calls are dropped as well, leaving only selections and
            // command calls; ChangeCidNad shows as two calls, CidSupport then NadSupport.
            Assert.Equal(new[]
            {
                "SelectCardType", "HaltA", "HaltA", "DeselectSequence", "CidSupport", "NadSupport", "ChangePiccMaxSize",
                "SelectCardType", "HaltA", "SelectCardType", "FrameTypeBTiming", "HaltB"
            }, coupler.Journal.Select(c => c.Member).Where(c => c != "Timeout" && c != "ProtocolErrorManagement"));
            // Three selections in all: before the first HaltA, before the forced HaltA, and before
            // the Type B timing command.
            Assert.Equal(new[] { new object[] { EClCardType.TYPE_A }, new object[] { EClCardType.TYPE_A }, new object[] { EClCardType.TYPE_B } },
                Arguments(coupler, "SelectCardType"));
        }

        [Fact]
        public void ApduIsFramedFromItsFieldsAndTheCardAnswerChecked()
        {
            var coupler = Reader();
            // SW digits written x are wildcards, so 90xx accepts any status word starting 90;
            // wrongSw expects 6A82, which the simulated card does not answer.
            var apdu = new CR14443SendApdu { Cla = "00", Ins = "B0", P1 = "00", P2 = "00", HexDataIn = "0102", Le = 2, SW = "90xx" };
            var wrongSw = new CR14443SendApdu { Cla = "00", Ins = "B0", P1 = "00", P2 = "00", Le = 2, SW = "6A82" };

            var result = Instrument.Run(apdu, coupler, out _);

            Assert.False(result.Failed, result.Result);
            // The frame joins Cla, Ins, P1, P2, Lc 02 for the two data bytes, the data 0102 and Le
            // 02: 00B00000 02 0102 02; the literal is split but is one string.
            Assert.Equal("SendAPDU(00B000000201020" + "2)", Calls(coupler).Last());
            // The response data is listed as dashed bytes, followed by the status word.
            Assert.Contains("01-02", result.Result);
            Assert.Contains("SW : 9000", result.Result);
            Assert.Contains("WrongStatusWord", Instrument.Run(wrongSw, coupler, out _).Result);
        }

        [Fact]
        public void BlockAndRawFramesAreSentOnceAndTheAnswerChecked()
        {
            var coupler = Reader();
            // Size and OutSize are passed through to the instrument; ExchangeCommand passes the
            // size first, then the frame, as ExchangeCommand(16, 5000).
            var block = new CR14443_SendFrame { HexFrame = "0200A4", Size = 3, OutHexFrame = "0200A49000", OutSize = 5, OutSwFrame = "9000" };
            var raw = new CR14443_ExchangeCommand { HexFrame = "5000", Size = 16, OutHexFrame = "50xx", OutSize = 16 };
            var typeA = new CR14443_A_SendFrame { HexFrame = "0201", Size = 2 };
            var typeB = new CR14443_B_SendFrame { HexFrame = "0202", Size = 2 };

            // The block answer matches both OutHexFrame and OutSwFrame, so this run must not fail.
            Assert.False(Instrument.Run(block, coupler, out _).Failed);
            var result = Instrument.Run(raw, coupler, out _);
            Instrument.Run(typeA, coupler, out _);
            Instrument.Run(typeB, coupler, out _);

            // The raw exchange result echoes the size and the frame sent.
            Assert.Contains("16 5000", result.Result);
            // Each command makes exactly one send call: block frames of all card types go through
            // SendFrameProtocol with their byte size, and the raw one goes through
            // ExchangeCommand.
            Assert.Equal(new[] { "SendFrameProtocol(0200A4, 3)", "ExchangeCommand(16, 5000)", "SendFrameProtocol(0201, 2)", "SendFrameProtocol(0202, 2)" },
                Calls(coupler).Where(c => c.StartsWith("Send") || c.StartsWith("Exchange")));
        }

        [Fact]
        public void AnswerThatDiffersFromTheExpectedOneFailsTheStep()
        {
            var coupler = Reader();
            // Presets the ATQA so the Type A requests below compare against a known answer.
            TypeA(coupler).Atqa = "0044";

            // A block whose answer differs from OutHexFrame fails the step.
            Assert.True(Instrument.Run(new CR14443_SendFrame { HexFrame = "0200", Size = 2, OutHexFrame = "0201", OutSize = 2 }, coupler, out _).Failed);
            // Giving only an expected status word, with no expected frame, is reported as
            // ExpectedResultMissing.
            Assert.Contains("ExpectedResultMissing", Instrument.Run(new CR14443_SendFrame { HexFrame = "0200", Size = 2, OutSwFrame = "6A82" }, coupler, out _).Result);
            Assert.True(Instrument.Run(new CR14443_ExchangeCommand { HexFrame = "26", Size = 7, OutHexFrame = "27", OutSize = 7 }, coupler, out _).Failed);
            // ATQA 0044 against the expected 0004 gives BadReturnCode; with 00x4 the x matches the
            // 4 in the third digit, so the step passes.
            Assert.Contains("BadReturnCode", Instrument.Run(new CR14443_A_Request { ExpectedATQA = "0004" }, coupler, out _).Result);
            Assert.False(Instrument.Run(new CR14443_A_Request { ExpectedATQA = "00x4" }, coupler, out _).Failed);
        }

        [Fact]
        public void CommandTheInstrumentDoesNotOfferIsRefused()
        {
            // The reader offers only Type A, so the Type B halt is refused, and so is anti-tearing
            // on this reader; neither run sends any call, not even SelectCardType.
            var coupler = Reader(EProtocolInterface.R14443_TypeA);

            var typeB = Instrument.Run(new CR14443_B_Halt(), coupler, out _);
            var antiTearing = Instrument.Run(new CR14443AntiTearing(), coupler, out _);

            Assert.Contains("not valid for the MP500 TCL3 coupler", typeB.Result);
            Assert.Contains("not valid", antiTearing.Result);
            Assert.Empty(Calls(coupler));
        }

        [Fact]
        public void CommandsRunOnTypeAAreRefusedByATypeBOnlyReader()
        {
            // With only Type B offered, commands common to all card types are refused too, since
            // they run on the Type A interface.
            var coupler = Reader(EProtocolInterface.R14443_TypeB);

            var frameWaitingTime = Instrument.Run(new CR14443_FrameWaitingTime(), coupler, out _);
            var cidNad = Instrument.Run(new CR14443_ChangeCidNad(), coupler, out _);

            Assert.Contains("not valid for the MP500 TCL3 coupler", frameWaitingTime.Result);
            Assert.Contains("not valid for the MP500 TCL3 coupler", cidNad.Result);
        }

        [Fact]
        public void ProtocolSettingsReachTheInstrument()
        {
            var coupler = Reader();
            coupler.Protocol14443FeatureSupported.DeselectAndRNakManagement = true;
            coupler.Protocol14443FeatureSupported.PowerLevelIndication = true;
            // The S-block command is configured through its selection properties after enumerating
            // them: bit rates activation, no framing option and a PCD data rate of 848.
            var sParameters = new CR14443_SParameters();
            sParameters.GetProperties().ToList();
            sParameters.SelectParameter = "Bit rates activation";
            sParameters.SelectFrameOption = "No framing options";
            sParameters.SelectDataRatePcd = EClDataRateRx.kDataRateRx_848;

            // Each setting command makes one call carrying its value, in the same order as the
            // runs.
            Instrument.Run(new CR14443_FrameWaitingTime { NbETU = 4096 }, coupler, out _);
            Instrument.Run(new CR14443_ProtocolErrorsMgt { Param = 0 }, coupler, out _);
            Instrument.Run(new CR14443_ProtocolNBRetransmission { NbRetransmission = 3 }, coupler, out _);
            Instrument.Run(new CR14443_ProtocolNBDeselect { NbDeselect = 2 }, coupler, out _);
            Instrument.Run(new CR14443_ProtocolStopTimeout { ProtocolTimeout = 6000 }, coupler, out _);
            // Nad false gives CidSupport(1) then NadSupport(0), so CID support is sent as 1
            // although only Nad is set.
            Instrument.Run(new CR14443_ChangeCidNad { Nad = false }, coupler, out _);
            // size256 reaches the instrument as the number 256.
            Instrument.Run(new CR14443_PICCMax { MaxiFrameValue = MPSDK.SmartCard.P14443_3.EMaxiFrameSize.size256 }, coupler, out _);
            Instrument.Run(new CR14443_PowerLevelIndication { PliEnabled = true, Pli = 20 }, coupler, out _);
            // The data rates reach SelectDataRate as enums, checked below by argument rather than
            // as text, and the log reports the PICC to PCD rate as 424 kbit/s.
            Instrument.Run(new CR14443_SelectDataRate { DataRateTx = EClDataRateTx.EClTx212kbps, DataRateRx = EClDataRateRx.kDataRateRx_424 }, coupler, out var log);
            var sBlock = Instrument.Run(sParameters, coupler, out _);

            // SelectCardType and SelectDataRate calls are left out; the S-block literal is split
            // but is one string, and its first bytes appear dashed in the result.
            Assert.Equal(new[]
            {
                "SetFrameWaitingTime(4096)", "ProtocolErrorManagement(0)", "NbRetransmission(3)", "NbDeselect(2)",
                "ProtocolStopTimeout(6000)", "CidSupport(1)", "NadSupport(0)", "ChangePiccMaxSize(256)", "PowerLevelIndication(20)",
                "SendSBlockParameters(A00AA30883020800840201" + "00)"
            }, Calls(coupler).Where(c => !c.StartsWith("SelectCardType") && !c.StartsWith("SelectDataRate")));
            Assert.Equal(new object[] { EClDataRateTx.EClTx212kbps, EClDataRateRx.kDataRateRx_424 }, Arguments(coupler, "SelectDataRate")[0]);
            Assert.Contains("A0-0A-A3-08", sBlock.Result);
            Assert.Contains("PICC->PCD: 424 kbit/s", log);
        }

        [Fact]
        public void SParametersFramingOptionCountsInTheBlockLengthsAndIsReadBack()
        {
            var coupler = Reader();
            // Three S-parameter commands: activation with a framing option, one that only reads a
            // hex frame back, and a bit rates request that is run as a copy.
            var sParameters = new CR14443_SParameters();
            sParameters.GetProperties().ToList();
            sParameters.SelectParameter = "Bit rates activation";
            sParameters.SelectFrameOption = "Start bit and stop bit suppression";
            var typed = new CR14443_SParameters();
            typed.GetProperties().ToList();
            var request = new CR14443_SParameters();
            request.GetProperties().ToList();
            request.SelectDataRatePcd = EClDataRateRx.kDataRateRx_848;
            request.SelectFrameOption = "SOF and EOF suppression";
            request.SelectParameter = "Bit rates request";

            Instrument.Run(sParameters, coupler, out _);
            // Assigning HexFrame sets the selections from the frame; the first value is replaced
            // by sParameters' frame, after which SelectFrameOption must read back as its framing
            // option.
            typed.HexFrame = "A0021";
            typed.HexFrame = sParameters.HexFrame;
            // The request runs as a copy, so its selections must survive Copy; its block is
            // A002A100, which carries neither the data rate nor the framing option set on it.
            Instrument.Run(request.Copy(), coupler, out _);

            var blocks = Calls(coupler).Where(c => c.StartsWith("SendSBlockParameters")).ToList();
            // Compared with the block without a framing option, this one gains 850101, and both
            // leading lengths grow by three, 0A to 0D and 08 to 0B; the two four-digit fields are
            // matched by pattern only.
            Assert.Matches("^SendSBlockParameters\\(A00DA30B8302[0-9A-F]{4}8402[0-9A-F]{4}850101\\)$", blocks[0]);
            Assert.Equal("SendSBlockParameters(A002A100)", blocks[1]);
            Assert.Equal("Start bit and stop bit suppression", typed.SelectFrameOption);
        }

        [Fact]
        public void TestFeaturesReachTheInstrument()
        {
            var coupler = Reader();
            // Tcl2Based and the feature flags are set before the commands run, and the TR1
            // response time is preset to 87 so the query has a known value.
            coupler.Tcl2Based = true;
            coupler.RfGenerationFeatureSupported.RejectionOfInvertedLmaSupported = true;
            coupler.MeasurementFeatureSupported.SelectModulationGenerationAvalaible = true;
            coupler.MeasurementFeatureSupported.SupportedModulationGeneration.Add(EModulationGeneration.Customizable);
            TypeA(coupler).ResponseTime = 87;

            Instrument.Run(new CR14443AntiTearing { ClockCount = 1500 }, coupler, out _);
            Instrument.Run(new CR14443_AntiEMD { AntiEmd = true }, coupler, out _);
            Instrument.Run(new RejectInvertedModulation { RejectNegativeLma = true }, coupler, out _);
            Instrument.Run(new SelectModulationGeneration { SelectedModulationGeneration = EModulationGeneration.Customizable }, coupler, out _);
            var time = Instrument.Run(new CR14443_PiccResponseTime { Param = EClPiccResponseTimeAction.GetLastTr1Duration }, coupler, out _);

            // PiccResponseTime is checked by argument below, so it is left out along with the
            // selection and error calls; Customizable is sent as 1.
            Assert.Equal(new[]
            {
                "AntiTearing(1500)", "EmdHandling(True)", "RejectInvertedModulation(True)", "SelectModulationGeneration(1)"
            }, Calls(coupler).Where(c => !c.StartsWith("SelectCardType") && !c.StartsWith("ProtocolError") && !c.StartsWith("PiccResponseTime")));
            // The TR1 query asks for microseconds, and the result prints the preset 87 with µs.
            Assert.Equal(new object[] { EClPiccResponseTimeAction.GetLastTr1Duration, EClUnit.Microseconds }, Arguments(coupler, "PiccResponseTime")[0]);
            Assert.Contains("duration of TR1: 87 µs", time.Result);
        }

        [Fact]
        public void TypeACardIsActivated()
        {
            var coupler = Reader();
            // The card answers are preset so that each activation step decodes a known value.
            TypeA(coupler).Atqa = "0044";
            TypeA(coupler).Uid = "04A1B2C3D4E5F6";
            TypeA(coupler).Sak = "20";
            TypeA(coupler).Ats = "0578807002";
            // The RATS expects exactly the preset ATS back; the PPS asks for CID 1 with 424 kbit/s
            // one way and 212 kbit/s the other.
            var rats = new CR14443_A_SendFreeRATS { HexFrame = "E080", Size = 2, OutHexFrame = "0578807002", OutSize = 5 };
            var pps = new CR14443_A_SendPps { CID = 1, DRIDataRate = EClDataRateTx.EClTx424kbps, DSIDataRate = EClDataRateRx.kDataRateRx_212 };

            var request = Instrument.Run(new CR14443_A_Request(), coupler, out _);
            Instrument.Run(new CR14443_A_WakeUp(), coupler, out _);
            var anticollision = Instrument.Run(new CR14443_A_Anticollision(), coupler, out _);
            var ats = Instrument.Run(rats, coupler, out _);
            Instrument.Run(pps, coupler, out _);
            Instrument.Run(new CR14443_A_Halt(), coupler, out _);

            Assert.Contains("ATQA: 0044", request.Result);
            Assert.Contains("UID: 04A1B2C3D4E5F6", anticollision.Result);
            Assert.Contains("SAK: 20", anticollision.Result);
            Assert.False(ats.Failed, ats.Result);
            Assert.Contains("ATS: 0578807002", ats.Result);
            // SendPps carries CID 1 first, and the first SelectDataRate call carries the PPS rates
            // as enums.
            Assert.Equal(new[]
            {
                "RequestA()", "WakeUpA()", "AntiCollision()", "SendFreeRATS(2, E080)", "SendPps(1, 2, 1)", "HaltA()"
            }, Calls(coupler).Where(c => !c.StartsWith("SelectCardType") && !c.StartsWith("ProtocolError") && !c.StartsWith("SelectDataRate")));
            Assert.Equal(new object[] { EClDataRateTx.EClTx424kbps, EClDataRateRx.kDataRateRx_212 }, Arguments(coupler, "SelectDataRate")[0]);
        }

        [Fact]
        public void TypeBCardIsRequestedAttributedAndHalted()
        {
            var coupler = Reader();
            // A request decodes from this ATQB the PUPI 12345678, the application data, the
            // protocol info and the CRC.
            TypeB(coupler).Atqb = "5012345678AABBCCDD0081E1C3D2";
            // The four zero bytes after 1D are replaced by the PUPI when sent, giving
            // 1D1234567800980100.
            var attrib = new CR14443_B_Attrib { AttribCommand = "1D0000000000980100" };

            // N_4 slots and AFI 10 hex reach RequestB as 2 and 16.
            var request = Instrument.Run(new CR14443_B_Request { SlotNumberValue = MPSDK.SmartCard.P14443_3.TypeB.ESlotNumber.N_4, Afi = "10" }, coupler, out _);
            Instrument.Run(new CR14443_B_WakeUp(), coupler, out _);
            // The slot marker also reports the PUPI from the preset ATQB.
            var slot = Instrument.Run(new CR14443_B_SlotMarker { SlotNumber = 3 }, coupler, out _);
            var attribResult = Instrument.Run(attrib, coupler, out _);
            Instrument.Run(new CR14443_B_Halt(), coupler, out _);

            Assert.Contains("PUPI: 12345678", request.Result);
            Assert.Contains("Application Data: AABBCCDD", request.Result);
            Assert.Contains("Protocol info: 0081E1", request.Result);
            Assert.Contains("CRC: C3D2", request.Result);
            Assert.Contains("PUPI: 12345678", slot.Result);
            Assert.Contains("|-> Command: 1D1234567800980100", attribResult.Result);
            // Attrib passes its byte count, 9, before the frame; HaltB passes the PUPI it halts;
            // the wake-up is sent with its default values.
            Assert.Equal(new[]
            {
                "RequestB(2, 16, False)", "WakeUpB(0, 0, False)", "SlotMarker(3)", "Attrib(9, 1D1234567800980100)", "HaltB(12345678)"
            }, Calls(coupler).Where(c => !c.StartsWith("SelectCardType") && !c.StartsWith("ProtocolError") && !c.StartsWith("SelectDataRate")));
            // The first SelectDataRate call carries 212 and 424, although no command here sets
            // them.
            Assert.Equal(new object[] { EClDataRateTx.EClTx212kbps, EClDataRateRx.kDataRateRx_424 }, Arguments(coupler, "SelectDataRate")[0]);
        }

        [Fact]
        public void EmvCoSelectPpseKeepsTheFirstAidForSelectAid()
        {
            var coupler = Reader();
            // The PPSE answer is preset as a frame; SelectPpse must keep the first AID it lists
            // for the later SelectAid.
            TypeA(coupler).CardAnswer = Frame("6F2B840E325041592E5359532E4444463031A519BF0C1661144F07A0000000041010500A454D5620436172648701019000");

            Instrument.Run(new EmvCoSelectPpse(), coupler, out _);
            TypeA(coupler).CardAnswer = null;
            var aid = Instrument.Run(new EmvCoSelectAid(), coupler, out _);
            // With NativeEmvAid cleared, SelectAid reports AID unknown and sends nothing, so only
            // two frames appear.
            CPersistentContext.NativeEmvAid = null;
            var noAid = Instrument.Run(new EmvCoSelectAid(), coupler, out _);

            // Each select passes its byte count: 5 header and length bytes, the 14 name bytes and
            // a trailing 00 give 20; with the 7-byte AID the count is 13.
            Assert.Equal(new[]
            {
                "SendFrameProtocol(00A404000E325041592E5359532E444446303100, 20)", "SendFrameProtocol(00A4040007A000000004101000, 13)"
            }, Calls(coupler).Where(c => c.StartsWith("Send")));
            // The result shows the select frame that was sent, followed by 90-00.
            Assert.Contains("00-A4-04-00-07-A0-00-00-00-04-10-10-00-90-00", aid.Result);
            Assert.Contains("AID unknown", noAid.Result);
        }

        [Fact]
        public void NfcTagType1IsRequestedAndExchangedAsAnNfcCard()
        {
            var coupler = Reader();
            coupler.Tcl2Based = true;
            // The preset ATQA 0C00 matches the expected value exactly, so the request passes.
            TypeA(coupler).Atqa = "0C00";

            var request = Instrument.Run(new CRNFC_T1_Request { ExpectedATQA = "0C00" }, coupler, out _);
            var exchange = Instrument.Run(new CRNFC_T1_ExchangeCommand { HexFrame = "78000000", Size = 32, OutHexFrame = "7800xxxx", OutSize = 32 }, coupler, out _);
            // An expected answer of 11 with size 8 does not match; it is reported as
            // Proto14443APiccAnsError, yet the exchange is still sent.
            var wrong = Instrument.Run(new CRNFC_T1_ExchangeCommand { HexFrame = "78000000", Size = 32, OutHexFrame = "11", OutSize = 8 }, coupler, out _);

            Assert.False(request.Failed, request.Result);
            Assert.False(exchange.Failed, exchange.Result);
            Assert.Contains("Proto14443APiccAnsError", wrong.Result);
            // The Type 1 commands select the NFC card type once, not TYPE_A, even though they send
            // RequestA.
            Assert.Equal(new[] { new object[] { EClCardType.NFC } }, Arguments(coupler, "SelectCardType"));
            Assert.Equal(new[] { "RequestA()", "ExchangeCommand(32, 78000000)", "ExchangeCommand(32, 78000000)" },
                Calls(coupler).Where(c => !c.StartsWith("SelectCardType") && !c.StartsWith("ProtocolError")));
        }

        [Fact]
        public void CommandsKeepTheirSettingsInTheirXmlForm()
        {
            // Each command is saved to XML and read back, and the assertions check one setting of
            // each.
            var attrib = RoundTrip(new CR14443_B_Attrib { AttribCommand = "1D0000000000980100", ExpectedAttrib = "00" });
            var request = RoundTrip(new CR14443_B_Request { SlotNumberValue = MPSDK.SmartCard.P14443_3.TypeB.ESlotNumber.N_8, Afi = "10" });
            var dataRate = RoundTrip(new CR14443_SelectDataRate { DataRateTx = EClDataRateTx.EClTx848kbps });
            var rats = RoundTrip(new CR14443_A_SendFreeRATS { HexFrame = "E050", Size = 2, FsdValue = MPSDK.SmartCard.P14443_3.EMaxiFrameSize.size64 });

            Assert.Equal("1D0000000000980100", attrib.AttribCommand);
            // N_8 reads back with DataCode 3, in the same way that N_4 reached RequestB as 2.
            Assert.Equal(3, request.NumSlot.DataCode);
            Assert.Equal("10", request.Afi);
            Assert.Equal(EClDataRateTx.EClTx848kbps, dataRate.DataRateTx);
            Assert.Equal(MPSDK.SmartCard.P14443_3.EMaxiFrameSize.size64, rats.FsdValue);
        }

        [Fact]
        public void ReloadedEgtBeforeEofSendsItsGuardTime()
        {
            var coupler = Reader();
            // After saving and reloading, the EGT command with disable set false must still send
            // its 500 as a single EgtBeforeEof call.
            var egt = RoundTrip(new CR14443_EGTbeforeEOF { EGTbeforeEOFdisable = false, EGTbeforeEOF = 500 });

            Instrument.Run(egt, coupler, out _);

            Assert.Equal(new object[] { 500 }, Arguments(coupler, "EgtBeforeEof").Single());
        }

        /// <summary>
        /// Serializes to a string with XmlSerializer and reads it back into a new instance of the
        /// same type, so only what the serializer writes survives.
        /// </summary>
        private static T RoundTrip<T>(T command)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
            var text = new System.IO.StringWriter();
            serializer.Serialize(text, command);
            return (T)serializer.Deserialize(new System.IO.StringReader(text.ToString()));
        }
    }
}
