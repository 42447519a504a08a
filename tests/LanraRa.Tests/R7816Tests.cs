/*
 * Exercise the ISO 7816 contact script commands against a simulated coupler and check the calls it
 * records. Reader builds and connects a TC3 coupler offering the 7816 protocol and its low-level
 * interface. Each test runs commands through Instrument.Run, then reads coupler.Journal, skipping
 * timeout entries where needed, along with the result text or log. The last test uses an MP65
 * coupler offering only the 7816 protocol, to show a command being refused before any call is
 * made.
 */
using System.Collections.Generic;
using System.Linq;
using LanraRa.ScriptCommand.R7816;
using LanraRa.ScriptCommand.R7816.OutStandard;
using LanraRa.ScriptCommand.R7816.T1;
using MPSDK.Coupler;
using MPSDK.Protocol;
using MPSDK.SmartCard;
using MPSDK.SmartCard.P7816_3;
using Xunit;

namespace LanraRa.Tests
{
    /// <summary>
    /// The ISO 7816 contact card session, its low-level, T=1 and out-of-standard settings.
    /// </summary>
    public class R7816Tests
    {
        private static CCoupler Reader()
        {
            // Both the 7816 protocol and its low-level interface are offered, and the low-level
            // settings below run on this reader.
            var coupler = new CCoupler("TC3", EProtocolInterface.R7816, EProtocolInterface.R7816Ll);
            Instrument.Connect(coupler);
            return coupler;
        }

        [Fact]
        public void ApduReachesTheCardAsItsFrameAndTheResponseIsLogged()
        {
            var coupler = Reader();
            // Le 0 is framed as a trailing 00: 00A40400, Lc 07, the seven data bytes, then 00.
            var apdu = new CR7816SendApdu { Cla = "00", Ins = "A4", P1 = "04", P2 = "00", HexDataIn = "A0000000031010", Le = 0, SW = "90xx" };

            var result = Instrument.Run(apdu, coupler, out var log);

            Assert.False(result.Failed, result.Result);
            Assert.Equal("SendFrame(00A4040007A000000003101000)", coupler.Journal.Last().ToString());
            Assert.Contains("--->ISO7816:Send APDU", log);
            // The log splits the APDU into header, Lc, data and Le.
            Assert.Contains("Custom : 00A40400-07-A0000000031010- 00", log);
            Assert.Contains("<---A0-00-00-00-03-10-10", result.Result);
            Assert.Contains("<---SW : 9000 (Normal processing)", result.Result);
        }

        [Fact]
        public void ApduFramingFollowsTheLengthsAndTheFlags()
        {
            var coupler = Reader();
            // Le 300 does not fit one byte, so it is framed in extended form as 00 followed by
            // 012C; with NoLe the frame ends after the data and carries no Le.
            var extended = new CR7816SendApdu { Cla = "80", Ins = "CA", P1 = "9F", P2 = "7F", Le = 300 };
            var noLe = new CR7816SendApdu { Cla = "00", Ins = "D6", P1 = "00", P2 = "00", HexDataIn = "0102", NoLe = true };

            Instrument.Run(extended, coupler, out _);
            Instrument.Run(noLe, coupler, out _);

            var frames = coupler.Journal.Where(c => c.Member == "SendFrame").Select(c => c.ToString()).ToList();
            Assert.Equal(new[] { "SendFrame(80CA9F7F00012C)", "SendFrame(00D60000020102)" }, frames);
        }

        [Fact]
        public void ResponseThatDiffersFromTheExpectedOneFailsTheStep()
        {
            var coupler = Reader();
            var wrongSw = new CR7816SendApdu { Cla = "00", Ins = "B0", P1 = "00", P2 = "00", Le = 0, SW = "6A82" };
            var wrongData = new CR7816SendApdu { Cla = "00", Ins = "D6", P1 = "00", P2 = "00", HexDataIn = "0102", HexDataOut = "01xx03" };
            // x digits match in either case: 01XX passes, while the three-byte 01xx03 fails.
            var matchingData = new CR7816SendApdu { Cla = "00", Ins = "D6", P1 = "00", P2 = "00", HexDataIn = "0102", HexDataOut = "01XX" };

            Assert.Contains("SwDoesNotMatchError", Instrument.Run(wrongSw, coupler, out _).Result);
            Assert.Contains("ValueOutDoesNotMatchError", Instrument.Run(wrongData, coupler, out _).Result);
            Assert.False(Instrument.Run(matchingData, coupler, out _).Failed);
        }

        [Fact]
        public void ActivationLogsTheAtrAndChecksItAgainstThePattern()
        {
            var coupler = Reader();
            var atr = new CFrame();
            atr.WriteData(0, new byte[] { 0x3B, 0x8F, 0x80, 0x01 }, 4);
            ((CR7816)coupler.GetProtocolInterface(EProtocolInterface.R7816)).Atr = atr;

            // Dashes and spaces in the pattern are ignored and x matches any digit, so 3B-8x 80 01
            // accepts 3B8F8001; 3B8F8002 differs in its last byte.
            var accepted = Instrument.Run(new CR7816Activate { ExpectedAtr = "3B-8x 80 01" }, coupler, out _);
            var refused = Instrument.Run(new CR7816Activate { ExpectedAtr = "3B8F8002" }, coupler, out _);

            Assert.False(accepted.Failed);
            Assert.Contains("<---ATR: 3B8F8001", accepted.Result);
            Assert.True(refused.Failed);
            Assert.Contains("MPM_7816_WRONG_ATR_NUMBER", refused.Result);
        }

        [Fact]
        public void PpsRequestIsSentAndItsEchoAccepted()
        {
            var coupler = Reader();
            // Dashes are dropped, so the PPS reaches SendPPS as FF109679, and its echo is logged.
            var pps = new CR7816SendPps { PpsRequest = "FF-10-96-79" };

            var result = Instrument.Run(pps, coupler, out _);

            Assert.Equal("SendPPS(FF109679)", coupler.Journal.Last().ToString());
            Assert.Contains("<---PPS: FF109679", result.Result);
        }

        [Fact]
        public void LowLevelAndT1SettingsReachTheInstrument()
        {
            var coupler = Reader();

            Instrument.Run(new CR7816LlEtuWidth { EtuWidth = 512 }, coupler, out _);
            Instrument.Run(new CR7816T1Ifsc { IFSC = 0x40 }, coupler, out _);
            Instrument.Run(new CR7816LlWWT { WWT = 2000 }, coupler, out _);
            // InfiniteTimeout on a copy sends the largest uint, 4294967295, as the waiting time;
            // IFSC 0x40 is sent as 64.
            Instrument.Run(new CR7816LlWWT { InfiniteTimeout = true }.Copy(), coupler, out _);

            var settings = coupler.Journal.Where(c => c.Member != "Timeout").Select(c => c.ToString()).ToList();
            Assert.Equal(new[] { "EtuWidth(512)", "IFSC(64)", "WorkWaitingTime(2000)", "WorkWaitingTime(4294967295)" }, settings);
        }

        [Fact]
        public void OutOfStandardParametersReachTheInstrument()
        {
            var coupler = Reader();
            // Fi entry 9 and Di entry 6 are sent together as 0x96, with the T=1 set-FD parameter.
            var fd = new CR7816_CurrentFD { Fi = CFiList.ListeFi[9], Di = CDiList.ListeDi[6] };

            Instrument.Run(fd, coupler, out _);

            var call = coupler.Journal.Last();
            Assert.Equal("ChangeProtocolParameters", call.Member);
            Assert.Equal((uint)MPSDK.Protocol.R7816.ERET_Parameters.ERET_PROTOCOL_T1_SET_FD, call.Arguments[0]);
            Assert.Equal(0x96u, call.Arguments[1]);
        }

        [Fact]
        public void CopiedReturnGuardTimeKeepsItsKind()
        {
            var coupler = Reader();

            // Each command is copied before it runs, and each copy still sends its own parameter
            // name, RGT1 or RGT2, with its value as a uint.
            Instrument.Run(new CR7816_Rgt1 { Param = 5000 }.Copy(), coupler, out _);
            Instrument.Run(new CR7816_Rgt2 { Param = 6000 }.Copy(), coupler, out _);

            var calls = coupler.Journal.Where(c => c.Member == "ChangeProtocolParameters").Select(c => c.Arguments).ToList();
            Assert.Equal(new object[] { (uint)MPSDK.Protocol.R7816.R7816ParameterName.R7816_RGT1, 5000u }, calls[0]);
            Assert.Equal(new object[] { (uint)MPSDK.Protocol.R7816.R7816ParameterName.R7816_RGT2, 6000u }, calls[1]);
        }

        [Fact]
        public void RawFrameIsSentAfterTheLineIsLocked()
        {
            var coupler = Reader();
            // Delay 10 becomes the lock's wait in microseconds, and NbBytesExpected 2 is sent
            // along with the frame.
            var sendReceive = new CR7816SendReceive { StringToSend = "C0000004", NbBytesExpected = 2, Delay = 10 };

            var result = Instrument.Run(sendReceive, coupler, out _);

            var calls = coupler.Journal.Where(c => c.Member != "Timeout").ToList();
            // The line is locked first, by index and waiting on the clock for the delay, and only
            // then is the frame sent.
            Assert.Equal(new object[] { EChannelIdentifier.ByIndex, ELockStatus.WaitClock, 10, EUnit.Microsecond }, calls[0].Arguments);
            Assert.Equal("SendFrame(C0000004, 2)", calls[1].ToString());
            Assert.Contains("<---C0-00", result.Result);
        }

        [Fact]
        public void CommandTheInstrumentDoesNotOfferIsRefused()
        {
            // MP65 refuses the ICC response time command, and the refusal leaves the journal
            // empty, timeouts included.
            var coupler = new CCoupler("MP65", EProtocolInterface.R7816);
            Instrument.Connect(coupler);

            var result = Instrument.Run(new CR7816IccResponseTime(), coupler, out _);

            Assert.True(result.Failed);
            Assert.Contains("not valid for the MP65 coupler", result.Result);
            Assert.Empty(coupler.Journal);
        }
    }
}
