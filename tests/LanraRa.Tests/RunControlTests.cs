/*
 * Runs short APDU scripts through CExecScriptController on a connected TC3 coupler and checks the
 * frames sent and when the run sets ExecutionFinishReset. xUnit builds a new instance for each
 * test, so each test gets its own coupler, model and controller. The CommandExecuted handler sets
 * _stepDone after each command, letting a test wait for the first one before acting.
 * PauseAfterTheFirstCommand adds a second handler that pauses the run at that point, as a user
 * would mid-run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LanraRa.BusinessObjects;
using LanraRa.Controllers;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.R7816;
using MPSDK.Coupler;
using MPSDK.Protocol;
using Xunit;

namespace LanraRa.Tests
{
    /// <summary>
    /// Pausing, aborting and breakpoints of a script run through the execution controller.
    /// </summary>
    public class RunControlTests
    {
        private readonly CCoupler _coupler = new CCoupler("TC3", EProtocolInterface.R7816);
        private readonly CScriptModel _model;
        private readonly CExecScriptController _controller;
        private readonly AutoResetEvent _stepDone = new AutoResetEvent(false);

        public RunControlTests()
        {
            Instrument.Connect(_coupler);
            _model = new CScriptModel(new List<CScriptFile> { new CScriptFile("Script1.lanrara") }, null, new CNativeEngine(null, _coupler), new MPModel.Tools.HistoricalList<string>(5));
            _controller = new CExecScriptController(_model);
            _controller.CommandExecuted += (sender, e) => _stepDone.Set();
        }

        private static CR7816SendApdu Apdu(string ins, string sw = "9000")
        {
            // The frame sent is CLA, INS, P1, P2 and Le 0 in hex, so B0 journals
            // SendFrame(00B0000000). SW is passed as given, 9000 unless a test sets it.
            return new CR7816SendApdu { Cla = "00", Ins = ins, P1 = "00", P2 = "00", Le = 0, SW = sw };
        }

        private IEnumerable<string> Frames()
        {
            return _coupler.Journal.Where(c => c.Member == "SendFrame").Select(c => c.ToString());
        }

        /// <summary>
        /// Pauses the run from the instrument's first answer on, as a user does while it runs.
        /// </summary>
        private void PauseAfterTheFirstCommand()
        {
            var paused = false;
            // The assignment inside the call both passes true to Pause and sets the flag, so only
            // the first executed command pauses the run.
            _controller.CommandExecuted += (sender, e) => { if (!paused) _controller.Pause(paused = true); };
        }

        [Fact]
        public void PauseDuringARunHoldsBeforeTheNextCommandUntilResumed()
        {
            PauseAfterTheFirstCommand();
            _controller.ExecuteScript(new List<IScriptCommand> { Apdu("B0"), Apdu("B2") }, 0);

            Assert.True(_stepDone.WaitOne(5000));
            // The run must still be held 300 ms later, with only the first frame sent.
            Assert.False(_controller.ExecutionFinishReset.WaitOne(300));
            Assert.Equal(new[] { "SendFrame(00B0000000)" }, Frames());

            _controller.Pause(false);

            Assert.True(_controller.ExecutionFinishReset.WaitOne(5000));
            Assert.Equal(new[] { "SendFrame(00B0000000)", "SendFrame(00B2000000)" }, Frames());
            Assert.Equal(1, _model.LoopNbExec);
        }

        [Fact]
        public void AbortStopsTheInstrumentAndTheRestOfTheScript()
        {
            PauseAfterTheFirstCommand();
            _controller.ExecuteScript(new List<IScriptCommand> { Apdu("B0"), Apdu("B2") }, 0);
            Assert.True(_stepDone.WaitOne(5000));

            _controller.Abort();

            Assert.True(_controller.ExecutionFinishReset.WaitOne(5000));
            Assert.Equal(new[] { "SendFrame(00B0000000)" }, Frames());
            Assert.Equal("Abort", _coupler.Journal.Last().Member);
            // After Abort the coupler's last call is Abort and no second frame is sent. LoopNbExec
            // stays 0, whereas the resumed run above counts 1.
            Assert.Equal(0, _model.LoopNbExec);
        }

        [Fact]
        public void AbortWithoutRecoveryWhilePausedEndsTheRun()
        {
            PauseAfterTheFirstCommand();
            _controller.ExecuteScript(new List<IScriptCommand> { Apdu("B0"), Apdu("B2") }, 0);
            Assert.True(_stepDone.WaitOne(5000));

            _controller.Abort(true);

            Assert.True(_controller.ExecutionFinishReset.WaitOne(5000));
            Assert.Equal(new[] { "SendFrame(00B0000000)" }, Frames());
        }

        [Fact]
        public void BreakpointStopsBeforeItsCommandAndARunFromItGoesOn()
        {
            var script = new List<IScriptCommand> { Apdu("B0"), Apdu("B2"), Apdu("B4") };
            // A breakpoint on the second command stops a run from index 0 before that command. A
            // run started at index 1 sends it and goes on to the third.
            script[1].Breakpoint = true;

            _controller.ExecuteScript(script, 0);
            Assert.True(_controller.ExecutionFinishReset.WaitOne(5000));
            Assert.Equal(new[] { "SendFrame(00B0000000)" }, Frames());

            _controller.ExecuteScript(script, 1);
            Assert.True(_controller.ExecutionFinishReset.WaitOne(5000));
            Assert.Equal(new[] { "SendFrame(00B0000000)", "SendFrame(00B2000000)", "SendFrame(00B4000000)" }, Frames());
        }

        [Fact]
        public void RunThatDoesNotStartReleasesItsWaiterAndNoOlderErrorIsReported()
        {
            // An error left from an earlier run must be cleared to null once this run ends. A run
            // of an empty list must still set ExecutionFinishReset rather than leave the waiter
            // blocked.
            _model.LastScriptError = "ISO7816:Send APDU: SwDoesNotMatchError";
            _controller.ExecuteScript(new List<IScriptCommand> { Apdu("B0", "6A82") }, 0);
            Assert.True(_controller.ExecutionFinishReset.WaitOne(5000));
            Assert.Null(_model.LastScriptError);

            _controller.ExecuteScript(new List<IScriptCommand>(), 0);
            Assert.True(_controller.ExecutionFinishReset.WaitOne(1000));
        }
    }
}
