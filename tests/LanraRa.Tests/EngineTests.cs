/*
 * Runs single commands straight through CNativeEngine.ExecuteCommand on journalled couplers. Each
 * test checks the engine's log, its result and error texts, and the calls that reach the
 * instrument. The cases are the comment and delay commands, an expected return code the command
 * does not give, and commands whose protocol layer the coupler lacks.
 */
using System.Linq;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand;
using LanraRa.ScriptCommand.Measurement;
using LanraRa.ScriptCommand.Miscellaneous;
using LanraRa.ScriptCommand.RLlc;
using LanraRa.ScriptCommand.RSWP;
using MPSDK.Coupler;
using MPSDK.Protocol;
using Xunit;

namespace LanraRa.Tests
{
    /// <summary>
    /// The job every command runs through: CNativeEngine.ExecuteCommand on the instrument.
    /// </summary>
    public class EngineTests
    {
        [Fact]
        public void CommentAndDelayRunOnTheInstrument()
        {
            var coupler = new CCoupler("TC3");
            // The coupler is passed to the engine directly, without Instrument.Connect.
            var engine = new CNativeEngine(null, coupler);
            var comment = new CComment { Comment = "first line" + System.Environment.NewLine + "say \"hi\"" };
            var delay = new CRTempo { Tempo = 20 };

            var commentResult = engine.ExecuteCommand(comment, new ScriptCommandArgs());
            var delayResult = engine.ExecuteCommand(delay, new ScriptCommandArgs());

            var log = engine.LogText.ToList();
            // Both lines of the multi-line comment end up in one log entry, each prefixed with "#
            // ", and the quotes are escaped with a backslash.
            Assert.Contains(log, l => l.Contains("# first line") && l.Contains("# say \\\"hi\\\""));
            Assert.Contains("--->Delay", log);
            Assert.Contains("20 ms", log);
            Assert.False(commentResult.Failed);
            Assert.False(delayResult.Failed);
            // The delay sets the instrument's timeout to its own, 500 ms over the delay at least.
            Assert.Equal("Timeout(1000)", coupler.Journal.Single().ToString());
        }

        [Fact]
        public void ExpectedReturnCodeThatIsNotGivenFailsTheStep()
        {
            var engine = new CNativeEngine(null, new CCoupler("TC3"));
            // A 1 ms delay does not give return code 240, so the step fails with
            // ERRSCRIPT_BAD_RETURN_CODE. LastError prefixes that code with the command's name.
            var delay = new CRTempo { Tempo = 1, ExpectedReturnCode = 240 };

            var result = engine.ExecuteCommand(delay, new ScriptCommandArgs());

            Assert.True(result.Failed);
            Assert.Contains("ERRSCRIPT_BAD_RETURN_CODE", result.Result);
            Assert.Equal("Delay: ERRSCRIPT_BAD_RETURN_CODE", engine.LastError);
        }

        [Fact]
        public void CommandsOfALayerTheInstrumentDoesNotOfferAreRefused()
        {
            // The MP65 offers only ISO 7816. The LLC, SWP and measurement commands each name their
            // layer and the coupler in the refusal.
            var coupler = new CCoupler("MP65", EProtocolInterface.R7816);
            Instrument.Connect(coupler);

            var llc = Instrument.Run(new CRLlcActivate(), coupler, out _);
            var swp = Instrument.Run(new CRSwpActivate(), coupler, out _);
            var voltage = Instrument.Run(new CVoltageMeasureOnePin(), coupler, out _);

            Assert.Contains("Command LLC:Activate not valid for the MP65 coupler", llc.Result);
            Assert.Contains("Command SWP:Activate not valid for the MP65 coupler", swp.Result);
            Assert.Contains("Command Measurement:Static Voltage Measure not valid for the MP65 coupler", voltage.Result);
            Assert.True(llc.Failed && swp.Failed && voltage.Failed);
            // The refusal happens before anything is sent, not even a timeout setting.
            Assert.Empty(coupler.Journal);
        }
    }
}
