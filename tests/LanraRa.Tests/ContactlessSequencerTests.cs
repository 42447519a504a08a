/*
 * Checks the contactless sequence steps against a TCL3 reader. Each test builds a connected
 * coupler offering chosen sequencer actions, runs steps through Instrument.Run, and compares the
 * coupler's Journal, read as the record of calls made on the reader, with the expected strings.
 * Actions reach the reader only between an open and a close step. The sequence id is held in
 * CPersistentContext, a static context shared by all tests, so a test that needs no open sequence
 * resets it first.
 */
using System.Linq;
using LanraRa.ScriptCommand;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ScriptCommand.Sequencer.Contactless;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration.ContactLess.Vicinity;
using MPSDK.Protocol;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Contactless;
using MPSDK.Protocol.Sequencer.Contactless.Action;
using Xunit;
using ERfFieldMode = LanraRa.ScriptCommand.R14443.CR14443_PowerOn.ERfFieldMode;

namespace LanraRa.Tests
{
    public class ContactlessSequencerTests
    {
        /// <summary>
        /// Builds a TCL3 coupler with the sequencer interface, registers the actions its sequencer
        /// is declared to play, then connects it; an action left out is refused when a step adds
        /// it, as the last test shows.
        /// </summary>
        private static CouplerContactless Reader(params ESeqAction[] actions)
        {
            var coupler = new CouplerContactless("TCL3", EProtocolInterface.ContactlessSequencer);
            var sequencer = (IContactlessSequencer)coupler.GetProtocolInterface(EProtocolInterface.ContactlessSequencer);
            foreach (var action in actions)
                sequencer.AvailableCommands.Add(action);
            Instrument.Connect(coupler);
            return coupler;
        }

        /// <summary>
        /// Runs the steps in the given order and stops at the first failed one, naming it by
        /// DefaultName in the assertion message.
        /// </summary>
        private static void RunAll(CouplerContactless coupler, params IScriptCommand[] commands)
        {
            foreach (var command in commands)
                Assert.False(Instrument.Run(command, coupler, out _).Failed, command.DefaultName);
        }

        [Fact]
        public void ReaderSequenceIsBuiltExecutedAndClosed()
        {
            var coupler = Reader(ESeqAction.RadioFrequencyFieldControl, ESeqAction.Wait, ESeqAction.ClCommonExchange);
            var powerOn = new CSeqCl_PowerOn { Mode = ERfFieldMode.Perthousand, RfFieldValue = 555, Tempo = 20 };
            var delay = new CSeqCl_Delay();
            delay.Unit = delay.ListCardType.Single(t => t.Label == "ms");
            delay.Delay.Duration = 5;
            var exchange = new CSeqCl_Exchange
            {
                Exchange = new CClExchange { Frame = "26", NbBitsToSend = 7, PcdCrc = CClExchange.EPcdCrc.No }
            };
            var execute = new CSeqCl_ExecuteSequence { ExecutionTimeout = 3000 };

            RunAll(coupler, new CSeqCl_OpenSequence(), powerOn, delay, exchange, execute, new CSeqCl_CloseSequence());

            // Timeout entries are dropped so the indices below count only sequence calls.
            var calls = coupler.Journal.Where(c => c.Member != "Timeout").Select(c => c.ToString()).ToList();
            // Opening first closes any sequence left over, then opens sequence 1.
            Assert.Equal("CloseLastSequence()", calls[0]);
            Assert.Equal("OpenSequence(1)", calls[1]);
            // 555 per thousand is expected as ParameterValue=55, and the tempo of 20 as a delay of
            // 20000 after it; with the 5 ms delay coming out as 5000, both durations are their
            // inputs times 1000.
            Assert.Equal("AddToSequence(1, CClRfField ParameterValue=55)", calls[2]);
            Assert.Equal("AddToSequence(1, CClDelay Duration=20000)", calls[3]);
            Assert.Equal("AddToSequence(1, CClDelay Duration=5000)", calls[4]);
            Assert.Equal("AddToSequence(1, CClExchange Frame=26 NbBitsToSend=7 NoAnswerDelay=0 PcdCrc=No WaitRx=Yes)", calls[5]);
            // Execution gets the sequence id, the 3000 timeout and the actions added, starting
            // with the field control.
            Assert.StartsWith("ExecuteSequence(1, 3000, CClRfField", calls[6]);
            Assert.Equal("CloseSequence(1)", calls[7]);
            // Closing clears the stored sequence id.
            Assert.Null(CPersistentContext.NativeSequenceId);
        }

        [Fact]
        public void FieldStrengthChosenInTheEditorIsHeldToTheReadersMaximum()
        {
            var coupler = Reader(ESeqAction.RadioFrequencyFieldControl);
            // The reader allows at most 50 percent; the properties are enumerated fully, as the
            // editor does, before the mode is set, and the field added is expected at that maximum
            // of 50.
            coupler.RfGenerationFeatureSupported.MaximumRfFieldValuePercentSupported = 50;
            var powerOn = new CSeqCl_PowerOn();
            powerOn.GetProperties().ToList();
            powerOn.Mode = ERfFieldMode.Perthousand;

            RunAll(coupler, new CSeqCl_OpenSequence(), powerOn);

            Assert.Contains("AddToSequence(1, CClRfField ParameterValue=50)", coupler.Journal.Select(c => c.ToString()));
        }

        [Fact]
        public void VicinityModePickedInTheEditorIsAddedToTheSequence()
        {
            // This reader carries the R15693 interface next to the sequencer, and only the
            // vicinity mode action is registered.
            var coupler = new CouplerContactless("TCL3", EProtocolInterface.ContactlessSequencer, EProtocolInterface.R15693);
            ((IContactlessSequencer)coupler.GetProtocolInterface(EProtocolInterface.ContactlessSequencer)).AvailableCommands.Add(ESeqAction.ClVicComMode);
            Instrument.Connect(coupler);
            var vicinity = new CSeqCl_ChangeVicinityCommunication();
            // The first property is the coding mode combo box, whose values are keyed by the label
            // shown in the editor.
            var codingModes = ((ComboBoxPropertyField)vicinity.GetProperties().First()).PossibleValues;
            vicinity.CodingMode = (EClVccCodingMode)codingModes["One out of 256 (1.65 kbit/s)"];

            RunAll(coupler, new CSeqCl_OpenSequence());
            var result = Instrument.Run(vicinity, coupler, out var log);

            Assert.False(result.Failed, result.Result);
            // The added action carries the enum value picked, and the log shows its label together
            // with the receive data rate and sub carrier that go with it.
            Assert.StartsWith("AddToSequence(1, CClChangeVicinityCommunication CodingMode=ClVccModeOneOutOf256 ", coupler.Journal.Last().ToString());
            Assert.Contains("Coding Mode: One out of 256 (1.65 kbit/s) - Data Rate Rx: Low (6.62 kbit/s) - Sub Carrier: ClVicFourOverOne", log);
        }

        [Fact]
        public void ActionsAndExecutionNeedAnOpenSequence()
        {
            var coupler = Reader(ESeqAction.Wait);
            // The sequence id is static and other tests leave a sequence open, so it is reset here
            // to start with none.
            CPersistentContext.ResetNativePropertiesValues();

            var delayResult = Instrument.Run(new CSeqCl_Delay(), coupler, out var delayLog);
            Instrument.Run(new CSeqCl_ExecuteSequence(), coupler, out var executeLog);
            Instrument.Run(new CSeqCl_CloseSequence(), coupler, out var closeLog);

            // Every step fails with the same message, the execute step's log marked ERR:, and
            // nothing is added or executed on the reader.
            Assert.Equal("Sequence not open", delayResult.LastError);
            Assert.Contains(delayLog, l => l.Contains("Sequence not open"));
            Assert.Contains(executeLog, l => l.Contains("ERR: Sequence not open"));
            Assert.Contains(closeLog, l => l.Contains("Sequence not open"));
            Assert.DoesNotContain(coupler.Journal, c => c.Member == "AddToSequence" || c.Member == "ExecuteSequence");
        }

        [Fact]
        public void ActionTheSequencerDoesNotPlayIsRefused()
        {
            var coupler = Reader(ESeqAction.Wait);
            Instrument.Run(new CSeqCl_OpenSequence(), coupler, out _);

            // Only the wait action is registered, so an exchange added to the open sequence is
            // refused with the coupler's name in the error.
            var result = Instrument.Run(new CSeqCl_Exchange(), coupler, out _);

            Assert.True(result.Failed);
            Assert.Contains("not valid for the TCL3 coupler", result.LastError);
            Assert.DoesNotContain(coupler.Journal, c => c.Member == "AddToSequence");
            // A coupler built without the sequencer interface does not offer the open step at all.
            Assert.False(new CSeqCl_OpenSequence().Exists(new CouplerContactless("TCL3")));
        }
    }
}
