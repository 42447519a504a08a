/*
 * Checks the LLC and SWP steps against a TC3 reader carrying the LLC and SWP interfaces and the
 * SWP current measure. Each test runs steps through Instrument.Run and compares the coupler's
 * Journal, minus Timeout entries, with the expected calls, and the step results with expected log
 * lines and error names. Values the reader answers with, such as the sync id, extended capability,
 * stop-watch duration and current, are set on its interfaces before the steps run. Frames sent
 * come back as the frames received afterwards, which several tests rely on.
 */
using System.Collections.Generic;
using System.Linq;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ScriptCommand.RLlc;
using LanraRa.ScriptCommand.RLlc.LLCConcurrentIO;
using LanraRa.ScriptCommand.RLlc.SHDLCConfigure;
using LanraRa.ScriptCommand.RSWP;
using LanraRa.ScriptCommand.RSWP.Configure;
using LanraRa.ScriptCommand.RSWP.Measurement;
using LanraRa.ScriptCommand.RSWP.Receive;
using LanraRa.ScriptCommand.RSWP.SWPConcurrentIO;
using LanraRa.ScriptCommand.RSWP.SWPSend;
using MPSDK.Coupler;
using MPSDK.Protocol;
using MPSDK.Protocol.R7816Ll;
using MPSDK.Scope;
using MPSDK.SmartCard.PLlc;
using Xunit;

namespace LanraRa.Tests
{
    /// <summary>
    /// The LLC layer (activation, SHDLC reset and settings, frames, HCP packets) and the SWP line
    /// under it (line control, timings, raw and LLC frames, tearing, stop watch, current).
    /// </summary>
    public class LlcSwpTests
    {
        /// <summary>
        /// Connects a TC3 coupler with LLC, SWP and the low-frequency SWP current measure; each
        /// test builds its own, so the calls compared come from that test alone.
        /// </summary>
        private static CCoupler Reader()
        {
            var coupler = new CCoupler("TC3", EProtocolInterface.RLlc, EProtocolInterface.RSWP, EScopeInterface.SwpLowFrequencyMeasure);
            Instrument.Connect(coupler);
            return coupler;
        }

        /// <summary>
        /// Timeout entries are dropped from every comparison in this class.
        /// </summary>
        private static List<string> Calls(CCoupler coupler)
        {
            return coupler.Journal.Where(c => c.Member != "Timeout").Select(c => c.ToString()).ToList();
        }

        /// <summary>
        /// The LLC interface, used to preset what the reader answers.
        /// </summary>
        private static CRLlc Llc(CCoupler coupler)
        {
            return (CRLlc)coupler.GetProtocolInterface(EProtocolInterface.RLlc);
        }

        [Fact]
        public void ActivationWritesTheSettingsInMillisecondsAndChecksTheSyncId()
        {
            var coupler = Reader();
            Llc(coupler).SyncId = 0x1A2B;
            // Times are sent in milliseconds: 5 s become 5000 and 20 ms stay 20. The lower-case
            // sync id 1a2b matches the reader's 0x1A2B and is logged in upper case.
            var activate = new CRLlcActivate { isFullPowerMode = false, ResTime = 5, ResTimeoutUnit = EUnit.SECOND, FrpTime = 20, FrpTimeoutUnit = EUnit.MILLISECOND, Retry = 2, SyncId = "1a2b" };

            var result = Instrument.Run(activate, coupler, out var log);

            Assert.False(result.Failed, result.Result);
            // The settings go out before Activate, with full power off sent as 0.
            Assert.Equal(new[] { "ActEnable(1)", "ActPowerMode(0)", "ActTS2ResTimeout(5000)", "ActTS2FrpTimeout(20)", "ActRetry(2)", "Activate()" }, Calls(coupler));
            Assert.Contains("--->LLC:Activate", log);
            Assert.Contains("Sync Id: 1A2B", result.Result);
            Assert.Contains("No Extended Capability", result.Result);
        }

        [Fact]
        public void ShdlcResetSendsTheHexCapabilitiesAndTheTimeoutInMilliseconds()
        {
            var coupler = Reader();
            // EC is hex, so 0A is sent as 10, and 2 seconds become 2000 ms; the reset then goes
            // over SHDLC.
            var reset = new CRLlcReset { EC = "0A", WSI = 3, Timeout = 2, TimeoutUnit = EUnit.seconds, Retry = 4 };

            var result = Instrument.Run(reset, coupler, out _);

            Assert.False(result.Failed, result.Result);
            Assert.Equal(new[] { "ShdlcEc(10)", "ShdlcWsi(3)", "ShdlcConnectTimeout(2000)", "ShdlcNbConnectRetry(4)", $"Reset({ELlcProtocol.SHDLC})" }, Calls(coupler));
        }

        [Fact]
        public void ShdlcSettingsReachTheInstrument()
        {
            var coupler = Reader();

            Instrument.Run(new CRLlcShdlcAckTime { Param = 50 }, coupler, out _);
            Instrument.Run(new CRLlcShdlcTxRetry { Param = 3 }, coupler, out _);
            Instrument.Run(new CRLlcShdlcTxTimeout { Param = 200 }, coupler, out _);

            // Each setting value reaches its call unchanged, in the order the steps ran.
            Assert.Equal(new[] { "ShdlcAckTimeout(50)", "ShdlcNbTXRetry(3)", "ShdlcTXTimeout(200)" }, Calls(coupler));
        }

        [Fact]
        public void FramesAreSentAndTheirEchoesReceivedOverTheLink()
        {
            var coupler = Reader();
            var shdlc = ELlcProtocol.SHDLC.ToString();

            var sent = Instrument.Run(new CRLlcSendFrame { HexFrame = "0102", OutHexFrame = "00" }, coupler, out _);
            // Frame2 is left empty, and the call carries only the frames given, AA and BBCC.
            Instrument.Run(new CRLlcSendFrames { Frame1 = "AA", Frame3 = "BBCC" }, coupler, out _);
            // Before receiving, the RX timeout is set to the step's default Timeout; the frame
            // received is the first one sent, 0102, logged with dashes.
            var received = Instrument.Run(new CRLlcReceiveFrame { OutHexFrame = "0102", OutSize = 2 }, coupler, out _);
            // The send-receive step runs as a copy; its lock call, with the SWP channel,
            // WaitClock, the delay of 10 and the first unit of CContactEFactory, comes before its
            // frame.
            Instrument.Run(new CRLlcSendReceive { StringToSend = "0A0B", Delay = 10, ExpectedData = "00", ProtocolLocked = EChannelIdentifier.Swp, LockStatus = ELockStatus.WaitClock }.Copy(), coupler, out _);

            Assert.False(sent.Failed, sent.Result);
            Assert.False(received.Failed, received.Result);
            Assert.Contains("01-02", received.Result);
            var unit = new CContactEFactory().ListEUnitusTons[0].Unit;
            Assert.Equal(new[] { $"SendFrame({shdlc}, 0102)", $"SendFrames({shdlc}, AA BBCC)", $"ShdlcRXTimeout({new CRLlcReceiveFrame().Timeout})", $"ReceiveFrame({shdlc})",
                                 $"Lock({EChannelIdentifier.Swp}, {ELockStatus.WaitClock}, 10, {unit})", $"SendFrame({shdlc}, 0A0B)" }, Calls(coupler));
        }

        [Fact]
        public void HcpPacketIsFramedFromItsFieldsAndItsEchoChecked()
        {
            var coupler = Reader();
            // The header is two bytes: 0x80 for CB 1 plus PID 03 gives 83, and an empty type plus
            // instruction 01 gives 01, followed by the message AABB; the built frame is also
            // stored in Frame.
            var send = new CRLlcSendHcp { CB = 1, PID = "03", Type = "", Ins = "01", HexMsg = "AABB" };
            // The receive step splits Frame back into PID, instruction and message, and matches
            // the echo.
            var receive = new CRLlcReceiveHcp { Frame = "8301AABB", EnableExpectedData = true };

            var sent = Instrument.Run(send, coupler, out _);
            var received = Instrument.Run(receive, coupler, out _);

            Assert.False(sent.Failed, sent.Result);
            Assert.Equal($"SendFrame({ELlcProtocol.SHDLC}, 8301AABB)", Calls(coupler)[0]);
            Assert.Equal("8301AABB", send.Frame);
            Assert.Equal(("03", "01", "AABB"), (receive.PID, receive.Ins, receive.HexMsg));
            Assert.False(received.Failed, received.Result);
            Assert.Contains("83-01-AA-BB", received.Result);
        }

        [Fact]
        public void HcpPacketsOfEveryTypeTheEditorListsAreFramedAndTheirEchoesMatched()
        {
            var coupler = Reader();
            // The editor lists both spellings of each type: the send command knows the capitals,
            // the receive command the others.
            foreach (var (send, receive) in new[] { ("COMMAND", "Command"), ("EVENT", "Event"), ("RESPONSE", "Resp"), ("NONE", "Unknown") })
            {
                // With PID 23 the first byte is A3; the second is 0x12 plus the type in its top
                // two bits (command 0x00, event 0x40, response 0x80, none 0xC0), giving 12, 52, 92
                // and D2.
                Assert.False(Instrument.Run(new CRLlcSendHcp { CB = 1, PID = "23", Type = send, Ins = "12" }, coupler, out _).Failed, send);
                var received = Instrument.Run(new CRLlcReceiveHcp { CB = 1, PID = "23", Type = receive, Ins = "12", EnableExpectedData = true }, coupler, out _);
                Assert.False(received.Failed, receive + ": " + received.Result);
            }
            // Empty PID and instruction count as 0, so this event gives 80 40, and both fields are
            // written back as "0".
            var empty = new CRLlcSendHcp { CB = 1, PID = "", Type = "EVENT", Ins = "" };
            Instrument.Run(empty, coupler, out _);

            Assert.Equal(new[] { "A312", "A352", "A392", "A3D2", "8040" }.Select(f => $"SendFrame({ELlcProtocol.SHDLC}, {f})"),
                Calls(coupler).Where(c => c.StartsWith("SendFrame")));
            Assert.Equal(("0", "0"), (empty.PID, empty.Ins));
        }

        [Fact]
        public void FramesGoOverTheProtocolPickedInTheEditor()
        {
            var coupler = Reader();
            var frames = new CRLlcSendFrames { Frame1 = "AA" };

            // The first property is the protocol combo box, keyed SHDLC then SWP; its value for
            // the SWP key is stored as the step's Protocol.
            var protocols = ((ComboBoxPropertyField)frames.GetProperties().First()).PossibleValues;
            frames.Protocol = (string)protocols[ELlcProtocol.SWP.ToString()];
            Instrument.Run(frames, coupler, out _);

            Assert.Equal(new[] { ELlcProtocol.SHDLC.ToString(), ELlcProtocol.SWP.ToString() }, protocols.Keys);
            // A single call is made, over the protocol picked.
            Assert.Equal($"SendFrames({ELlcProtocol.SWP}, AA)", Calls(coupler).Single());
        }

        [Fact]
        public void LlcAnswersThatDifferFromTheExpectedOnesFailTheStep()
        {
            var coupler = Reader();
            // Preset values that the steps below expect to differ: sync id 0001 against 0002, and
            // capability 0002 against 0003.
            Llc(coupler).SyncId = 0x0001;
            Llc(coupler).ExtendedCapability = 0x0002;
            // Nothing has been sent yet, so the receive finds no frame; the frame sent next is
            // there for the later steps to receive.
            Assert.Contains("No frame received", Instrument.Run(new CRLlcReceiveFrame(), coupler, out _).Result);
            Instrument.Run(new CRLlcSendFrame { HexFrame = "0102" }, coupler, out _);

            Assert.Contains("SYNC_ID_COMPARE_FAILED", Instrument.Run(new CRLlcActivate { SyncId = "0002" }, coupler, out _).Result);
            // The extended capability check is exercised through a reset with the ANALOG protocol.
            Assert.Contains("WrongExtendedCapability", Instrument.Run(new CRLlcReset { Protocol = ELlcProtocol.ANALOG.ToString(), ExtCapa = "0003" }, coupler, out _).Result);
            Assert.Contains("WrongLlcReturnCode", Instrument.Run(new CRLlcSendFrame { HexFrame = "01", OutHexFrame = "0F" }, coupler, out _).Result);
            // A send-receive whose answer differs from the expected 0A fails on the LLC status.
            Assert.Contains("CErrLLC_ErrorInStatus", Instrument.Run(new CRLlcSendReceive { StringToSend = "01", ExpectedData = "0A" }, coupler, out _).Result);
            Assert.Contains("COMPARE_ERROR", Instrument.Run(new CRLlcReceiveFrame { OutHexFrame = "0103", OutSize = 2 }, coupler, out _).Result);
        }

        [Fact]
        public void SwpLineAndIoControlSwitchesAndFlushes()
        {
            var coupler = Reader();

            // Activation flushes both directions before starting the line, and deactivation
            // flushes after stopping it.
            Instrument.Run(new CRSwpActivate(), coupler, out _);
            Instrument.Run(new CRSwpIoActivate(), coupler, out _);
            Instrument.Run(new CRSwpIoDeactivate(), coupler, out _);
            Instrument.Run(new CRSwpDeactivate(), coupler, out _);

            Assert.Equal(new[] { "Flush(BOTHDIR)", "Activate()", "IoActivate()", "IoDeactivate()", "Deactivate()", "Flush(BOTHDIR)" }, Calls(coupler));
        }

        [Fact]
        public void SwpTimingsReachTheInstrument()
        {
            var coupler = Reader();

            // The activation time keeps its unit and is not converted, unlike the LLC timeouts.
            Instrument.Run(new CRSwpConfActivationTime { Time = 300, Unit = EUnit.Micro }, coupler, out _);
            Instrument.Run(new CRSwpConfBlokingMode { Param = 1 }, coupler, out _);
            Instrument.Run(new CRSwpConfResumeP2 { Param = 8 }, coupler, out _);

            Assert.Equal(new[] { $"SetActivationTime(300, {EUnit.Micro})", "BlockingMode(1)", "ResumeP2(8)" }, Calls(coupler));
        }

        [Fact]
        public void SwpRawBitAndCrcFramesReachTheLine()
        {
            var coupler = Reader();

            Instrument.Run(new CRSwpSendFrame { HexFrame = "0102" }, coupler, out _);
            // Twelve bits fill one and a half bytes, so ABC is padded with a trailing 0 to ABC0,
            // and the bit count is sent alongside.
            Instrument.Run(new CRSwpSendBits { BitsNumber = 12, HexFrame = "ABC" }, coupler, out _);
            Instrument.Run(new CRSwpSendFrameCRC { HexFrame = "01", CRC = "1234" }, coupler, out _);

            Assert.Equal(new[] { "SendFrame(0102)", "SendBits(ABC0, 12)", "SendFrameCRC(01, 1234)" }, Calls(coupler));
        }

        [Fact]
        public void LlcFramesAreBuiltFromTheirFields()
        {
            var coupler = Reader();

            // The I-frame control byte is 0x80, plus NS 1 shifted by three bits (0x08), plus NR 2,
            // giving 8A before the data AA; the RNR S-frame is 0xC0 plus 0x10 plus NR 3, giving
            // D3.
            Instrument.Run(new CRSwpSendIFrame { NS = 1, NR = 2, HexFrame = "AA" }, coupler, out _);
            Instrument.Run(new CRSwpSendSFrame { Type = CLpdu.EType.RNR.ToString(), NR = 3 }, coupler, out _);
            // RESET's control byte F9 is followed by WSI 04 and EC 01 because both are flagged
            // present; UA has no fields and gives E6 alone.
            Instrument.Run(new CRSwpSendUFrame { Type = CLpdu.EType.RESET.ToString(), IsWsiExist = true, WSI = 4, IsEcExist = true, EC = 1 }, coupler, out _);
            Instrument.Run(new CRSwpSendUFrame { Type = CLpdu.EType.UA.ToString() }, coupler, out _);
            // The activation frame's byte 79 comes before ActInfo 05 and ActData 1A2B.
            Instrument.Run(new CRSwpSendActFrame { Type = CLpdu.EType.ACT_SYNC_ID.ToString(), ActData = "1A2B", ActInfo = "05", Fr = 1 }, coupler, out _);
            // The raw LPDU sends the given control byte and data as they are.
            Instrument.Run(new CRSwpSendLPDU { CtrlByte = "F9", HexFrame = "04" }, coupler, out _);

            Assert.Equal(new[] { "SendFrame(8AAA)", "SendFrame(D3)", "SendFrame(F90401)", "SendFrame(E6)", "SendFrame(79051A2B)", "SendFrame(F904)" }, Calls(coupler));
        }

        [Fact]
        public void SwpReceptionLogsTheFrameAndChecksIt()
        {
            var coupler = Reader();
            Instrument.Run(new CRSwpSendFrame { HexFrame = "0102" }, coupler, out _);
            Instrument.Run(new CRSwpSendFrame { HexFrame = "0304" }, coupler, out _);

            // Receptions take the sent frames in order: 0102 matches 01XX, 0304 differs from 0305,
            // and the third finds no frame.
            var accepted = Instrument.Run(new CRSwpReceiveFrame { OutHexFrame = "01XX" }, coupler, out _);
            var refused = Instrument.Run(new CRSwpReceiveFrame { OutHexFrame = "0305" }, coupler, out _);
            var none = Instrument.Run(new CRSwpReceiveFrame { OutHexFrame = "01" }, coupler, out _);

            Assert.False(accepted.Failed, accepted.Result);
            Assert.Contains("01-02", accepted.Result);
            // The mismatch and the missing frame both report ToolsDefineStatus.
            Assert.Contains("ToolsDefineStatus", refused.Result);
            Assert.Contains("ToolsDefineStatus", none.Result);
            Assert.Contains("No frame received", none.Result);
        }

        [Fact]
        public void TearingAndConcurrentFrameAreTimedOnTheLine()
        {
            var coupler = Reader();

            // Tearing passes the clock count unchanged; the send-receive locks SWP I/O with
            // LockIOWithDelay and its delay of 3 before sending its frame.
            Instrument.Run(new CSSwpAntiTearing { ClockCount = 5000 }, coupler, out _);
            Instrument.Run(new CRSwpSendReceive { StringToSend = "A1B2", Delay = 3 }, coupler, out _);

            var unit = new CContactEFactory().ListEUnitusTons[0].Unit;
            Assert.Equal(new[] { "AntiTearing(5000)", $"Lock({EChannelIdentifier.Swp}, {ELockStatus.LockIOWithDelay}, 3, {unit})", "SendFrame(A1B2)" }, Calls(coupler));
        }

        [Fact]
        public void StopWatchLogsTheMeasuredDuration()
        {
            var coupler = Reader();
            ((CRSwp)coupler.GetProtocolInterface(EProtocolInterface.RSWP)).MeasuredDuration = 1500;

            // Only SW_TIME reports the preset 1500 in ns; SW_ENABLE's result has no duration and
            // may be null, hence the empty fallback.
            var time = Instrument.Run(new CSSwpStopWatch { StopWatch = EStopWatch.SW_TIME }, coupler, out _);
            var enable = Instrument.Run(new CSSwpStopWatch { StopWatch = EStopWatch.SW_ENABLE }, coupler, out _);

            Assert.Contains("1500 ns", time.Result);
            Assert.DoesNotContain("ns", enable.Result ?? "");
            Assert.Equal(new[] { "StopWatch(SW_TIME)", "StopWatch(SW_ENABLE)" }, Calls(coupler));
        }

        [Fact]
        public void CurrentMeasureIsStartedThenItsSamplesLogged()
        {
            var coupler = Reader();
            ((CLowFreqMeasureSwpCurrent)coupler.GetScopeInterface(EScopeInterface.SwpLowFrequencyMeasure)).Current = 1234567;

            // Start sends the sample count, and the later step reads the measurements; the average
            // of 1234567 nA is logged with spaces between thousands.
            Instrument.Run(new CRSwpCurrentMeasureStart { NbSamples = 16 }, coupler, out _);
            var result = Instrument.Run(new CRSwpCurrentMeasure(), coupler, out _);

            Assert.Equal(new[] { "StartMeasure(16)", "GetMeasurements()" }, Calls(coupler));
            Assert.Contains("Nb samples: 16", result.Result);
            Assert.Contains("Avg =1 234 567 nA", result.Result);
        }
    }
}
