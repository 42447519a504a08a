using System.IO;
using System.Linq;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.Sequencer.Contact;
using MPSDK.Coupler;
using MPSDK.Protocol;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Action;
using MPSDK.SmartCard;
using Xunit;

namespace LanraRa.Tests
{
    /// <summary>
    /// A contact card test sequence: opened on the instrument's sequencer, filled with actions,
    /// executed and closed.
    /// </summary>
    public class SequencerTests
    {
        private static readonly string[] SequencerMembers = { "CloseLastSequence", "OpenSequence", "AddToSequence", "ExecuteSequence", "CloseSequence" };

        private static CCoupler Sequencer(params ESeqAction[] actions)
        {
            var coupler = new CCoupler("TC3", EProtocolInterface.Sequencer);
            foreach (var action in actions)
                ((CContactSequencer)coupler.GetProtocolInterface(EProtocolInterface.Sequencer)).AvailableCommands.Add(action);
            Instrument.Connect(coupler);
            CPersistentContext.NativeSequenceId = null;
            return coupler;
        }

        private static string[] SequencerCalls(CCoupler coupler)
        {
            return coupler.Journal.Where(c => SequencerMembers.Contains(c.Member)).Select(c => c.ToString()).ToArray();
        }

        [Fact]
        public void SequenceHoldsTheActionsInOrderAndIsRunAndClosed()
        {
            var coupler = Sequencer(ESeqAction.ActivationCold, ESeqAction.PARAM_VCC, ESeqAction.ExchgSendIsoData,
                ESeqAction.ExchgReceiveIsoData, ESeqAction.WAIT_TIME, ESeqAction.MEASURE_BURST, ESeqAction.DecativationAction);
            var vcc = new CSeqVcc();
            vcc.Vcc.ParameterValue = 3000;
            var commands = new IScriptCommand[]
            {
                new COpenSequence(),
                new CSeqActivationCold { Tb = 500, NbAdditionalClockCycle = 2 },
                vcc,
                new CSeqExchgSend { CommandCharacters = "00A4040000" },
                new CSeqExchgReceive { NbCharacters = 2 },
                new CSeqWaitTime { Unit = CWaitTime.EWaitTimeUnit.Ns, Time = 1000 },
                new CSeqMeasureBurst { CurrentPin = EPin.VCC, PinVoltage = EPin.C7 },
                new CSeqDeactivation { RstToClk = 100, ClkToVpp = 200, IoToVcc = 300 },
                new CExecuteSequence { ExecutionMode = CExecuteSequence.EExecutionMode.BlockingTimeout, TimeoutSec = 3 }
            };

            var log = commands.SelectMany(command =>
            {
                var result = Instrument.Run(command, coupler, out var lines);
                Assert.False(result.Failed, result.Result);
                return lines;
            }).ToList();
            var closed = Instrument.Run(new CCloseSequence(), coupler, out _);

            var actions = new[]
            {
                "ACTIVATION_COLD Tb=500 NbAdditionalClockCycle=2", "VCC ParameterValue=3000", "EXCHG_SEND Characters=00A4040000",
                "EXCHG_RECEIVE NbCharacters=2", "WAIT_TIME 1000 Ns", "MEASURE_BURST Pin=VCC Range=CURRENT_RANGE_1A PinVoltage=C7 EnablePeriod=False Period=20 EnableSampleCount=False SampleCount=BURST_32K_SAMPLES",
                "DEACTIVATION RstToClk=100 ClkToVpp=200 IoToVcc=300"
            };
            var expected = new[] { "CloseLastSequence()", "OpenSequence(1)" }
                .Concat(actions.Select(a => "AddToSequence(1, " + a + ")"))
                .Concat(new[] { "ExecuteSequence(1, 3000, " + string.Join("; ", actions) + ")", "CloseSequence(1)" });
            Assert.Equal(expected, SequencerCalls(coupler));
            Assert.False(closed.Failed);
            Assert.Null(CPersistentContext.NativeSequenceId);
            Assert.Contains("Current Measure on VCC - Current Range: 1A - Voltage Measure on C7", log);
            Assert.Contains(log, line => line.StartsWith("   |->The sequence is being executed..."));
        }

        [Fact]
        public void WithoutAnOpenSequenceNothingIsAddedRunOrClosed()
        {
            var coupler = Sequencer(ESeqAction.ActivationCold);

            var add = Instrument.Run(new CSeqActivationCold(), coupler, out _);
            var execute = Instrument.Run(new CExecuteSequence(), coupler, out _);
            var close = Instrument.Run(new CCloseSequence(), coupler, out _);

            Assert.All(new[] { add, execute, close }, result => Assert.Equal("Sequence not open", result.LastError));
            Assert.Empty(SequencerCalls(coupler));
        }

        [Fact]
        public void SequenceTheInstrumentNoLongerHoldsFailsTheAction()
        {
            var coupler = Sequencer(ESeqAction.ActivationCold);
            Instrument.Run(new COpenSequence(), coupler, out _);
            Instrument.Run(new COpenSequence(), coupler, out _);
            CPersistentContext.NativeSequenceId = 1;

            var add = Instrument.Run(new CSeqActivationCold(), coupler, out _);

            Assert.True(add.Failed);
            Assert.Equal("Sequence not open", add.LastError);
        }

        [Fact]
        public void ActionTheInstrumentDoesNotOfferIsRefused()
        {
            var coupler = Sequencer(ESeqAction.ActivationCold);
            var without = new CCoupler("TC3");
            Instrument.Run(new COpenSequence(), coupler, out _);

            var vcc = Instrument.Run(new CSeqVcc(), coupler, out _);
            var open = Instrument.Run(new COpenSequence(), without, out _);

            Assert.Contains("not valid for the TC3 coupler", vcc.LastError);
            Assert.Contains("not valid for the TC3 coupler", open.LastError);
            Assert.DoesNotContain(coupler.Journal, c => c.Member == "AddToSequence");
        }

        [Fact]
        public void SavedSequenceStepsKeepTheirValuesWhenLoaded()
        {
            var clock = new CSeqClockSource();
            clock.ClockSource.D1 = EClockSource.External;
            var steps = new IScriptCommand[] { clock, new CSeqActivationCold { Tb = 777 }, new CSeqWaitTime { Unit = CWaitTime.EWaitTimeUnit.Ns, Time = 1000 } };

            var loaded = steps.Select(step =>
            {
                var serializer = new XmlSerializer(step.GetType());
                var text = new StringWriter();
                serializer.Serialize(text, step);
                return ((IScriptCommand)serializer.Deserialize(new StringReader(text.ToString()))).InParameter;
            });

            Assert.Equal(new[] { "Clock source: External", "Activation Cold: 777 Additional: 0", "Wait time: 1000 Ns" }, loaded);
        }
    }
}
