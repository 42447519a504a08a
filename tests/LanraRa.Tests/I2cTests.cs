/*
 * Runs the I²C master commands on journalled couplers and checks the calls, with their arguments,
 * that reach the instrument. Master connects a coupler offering the I²C layer, and Calls lists its
 * journal without the timeout settings. Frames show the address in decimal and the hex data as
 * sent. Receive commands take the length to read from their expected frame.
 */
using System.Linq;
using LanraRa.RI2C;
using LanraRa.ScriptCommand.RI2C;
using MPSDK.Coupler;
using MPSDK.MPCom.Enumeration;
using MPSDK.Protocol;
using Xunit;

namespace LanraRa.Tests
{
    /// <summary>
    /// The I²C master: activation, link parameters, frames to and from a slave, anti-tearing.
    /// </summary>
    public class I2cTests
    {
        private static CCoupler Master(string name = "TC3")
        {
            var coupler = new CCoupler(name, EProtocolInterface.I2C);
            Instrument.Connect(coupler);
            return coupler;
        }

        private static string[] Calls(CCoupler coupler)
        {
            return coupler.Journal.Where(c => c.Member != "Timeout").Select(c => c.ToString()).ToArray();
        }

        [Fact]
        public void ActivationFlushesTheBuffersAroundTheLink()
        {
            var coupler = Master();

            Instrument.Run(new CRI2cActivate(), coupler, out _);
            Instrument.Run(new CRI2cDeactivate(), coupler, out _);

            // Activation flushes both buffers first, and deactivation flushes them again once the
            // link is down.
            Assert.Equal(new[] { "Flush(BothFlush)", "Activate()", "Deactivate()", "Flush(BothFlush)" }, Calls(coupler));
        }

        [Fact]
        public void ParametersReachTheInstrumentWithTheirUnit()
        {
            var coupler = Master();
            var types = CI2cParameterType.I2cParameterTypeList;

            // The first argument of each call is the list index plus one (0 → 1, 1 → 2, 4 → 5, 10
            // → 11). A boolean parameter set to true is sent as 1.
            Instrument.Run(new CRI2cChangeParameters { ParameterType = types[0], NumValue = 10 }, coupler, out _);
            Instrument.Run(new CRI2cChangeParameters { ParameterType = types[1], NumValue = 1500 }, coupler, out _);
            Instrument.Run(new CRI2cChangeParameters { ParameterType = types[4], NumValue = 300 }, coupler, out _);
            Instrument.Run(new CRI2cChangeParameters { ParameterType = types[10], BoolValue = true }, coupler, out _);

            Assert.Equal(new[] { "ChangeParameters(1, 1, 0)", "ChangeParameters(2, 1500, 2)", "ChangeParameters(5, 300, 4)", "ChangeParameters(11, 1, 0)" }, Calls(coupler));
        }

        [Fact]
        public void FrameIsWrittenToTheSlaveAndReadBack()
        {
            var coupler = Master();

            // The odd-length hex "0A0B0" goes out padded as 0A0B00, and address 0x50 shows as 80.
            Instrument.Run(new CRI2cSendFrame { Address = 0x50, HexFrame = "0A0B0" }, coupler, out _);
            // Two bytes are read because the expected frame "0A0B" holds two. The read matches
            // only after the send above.
            var received = Instrument.Run(new CRI2cReceiveFrame { Address = 0x50, HexFrame = "0A0B" }, coupler, out _);

            Assert.Equal(new[] { "SendFrame(80, 0A0B00)", "ReceiveFrame(80, 2)" }, Calls(coupler));
            Assert.False(received.Failed, received.Result);
            Assert.Contains("0A-0B", received.Result);
        }

        [Fact]
        public void ExpectedFrameThatNeverArrivesFailsTheStep()
        {
            var coupler = Master();

            // Nothing has been sent on this fresh coupler, so the read finds no frame.
            var received = Instrument.Run(new CRI2cReceiveFrame { Address = 0x50, HexFrame = "0A0B" }, coupler, out _);

            Assert.True(received.Failed);
            Assert.Contains("No frame received", received.Result);
            Assert.Contains("DataRead", received.Result);
        }

        [Fact]
        public void ExchangeChecksTheReplyAgainstTheExpectedFrame()
        {
            var coupler = Master();

            // Address 0x20 shows as 32, and the read length 2 comes from HexFrameRx. The same
            // exchange passes with C0C1 expected and fails with C0C2.
            var accepted = Instrument.Run(new CRI2cSendReceiveFrame { Address = 0x20, HexFrameTx = "C0C1", HexFrameRx = "C0C1" }, coupler, out _);
            var refused = Instrument.Run(new CRI2cSendReceiveFrame { Address = 0x20, HexFrameTx = "C0C1", HexFrameRx = "C0C2" }, coupler, out _);

            Assert.Equal("SendAndReceiveFrame(32, C0C1, 2)", Calls(coupler)[0]);
            Assert.False(accepted.Failed, accepted.Result);
            Assert.Contains("C0-C1", accepted.Result);
            Assert.True(refused.Failed);
            Assert.Contains("DataRead", refused.Result);
        }

        [Fact]
        public void AntiTearingInNanosecondsNeedsAnInstrumentThatOffersIt()
        {
            var ns = new CContactEFactory().ListEUnitclkAndns[1];
            var tc3 = Master();
            // The same 1000-count command goes to AntiTearing_ns on the TC3 and to plain
            // AntiTearing on the MP65.
            Instrument.Run(new CRI2cAntiTearing { ClockCount = 1000, Unit = ns }, tc3, out _);
            var other = Master("MP65");
            Instrument.Run(new CRI2cAntiTearing { ClockCount = 1000, Unit = ns }, other, out _);

            Assert.Equal(new[] { "AntiTearing_ns(1000)" }, Calls(tc3));
            Assert.Equal(new[] { "AntiTearing(1000)" }, Calls(other));
        }

        [Fact]
        public void CommandTheInstrumentDoesNotOfferIsRefused()
        {
            var coupler = new CCoupler("MP65", EProtocolInterface.R7816);
            Instrument.Connect(coupler);

            var result = Instrument.Run(new CRI2cChangeParameters(), coupler, out _);

            Assert.True(result.Failed);
            Assert.Contains("not valid for the MP65 coupler", result.Result);
            // The refused command sends nothing at all.
            Assert.Empty(Calls(coupler));
        }
    }
}
