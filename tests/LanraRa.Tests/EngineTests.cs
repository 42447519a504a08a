using System.Linq;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand;
using LanraRa.ScriptCommand.Miscellaneous;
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
            var engine = new CNativeEngine(null, coupler);
            var comment = new CComment { Comment = "first line" + System.Environment.NewLine + "say \"hi\"" };
            var delay = new CRTempo { Tempo = 20 };

            var commentResult = engine.ExecuteCommand(comment, new ScriptCommandArgs());
            var delayResult = engine.ExecuteCommand(delay, new ScriptCommandArgs());

            var log = engine.LogText.ToList();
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
            var delay = new CRTempo { Tempo = 1, ExpectedReturnCode = 240 };

            var result = engine.ExecuteCommand(delay, new ScriptCommandArgs());

            Assert.True(result.Failed);
            Assert.Contains("ERRSCRIPT_BAD_RETURN_CODE", result.Result);
            Assert.Equal("Delay: ERRSCRIPT_BAD_RETURN_CODE", engine.LastError);
        }
    }
}
