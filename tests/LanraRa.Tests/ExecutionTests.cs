/*
 * Runs whole scripts through CExecScriptController, which executes on its own and signals
 * ExecutionFinishReset when done. Model connects the coupler and wraps a native engine in a script
 * model with one script file. RunAndWait starts a run and waits for that signal, so the asserts
 * read the model and journal only after the run has ended.
 */
using System.Collections.Generic;
using System.Linq;
using LanraRa.BusinessObjects;
using LanraRa.Controllers;
using LanraRa.ScriptCommand;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.Miscellaneous;
using LanraRa.ScriptCommand.R7816;
using MPSDK.Coupler;
using MPSDK.Protocol;
using Xunit;

namespace LanraRa.Tests
{
    /// <summary>
    /// Runs of a whole script and of loops through the execution controller.
    /// </summary>
    public class ExecutionTests
    {
        private static CScriptModel Model(CCoupler coupler)
        {
            Instrument.Connect(coupler);
            var engine = new CNativeEngine(null, coupler);
            return new CScriptModel(new List<CScriptFile> { new CScriptFile("Script1.lanrara") }, null, engine, new MPModel.Tools.HistoricalList<string>(5));
        }

        private static void RunAndWait(CExecScriptController controller, System.Action run)
        {
            run();
            // Waits at most 5 s, so a run that never signals fails the test here instead of
            // hanging it.
            Assert.True(controller.ExecutionFinishReset.WaitOne(5000));
        }

        [Fact]
        public void ScriptStopsAtTheFirstFailedStepWhenAskedTo()
        {
            var coupler = new CCoupler("TC3", EProtocolInterface.R7816);
            var model = Model(coupler);
            // StopOnError makes the first failed step end the run.
            var controller = new CExecScriptController(model) { StopOnError = true };
            var script = new List<IScriptCommand>
            {
                new CComment { Comment = "select" },
                new CR7816SendApdu { Cla = "00", Ins = "A4", P1 = "04", P2 = "00", SW = "6A82" },
                new CRTempo { Tempo = 1 }
            };

            // The APDU expects status 6A82 and the instrument answers otherwise, so the run stops
            // there. The journal shows one SendFrame, the delay never reaches the log, the failure
            // is kept in LastScriptError and the engine returns to Idle.
            RunAndWait(controller, () => controller.ExecuteScript(script, 0));

            Assert.Single(coupler.Journal, c => c.Member == "SendFrame");
            Assert.DoesNotContain("--->Delay", model.Engine.LogText);
            Assert.Equal("ISO7816:Send APDU: SwDoesNotMatchError", model.LastScriptError);
            Assert.Equal(LanraRa.Enums.EEngineState.Idle, model.Engine.State);
        }

        [Fact]
        public void LoopRunsTheScriptAndCountsThePassesWithAFailure()
        {
            var coupler = new CCoupler("TC3", EProtocolInterface.R7816);
            var model = Model(coupler);
            // StopOnError is left unset here, so a failing step does not end the loop.
            var controller = new CExecScriptController(model);
            var script = new List<IScriptCommand>
            {
                new CR7816SendApdu { Cla = "00", Ins = "B0", P1 = "00", P2 = "00", SW = "6A82" },
                new CRTempo { Tempo = 1 }
            };

            // Three passes, each sending one frame, logging "Loop n" and failing on the status
            // word, so both LoopNbExec and LoopNbNok reach 3.
            RunAndWait(controller, () => controller.ExecuteLoop(script, 3));

            Assert.Equal(3, coupler.Journal.Count(c => c.Member == "SendFrame"));
            Assert.Equal(new[] { "Loop 1", "Loop 2", "Loop 3" }, model.Engine.LogText.Where(l => l.StartsWith("Loop ")));
            Assert.Equal(3, model.LoopNbExec);
            Assert.Equal(3, model.LoopNbNok);
        }
    }
}
