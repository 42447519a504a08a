/*
 * Lets the tests run commands the way the execution controller does. Connect hands a coupler to a
 * minimal CScriptPlugin through its connection callback. Run builds a fresh CNativeEngine for one
 * command and copies out its log. The assembly attribute makes xUnit run tests one at a time,
 * because they share static state such as CPersistentContext.
 */
using System.Collections.Generic;
using System.Linq;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using MPModel.EventsArgs;
using MPSDK;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LanraRa.Tests
{
    /// <summary>
    /// Runs commands the way the execution controller does: through the native engine, on an
    /// instrument that the host has connected to the plug-in.
    /// </summary>
    internal static class Instrument
    {
        public static void Connect(ICoupler coupler)
        {
            new HostedPlugin().ConnectionChangedCallback(null, new CouplerEventArgs(coupler));
        }

        public static CScriptResult Run(IScriptCommand command, ICoupler coupler, out List<string> log)
        {
            // A new engine per call keeps the log to this command's lines only.
            var engine = new CNativeEngine(null, coupler);
            var result = engine.ExecuteCommand(command, new ScriptCommandArgs());
            log = engine.LogText.ToList();
            return result;
        }

        private class HostedPlugin : CScriptPlugin
        {
            /// <summary>
            /// Only stores the coupler; the base callback is not called.
            /// </summary>
            public override void ConnectionChangedCallback(object sender, CouplerEventArgs args)
            {
                Coupler = args.Coupler;
            }

            public override void OnExit()
            {
            }

            public override bool AskForCanClose()
            {
                return true;
            }
        }
    }
}
