/*
 * Drives contactless card-emulation script commands against simulated couplers whose Journal
 * records the calls they receive, each with its member name and arguments. Simulator builds a TCL3
 * coupler offering only the given simulator actions and connects it. Each test then runs commands
 * through Instrument.Run in the order a scenario needs: open, add actions, execute, close. The
 * tests check the journal and the static CPersistentContext, which holds the open simulator's id
 * and the NFC data rate.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.Simulator.Contactless;
using LanraRa.ScriptCommand.Simulator.Contactless.DCLB;
using MPSDK.Coupler;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.MPCom.Enumeration.ContactLess.NFC;
using MPSDK.Protocol;
using MPSDK.Protocol.Simulator;
using MPSDK.Protocol.Simulator.Contactless;
using Xunit;

namespace LanraRa.Tests
{
    public class CardEmulationTests
    {
        /// <summary>
        /// Only the listed actions go into the simulator's AvailableCommands.
        /// CardEmulationAvailable is set so the coupler offers card emulation.
        /// </summary>
        private static CSC2 Simulator(params ESimAction[] actions)
        {
            var coupler = new CSC2("TCL3", EProtocolInterface.ContactlessSimulator) { CardEmulationAvailable = true };
            var simulator = (IContactlessSimulator)coupler.GetProtocolInterface(EProtocolInterface.ContactlessSimulator);
            foreach (var action in actions)
                simulator.AvailableCommands.Add(action);
            Instrument.Connect(coupler);
            return coupler;
        }

        [Fact]
        public void CardEmulationScenarioIsBuiltExecutedAndClosed()
        {
            var coupler = Simulator(ESimAction.Open, ESimAction.TypeB_TR0, ESimAction.NATIVE_SIMULATOR_EXCHANGE,
                ESimAction.NoOperation, ESimAction.AddConfigure);
            var tr0 = new CSimCl_TR0();
            tr0.Delay.Time = 1280;
            var exchange = new CSimCl_Exchange { PcdFrameExpected = "9370", PiccResponse = "08B6DD", PiccCrc = false };
            var execute = new CSimCl_ExecSimulator { ExecutionTimeout = 2000 };

            // The commands run in scenario order; the second Assert argument names the command
            // that failed.
            foreach (var command in new IScriptCommand[] { new CSimCl_OpenSimulator(), tr0, exchange, execute, new CSimCl_CloseSimulator() })
                Assert.False(Instrument.Run(command, coupler, out _).Failed, command.DefaultName);

            // Timeout and licence calls are left out, so the indexes below count only simulator
            // calls.
            var calls = coupler.Journal.Where(c => c.Member != "Timeout" && c.Member != "GetLicenses").Select(c => c.ToString()).ToList();
            Assert.Equal("CloseLastSimulator()", calls[0]);
            Assert.Equal("OpenSimulatorAndChannel(1)", calls[1]);
            Assert.Equal("AddToSimulator(1, CClTR0 Time=1280)", calls[2]);
            // The lengths are counted from the hex strings: "9370" is 2 bytes and "08B6DD" is 3.
            // PcdCrc stays at its default, Enabled, while PiccCrc = false shows as Disabled.
            Assert.Contains("PcdFrameExpected=9370 PcdFrameLength=2 PcdCrc=Enabled PiccResponse=08B6DD PiccFrameLength=3 PiccCrc=Disabled", calls[3]);
            // Execution passes the simulator id, the 2000 timeout and the actions added before, in
            // the order they were added.
            Assert.StartsWith("ExecuteSimulator(1, 2000, CClTR0 Time=1280; CClExchange", calls[4]);
            Assert.Equal("CloseSimulatorAndChannel(1)", calls[5]);
            // Closing clears the simulator id held in the shared context.
            Assert.Null(CPersistentContext.NativeSimulatorId);
        }

        [Fact]
        public void SavedNegativeModulationKeepsItsActivationWhenLoaded()
        {
            var coupler = Simulator(ESimAction.Open, ESimAction.DoNegativeModulation);
            var saved = new SimClDoNegativeModulation { IsActivated = true };
            saved.NegativeModulation.Time = 500;
            var serializer = new XmlSerializer(typeof(SimClDoNegativeModulation));
            var text = new StringWriter();
            serializer.Serialize(text, saved);
            // The command is saved to XML and loaded back, and the loaded copy is what runs.
            // IsActivated and Time must therefore survive the round trip.
            var loaded = (SimClDoNegativeModulation)serializer.Deserialize(new StringReader(text.ToString()));

            // The scenario is opened first, because an action needs an open scenario.
            Instrument.Run(new CSimCl_OpenSimulator(), coupler, out _);
            var result = Instrument.Run(loaded, coupler, out _);

            Assert.False(result.Failed, result.Result);
            Assert.Contains(coupler.Journal, c => c.ToString() == "AddToSimulator(1, DoNegativeModulation IsActivated=True Time=500)");
        }

        [Fact]
        public void LoadModulationAmplitudeIsSetAtOnce()
        {
            var coupler = Simulator();
            coupler.NfcAntennaAvailable = true;
            var lma = new CSimCl_SetLmaForCardEmulation { HighValue = 2000, LowValue = 2500 };

            // Runs with no simulator actions listed and no scenario opened, and still succeeds.
            var result = Instrument.Run(lma, coupler, out _);

            Assert.False(result.Failed);
            Assert.Equal("SetLmaForCardEmulation(2500, 2500)", coupler.Journal.Last().ToString());
        }

        [Fact]
        public void CardEmulationConfigureClosesWhatIsOpenAndSetsTheNfcLayer()
        {
            // This coupler offers the NFC, simulator and sequencer layers together. Configuring
            // therefore first closes any simulator scenario and any sequence left open.
            var coupler = new CouplerContactless("TCL3", EProtocolInterface.RNfc, EProtocolInterface.ContactlessSimulator,
                EProtocolInterface.ContactlessSequencer) { CardEmulationAvailable = true };
            var configure = new CSimCl_RNFC_Configure { DataRate = EClDataRateTx.NFC_Datarate_212 };

            var result = Instrument.Run(configure, coupler, out _);

            Assert.False(result.Failed);
            var calls = coupler.Journal.Where(c => c.Member != "Timeout").ToList();
            Assert.Equal(new[] { "CloseLastSimulator", "CloseLastSequence", "NfcConfigure" }, calls.Select(c => c.Member));
            // The NFC_Datarate_212 choice reaches the instrument as EClTx212kbps, with card mode
            // and Type A set by the command itself.
            Assert.Equal(new object[] { EClNfcComMode.Card, EClNfcComType.TypeA, EClDataRateTx.EClTx212kbps }, calls[2].Arguments);
            // The same rate is stored in CPersistentContext.
            Assert.Equal(EClDataRateTx.EClTx212kbps, CPersistentContext.NativeNfcConfigureDataRate);
        }

        [Fact]
        public void DclbCommandNeedsTheLicence()
        {
            var coupler = Simulator(ESimAction.Open);
            var init = new CSimCl_HcrInit();

            // The run comes before the licence is added, so it shows the refusal without
            // LICENSE_DCLB. Exists afterwards shows that adding the licence makes the command
            // available.
            var refused = Instrument.Run(init, coupler, out _);
            coupler.GetLicenses().Add(CLicense.LICENSE_DCLB);

            Assert.True(refused.Failed);
            Assert.Contains("not valid for the TCL3 coupler", refused.LastError);
            // The refused command adds nothing to the simulator.
            Assert.DoesNotContain(coupler.Journal, c => c.Member == "AddToSimulator");
            Assert.True(init.Exists(coupler));
        }

        [Fact]
        public void ActionsNeedAnOpenScenarioAndACardEmulationInstrument()
        {
            var coupler = Simulator(ESimAction.Open, ESimAction.TypeB_TR0);
            // Clears the simulator id and the other native values an earlier test may have left in
            // the shared context, so no scenario counts as open.
            CPersistentContext.ResetNativePropertiesValues();

            var result = Instrument.Run(new CSimCl_TR0(), coupler, out var log);
            // Once card emulation is off, even the open command is unavailable.
            coupler.CardEmulationAvailable = false;

            Assert.True(result.Failed);
            Assert.Contains(log, l => l.Contains("Card emulation sequence not open"));
            Assert.False(new CSimCl_OpenSimulator().Exists(coupler));
        }
    }
}
