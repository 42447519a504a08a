/*
 * Runs ModulationShape on simulated contactless readers and checks which waveshape and pause width
 * calls reach the journal. Reader gives each test a connected reader with the modulation shape
 * feature, the chosen protocol interfaces and a reset persistent context. Shape builds a command
 * whose setup has three falling and two rising edge values and a pause time in seconds. Calls
 * lists the journal without Timeout entries.
 */
using System.Collections.Generic;
using System.Linq;
using LanraRa.ScriptCommand.R14443;
using MPSDK.Coupler;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;
using MPSDK.SignalGeneration;
using Xunit;

namespace LanraRa.Tests
{
    /// <summary>
    /// The modulation shape command: the waveshape of its setup loaded into the instrument. Its
    /// editor, the waveform library, and the figures it shows of a recorded signal build WPF views,
    /// which Mono cannot run.
    /// </summary>
    public class ModulationShapeTests
    {
        private static CouplerContactless Reader(params System.Enum[] interfaces)
        {
            // The persistent context is reached through static members, so it is reset before each
            // reader is built.
            CPersistentContext.ResetNativePropertiesValues();
            var coupler = new CouplerContactless("MP500 TCL3", interfaces);
            coupler.MeasurementFeatureSupported.ModulationShapeAvalaible = true;
            Instrument.Connect(coupler);
            return coupler;
        }

        private static ModulationShape Shape(EClCardType cardType, double pauseTime)
        {
            return new ModulationShape
            {
                Setup = new Setup
                {
                    Name = "Slow edges",
                    CardType = cardType,
                    WaveshapeReturnConfiguration = { PauseTime = pauseTime, FallingEdge = { 1000, 600, 200 }, RisingEdge = { 300, 900 } }
                }
            };
        }

        private static List<string> Calls(CCoupler coupler)
        {
            return coupler.Journal.Where(c => c.Member != "Timeout").Select(c => c.ToString()).ToList();
        }

        [Fact]
        public void WaveshapeAndTypeBPauseReachTheInstrument()
        {
            var coupler = Reader(EProtocolInterface.R14443_TypeA, EProtocolInterface.R15693);
            var command = Shape(EClCardType.TYPE_B, 2.5e-6);

            var result = Instrument.Run(command, coupler, out var log);

            Assert.True(command.Exists(coupler));
            Assert.False(result.Failed, result.Result);
            // The 3 and 2 equal the lengths of the falling and rising edge lists. The pause time
            // of 2.5e-6 s goes out as 2500, in nanoseconds.
            Assert.Equal(new[] { "SetModulationShape(3, 2,  1000 600 200,  300 900)", "SetPauseWidth(2500)" }, Calls(coupler));
            Assert.Equal(new[] { "--->Contactless Common:Modulation Shape", "Modulation shape: Slow edges" }, log.Take(2));
        }

        [Fact]
        public void PauseGoesToTheVicinityLayerAndOnlyWithinRangeForTypeB()
        {
            var coupler = Reader(EProtocolInterface.R14443_TypeA, EProtocolInterface.R15693);

            // Only the vicinity shape sends a pause, its 1.2e-6 s going out as 1200 through
            // SetPauseWidthVicinity. Type B at 5e-6 s and type A send the shape alone.
            Instrument.Run(Shape(EClCardType.ISO15693_VICINITY, 1.2e-6), coupler, out _);
            Instrument.Run(Shape(EClCardType.TYPE_B, 5e-6), coupler, out _);
            Instrument.Run(Shape(EClCardType.TYPE_A, 2.5e-6), coupler, out _);

            Assert.Equal(new[] { "SetPauseWidthVicinity(1200)" },
                         Calls(coupler).Where(c => !c.StartsWith("SetModulationShape")));
            Assert.Equal(3, Calls(coupler).Count(c => c.StartsWith("SetModulationShape")));
        }

        [Fact]
        public void InstrumentWithoutModulationShapeOrIso14443IsRefused()
        {
            // noShape lacks the modulation shape flag and vicinityOnly lacks R14443_TypeA. The run
            // on vicinityOnly must fail before any call is journaled.
            var noShape = new CouplerContactless("MP500 TCL3", EProtocolInterface.R14443_TypeA);
            var vicinityOnly = Reader(EProtocolInterface.R15693);
            var command = Shape(EClCardType.TYPE_B, 2.5e-6);

            var result = Instrument.Run(command, vicinityOnly, out _);

            Assert.False(command.Exists(noShape));
            Assert.False(command.Exists(new CCoupler("TC3", EProtocolInterface.R7816)));
            Assert.True(result.Failed);
            Assert.Equal("This coupler is not able to Selected Modulation Generation", result.LastError);
            Assert.Empty(Calls(vicinityOnly));
        }
    }
}
