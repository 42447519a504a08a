/*
 * Forces pin C3 high with CRPinWrite on a coupler whose PinStateAvailable lists only C3, with low
 * and high. It then checks that the last journal call carries that pin and state and that the log
 * names the command and C3-HIGH.
 */
using System.Collections.Generic;
using LanraRa.ScriptCommand.RPinControl;
using MPSDK.Coupler;
using MPSDK.MPCom.Enumeration;
using MPSDK.Protocol;
using MPSDK.SmartCard;
using Xunit;

namespace LanraRa.Tests
{
    public class PinControlTests
    {
        [Fact]
        public void PinIsForcedToTheStateChosen()
        {
            var coupler = new CCoupler("TC3", EProtocolInterface.PIN);
            coupler.PinStateAvailable = new Dictionary<EPin, List<EPinState>>
            {
                { EPin.C3, new List<EPinState> { EPinState.LOW, EPinState.HIGH } }
            };
            Instrument.Connect(coupler);
            var write = new CRPinWrite { Pin = EPin.C3, PinState = EPinState.HIGH };

            var result = Instrument.Run(write, coupler, out var log);

            Assert.False(result.Failed);
            var call = coupler.Journal[coupler.Journal.Count - 1];
            Assert.Equal(new object[] { EPin.C3, EPinState.HIGH }, call.Arguments);
            Assert.Contains("--->Pin Control:Write", log);
            Assert.Contains("C3-HIGH", log);
        }
    }
}
