using System.Linq;
using LanraRa.ScriptCommand.RfPerturbation;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol;
using Xunit;

namespace LanraRa.Tests
{
    /// <summary>
    /// Cancelling an RF perturbation. Adding one is not run here: the perturbation commands draw
    /// their preview through a WPF view model from their constructors.
    /// </summary>
    public class RfPerturbationTests
    {
        [Fact]
        public void PerturbationIsCancelledWhereTheInstrumentHasThem()
        {
            var perturbator = new CouplerContactless("TCL3", EProtocolInterface.MISC) { RfPerturbationsAvailable = true };
            var without = new CouplerContactless("TCL3", EProtocolInterface.MISC);

            var cancelled = Instrument.Run(new CancelRfPerturbation(), perturbator, out var log);
            var refused = Instrument.Run(new CancelRfPerturbation(), without, out _);

            Assert.False(cancelled.Failed, cancelled.Result);
            Assert.Equal("CancelRfPerturbation()", perturbator.Journal.Last().ToString());
            Assert.Contains("--->RF Perturbations:Cancel Perturbation", log);
            Assert.True(refused.Failed);
            Assert.Contains("not valid for the TCL3 coupler", refused.Result);
            Assert.Empty(without.Journal);
        }
    }
}
