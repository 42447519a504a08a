/*
 * Runs the utility script commands against simulated couplers, one behaviour per test. Each test
 * checks the instrument calls recorded in the coupler's Journal and the result text. Two tests
 * also check state kept outside the call list: the coupler's configuration parameters and the
 * persistent context. Most tests connect the coupler with Instrument.Connect before running. The
 * stop spy test instead listens on the default MVVM Light messenger for the message the command
 * sends to the host.
 */
using System.IO;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using LanraRa.ScriptCommand;
using LanraRa.ScriptCommand.Miscellaneous;
using LanraRa.ScriptCommand.Miscellaneous.R14443;
using LanraRa.ScriptCommand.R14443;
using MPModel.Messages.Scope;
using MPSDK.Config;
using MPSDK.Coupler;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;
using MPSDK.Scope;
using MPSDK.Test;
using Xunit;

namespace LanraRa.Tests
{
    /// <summary>
    /// The utility commands: remote command, external call, configuration, spy, card detection,
    /// outputs, card type forcing and load modulation measurement.
    /// </summary>
    public class MiscellaneousTests
    {
        [Fact]
        public void RemoteCommandIsSentToTheInstrumentAndItsAnswerChecked()
        {
            var coupler = new CCoupler("TC3") { CouplerNumber = 7 };
            Instrument.Connect(coupler);

            // The CPL token is sent as the coupler number, so RESET CPL goes out as RESET 7. The
            // answer 0 RESET 7 matches the first expected answer but not the second, which fails
            // with CmdResultMismatch.
            var accepted = Instrument.Run(new CRemoteCommand { RemoteCommand = "RESET CPL", ExpectedAnswer = "0 RESET 7" }, coupler, out _);
            var refused = Instrument.Run(new CRemoteCommand { RemoteCommand = "RESET CPL", ExpectedAnswer = "0 RESET 1" }, coupler, out _);

            Assert.Equal("SendCommand(RESET 7)", coupler.Journal.First(c => c.Member == "SendCommand").ToString());
            Assert.False(accepted.Failed);
            Assert.Contains("<---0 RESET 7", accepted.Result);
            Assert.True(refused.Failed);
            Assert.Contains("CmdResultMismatch", refused.Result);
        }

        [Fact]
        public void ExternalCallSendsTheCommandTheLibraryGives()
        {
            var coupler = new CCoupler("TC3") { CouplerNumber = 2 };
            Instrument.Connect(coupler);
            // The command loads the class named by assembly path, namespace and class name, here
            // ExternalLibrary from this test assembly. The command it gives goes out as STEP 3 2,
            // matching the Step of 3 and the coupler number of 2 set here.
            var call = new ExternalCall
            {
                DllPath = typeof(ExternalLibrary).Assembly.Location,
                NameSpace = typeof(ExternalLibrary).Namespace,
                ClassName = nameof(ExternalLibrary),
                Step = 3
            };

            var result = Instrument.Run(call, coupler, out _);

            Assert.False(result.Failed, result.Result);
            Assert.Equal("SendCommand(STEP 3 2)", coupler.Journal.Last().ToString());
            Assert.Contains("<---LanraRa.Tests (ExternalLibrary) - Step: 3", result.Result);
        }

        [Fact]
        public void ConfigurationFileIsAppliedToTheInstrument()
        {
            var coupler = new CCoupler("TC3");
            Instrument.Connect(coupler);
            var file = Path.GetTempFileName();
            // A one-parameter configuration file with group TYPE_A_CONFIG_FWT, parameter TYPE_A
            // and value 77. The 77 must show up as that parameter's ActualValue.
            File.WriteAllText(file, "<Config><Parameter Group=\"TYPE_A_CONFIG_FWT\" Name=\"TYPE_A\" Value=\"77\"/></Config>");

            var result = Instrument.Run(new CLoadConfigCommand { ConfigFilename = file }, coupler, out _);
            // The temporary file is deleted once the command has run, before the assertions.
            File.Delete(file);

            Assert.False(result.Failed, result.Result);
            Assert.Equal(77, coupler.GetConfigInterface(EConfigInterface.TYPE_A_CONFIG_FWT).GetPhysicalParameter(EPhysicalParameter.TYPE_A).ActualValue);
        }

        [Fact]
        public void FrameEqualToTheExpectedAnswerIsSent()
        {
            var coupler = new CCoupler("TC3", EProtocolInterface.R14443_TypeA);
            Instrument.Connect(coupler);
            // HexFrame equals the OutHexFrame sent, and the exchange must succeed and journal the
            // size 16 with the frame.
            var exchange = new CR14443_ExchangeCommand { OutHexFrame = "5000", OutSize = 16, HexFrame = "5000" };

            var result = Instrument.Run(exchange, coupler, out _);

            Assert.False(result.Failed, result.Result);
            Assert.Equal("ExchangeCommand(16, 5000)", coupler.Journal.Last().ToString());
        }

        [Fact]
        public void StopSpyAsksTheHostToStopTheCapture()
        {
            var coupler = new CCoupler("TC3", EScopeInterface.Spy);
            StartStopSpyMessage sent = null;
            var recipient = new object();
            // A fresh object is registered as recipient so that only this test's handler is
            // removed afterwards, leaving the shared default messenger without a handler from this
            // test.
            Messenger.Default.Register<StartStopSpyMessage>(recipient, m => sent = m);

            Instrument.Run(new CStopSpy(), coupler, out _);
            Messenger.Default.Unregister(recipient);

            Assert.False(sent.Start);
        }

        [Fact]
        public void CardDetectionComparesTheStatusWithTheExpectedOne()
        {
            var coupler = new CCoupler("TC3", EProtocolInterface.RCardDetect);
            ((CCardDetector)coupler.GetProtocolInterface(EProtocolInterface.RCardDetect)).Status = ECardStatus.Absent;

            // The simulated detector reports Absent. Expecting Absent passes with Card absent;
            // expecting Present fails with UnknowEMVCardStatus.
            var expectedAbsent = Instrument.Run(new CRCardDetect { CardStatus = ECardStatus.Absent }, coupler, out _);
            var expectedPresent = Instrument.Run(new CRCardDetect { CardStatus = ECardStatus.Present }, coupler, out _);

            Assert.False(expectedAbsent.Failed);
            Assert.Contains("<---Card absent", expectedAbsent.Result);
            Assert.True(expectedPresent.Failed);
            Assert.Contains("UnknowEMVCardStatus", expectedPresent.Result);
        }

        [Fact]
        public void OutputsAreWrittenWithTheLevelsChosen()
        {
            var coupler = new CouplerContactless("TC3", EProtocolInterface.MISC);
            var misc = (CRMisc)coupler.GetProtocolInterface(EProtocolInterface.MISC);
            // Trigger output 2 is listed on the misc interface before the coupler is connected,
            // then configured below with a delay of 25 after transmission.
            misc.ListClTriggerOut = new System.Collections.Generic.List<CClTriggerOutId> { CContactLessEFactory.TRIGGER_OUT_2 };
            Instrument.Connect(coupler);
            var output = new CWriteOutPut { WriteOutPut = CAuxiliarySignalState.GetOutputStatesList[1], State = EPinState.EnumPinStateOn };
            var trigger = new CClTriggerOut { TriggerId = CContactLessEFactory.TRIGGER_OUT_2, TriggerConfig = CContactLessEFactory.TRIG_DELAY_AFTER_TX, TrigDelayAfterTx = 25 };

            Assert.False(Instrument.Run(output, coupler, out _).Failed);
            Assert.False(Instrument.Run(trigger, coupler, out _).Failed);

            // Only WriteOutput calls are compared: the general output write and the contactless
            // trigger write, in run order.
            var calls = coupler.Journal.Where(c => c.Member.StartsWith("WriteOutput")).Select(c => c.ToString()).ToList();
            Assert.Equal(new[] { "WriteOutput(2, 1)", "WriteOutput2Contactless(1, 25)" }, calls);
        }

        [Fact]
        public void ForcedCardTypeIsSelectedWithItsFrameWaitingTime()
        {
            var coupler = new CCoupler("TC3", EProtocolInterface.R14443_TypeA);
            // With TYPE_B_USE_FWT set to 1, the TYPE_B value of 4096 is what the run must pass to
            // SetFrameWaitingTime after selecting type B.
            coupler.GetPhysicalParameter(EPhysicalParameter.TYPE_B_USE_FWT).ActualValue = 1;
            coupler.GetPhysicalParameter(EPhysicalParameter.TYPE_B).ActualValue = 4096;
            Instrument.Connect(coupler);
            var force = new CR14443_ResetParameters();
            force.ClCardType = force.ListCardType.Single(t => t.CardType == EClCardType.TYPE_B);

            var result = Instrument.Run(force, coupler, out _);

            Assert.False(result.Failed, result.Result);
            var calls = coupler.Journal.Where(c => c.Member != "Timeout").ToList();
            // Selection, frame waiting time and protocol error management must come in this order.
            // The chosen type's name must also be stored in CPersistentContext.
            Assert.Equal(new[] { "SelectCardType", "SetFrameWaitingTime", "ProtocolErrorManagement" }, calls.Select(c => c.Member));
            Assert.Equal(new object[] { EClCardType.TYPE_B }, calls[0].Arguments);
            Assert.Equal(new object[] { 4096 }, calls[1].Arguments);
            Assert.Equal(EClCardType.TYPE_B.Name(), CPersistentContext.NativeLastClTypeVar);
        }

        [Fact]
        public void LoadModulationAmplitudeIsMeasuredAndLogged()
        {
            var coupler = new CCoupler("TC3", ETestInterface.LoadModulationAmplitude);
            var test = (CLoadModulationAmplitudeTest)coupler.GetTestInterface(ETestInterface.LoadModulationAmplitude);
            test.Measure = new MPSDK.MPCom.CLMAMeasurementResult { Average = 1200, Minimum = 1100, Maximum = 1300, MaximumAmplitude = 2500 };

            // Start begins the measurement. Reading it journals LMAGetMeasure then LMAStopMeasure,
            // and the result prints each figure with space-grouped thousands, as 1 200 mV and 2
            // 500 mVpp.
            Instrument.Run(new CLoadModulationAmplitudeStart(), coupler, out _);
            var result = Instrument.Run(new CLoadModulationAmplitude(), coupler, out _);

            Assert.Equal(new[] { "LMAStartMeasure", "LMAGetMeasure", "LMAStopMeasure" }, coupler.Journal.Where(c => c.Member.StartsWith("LMA")).Select(c => c.Member));
            Assert.Contains("Avg =1 200 mV", result.Result);
            Assert.Contains("Max Amplitude =2 500 mVpp", result.Result);
        }
    }
}
