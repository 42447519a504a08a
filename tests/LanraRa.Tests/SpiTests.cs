/*
 * Tests run SPI master commands against a TC3 coupler with the RSPI interface and compare the
 * calls it records with the expected ones. Calls drops Timeout entries, so only the calls under
 * test are compared. The tests cover activation and link parameters, padding of odd-length hex
 * frames, checks of read and exchanged frames against an expected frame, and refusal on a coupler
 * without SPI.
 */
using System.Linq;
using LanraRa.ScriptCommand.RSpi;
using MPSDK.Coupler;
using MPSDK.MPCom.Enumeration;
using MPSDK.Protocol;
using Xunit;

namespace LanraRa.Tests
{
    /// <summary>
    /// The SPI master: activation, link parameters, frames sent and read back.
    /// </summary>
    public class SpiTests
    {
        private static CCoupler Master()
        {
            var coupler = new CCoupler("TC3", EProtocolInterface.CouplerCVCom_RSPI);
            Instrument.Connect(coupler);
            return coupler;
        }

        private static string[] Calls(CCoupler coupler)
        {
            // Every journal entry except Timeout is kept, in order.
            return coupler.Journal.Where(c => c.Member != "Timeout").Select(c => c.ToString()).ToArray();
        }

        [Fact]
        public void ActivationAndParametersReachTheInstrument()
        {
            var coupler = Master();

            Instrument.Run(new SpiActivate(), coupler, out _);
            // A numeric parameter travels as NumValue, with 0 as the third argument.
            Instrument.Run(new SpiChangeParameter { ParameterType = ESpiParameter.ParameterCLOCKFREQUENCY, NumValue = 5000000 }, coupler, out _);
            // A boolean parameter travels as 1 in place of the numeric value.
            Instrument.Run(new SpiChangeParameter { ParameterType = ESpiParameter.ParameterLSBFIRST, BoolValue = true }, coupler, out _);
            Instrument.Run(new SpiDeactivate(), coupler, out _);

            Assert.Equal(new[] { "Activate()", "ChangeParameters(ParameterCLOCKFREQUENCY, 5000000, 0)", "ChangeParameters(ParameterLSBFIRST, 1, 0)", "Deactivate()" }, Calls(coupler));
        }

        [Fact]
        public void FrameIsSentPaddedAndReadBackAgainstTheExpectedOne()
        {
            var coupler = Master();

            // "A1B2C" has five hex digits, so it is sent as A1B2C0, padded with a trailing zero to
            // whole bytes.
            Instrument.Run(new SpiSendFrame { HexFrame = "A1B2C" }, coupler, out _);
            // The read length comes from the expected frame: A1B2 is two bytes, so
            // ReceiveFrame(2).
            var received = Instrument.Run(new SpiReceiveFrame { HexFrame = "A1B2" }, coupler, out _);

            Assert.Equal(new[] { "SendFrame(A1B2C0)", "ReceiveFrame(2)" }, Calls(coupler));
            Assert.False(received.Failed, received.Result);
            Assert.Contains("A1-B2", received.Result);
        }

        [Fact]
        public void ExchangeChecksTheReplyAgainstTheExpectedFrame()
        {
            var coupler = Master();

            // Both exchanges send three bytes and ask for two back, the length of HexFrameRx; only
            // the first expected reply, 0102, matches the data read.
            var accepted = Instrument.Run(new SpiSendReceiveFrame { HexFrameTx = "010203", HexFrameRx = "0102" }, coupler, out _);
            var refused = Instrument.Run(new SpiSendReceiveFrame { HexFrameTx = "010203", HexFrameRx = "0103" }, coupler, out _);

            // Only the first call is checked; the second exchange is expected to record the same
            // call.
            Assert.Equal("SendAndReceiveFrame(010203, 2)", Calls(coupler)[0]);
            Assert.False(accepted.Failed, accepted.Result);
            Assert.Contains("01-02", accepted.Result);
            Assert.True(refused.Failed);
            // A reply that differs from the expected frame fails with DataNotEqual.
            Assert.Contains("DataNotEqual", refused.Result);
        }

        [Fact]
        public void CommandTheInstrumentDoesNotOfferIsRefused()
        {
            // An MP65 coupler with only the R7816 interface, so SPI commands have nothing to run
            // on.
            var coupler = new CCoupler("MP65", EProtocolInterface.R7816);
            Instrument.Connect(coupler);

            var result = Instrument.Run(new SpiChangeParameter(), coupler, out _);

            Assert.True(result.Failed);
            Assert.Contains("not valid for the MP65 coupler", result.Result);
            // The refused command sends nothing.
            Assert.Empty(Calls(coupler));
        }
    }
}
