/*
 * Drives the measurement script commands through Instrument.Run against simulated couplers and
 * checks three things: the calls each command leaves in the coupler's Journal, the text of its
 * result, and its log or chart where it makes one. Each test builds a coupler with only the scope,
 * test or protocol interfaces it needs and seeds the simulated reading on that interface. It then
 * runs commands in script order: arm or select first, then read. Most tests drop Timeout entries
 * so the expected call lists hold only instrument operations, but the contactless data rate test
 * keeps them to check the timeout each command sets.
 */
using System.Linq;
using LanraRa.ScriptCommand.Measurement;
using LanraRa.ScriptCommand.Measurement.SpyTcl3;
using MPSDK.Coupler;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;
using MPSDK.Scope;
using MPSDK.Scope.Burst;
using MPSDK.Scope.MeasurementResult;
using MPSDK.SmartCard;
using MPSDK.Test;
using MPSDK.Test.RfFieldMeasurement;
using MPSDK.Tools;
using Xunit;

namespace LanraRa.Tests
{
    /// <summary>
    /// The measurement commands: current and voltage on the contacts, and the analog measurements
    /// of a contactless lower tester.
    /// </summary>
    public class MeasurementTests
    {
        /// <summary>
        /// A series is armed by CCurrentMeasureStart and read by CCurrentMeasure. A second read
        /// straight after the first must report no result instead of repeating the series.
        /// </summary>
        [Fact]
        public void CurrentSeriesIsArmedWithTheUsersSettingsAndChartedWhenRead()
        {
            // The simulated current interface returns the Current set below for every sample, so
            // the chart must hold 20 copies of 4200.
            var coupler = new CCoupler("TC3", EScopeInterface.CurrentMeasure);
            ((CLowFreqMeasureCurrent)coupler.GetScopeInterface(EScopeInterface.CurrentMeasure)).Current = 4200;
            var start = new CCurrentMeasureStart
            {
                SelectedPin = EPin.C7, CurrentRange = ECurrentRange.Range_1mA, MeasureTrigger = CMeasureTrigger.BEGINNING_CHAR_ICC,
                StartingChar = 3, DelayUs = 100, NbSamples = 20, PeriodUs = 10
            };
            // The chart dictionary is static and shared between tests, so it is cleared first and
            // the lookup below can only find the chart this run draws.
            CStaticGrapheLoad.m_graphes = null;

            Instrument.Run(start, coupler, out _);
            var read = Instrument.Run(new CCurrentMeasure(), coupler, out _);
            var again = Instrument.Run(new CCurrentMeasure(), coupler, out _);

            // The third StartMeasure argument is the trigger word the command builds from
            // MeasureTrigger and StartingChar. With a character trigger and starting character 3
            // the test pins it at 0x2003, while the pin, range, delay, sample count and period
            // pass through unchanged.
            var armed = coupler.Journal.First(c => c.Member == "StartMeasure");
            Assert.Equal(new object[] { EPin.C7, ECurrentRange.Range_1mA, 0x2003u, 100, 20, 10 }, armed.Arguments);
            Assert.False(read.Failed, read.Result);
            // Reading the series charts it under the name Current measure, in nanoamps, one point
            // per sample.
            var graph = CStaticGrapheLoad.m_graphes["Current measure"];
            Assert.Equal("nA", graph.Unit);
            Assert.Equal(Enumerable.Repeat(4200, 20), graph.Values);
            Assert.Contains("<---No result", again.Result);
        }

        /// <summary>
        /// StartingChar is set while the trigger is a character one, then the trigger is switched
        /// to immediate. The trigger word must be the plain 0x1000, so the leftover 3 is not
        /// carried into it.
        /// </summary>
        [Fact]
        public void StartingCharacterLeftFromACharacterTriggerIsNotAddedToAnother()
        {
            var coupler = new CCoupler("TC3", EScopeInterface.CurrentMeasure);
            var start = new CCurrentMeasureStart { MeasureTrigger = CMeasureTrigger.BEGINNING_CHAR_ICC, StartingChar = 3 };
            start.MeasureTrigger = CMeasureTrigger.IMMEDIATE;

            Instrument.Run(start, coupler, out _);

            Assert.Equal(0x1000u, coupler.Journal.First(c => c.Member == "StartMeasure").Arguments[2]);
        }

        [Fact]
        public void CurrentIsMeasuredOnOnePin()
        {
            var coupler = new CCoupler("TC3", EScopeInterface.CurrentMeasure);
            ((CLowFreqMeasureCurrent)coupler.GetScopeInterface(EScopeInterface.CurrentMeasure)).Current = 1234567;

            // The journaled call carries the pin, the default Range_1mA and the 16 samples. The
            // result groups thousands with spaces, so 1234567 prints as 1 234 567 nA.
            var result = Instrument.Run(new CCurrentMeasureOnePin { SelectedPin = EPin.C1, NbSamples = 16 }, coupler, out _);

            Assert.Equal(new object[] { EPin.C1, ECurrentRange.Range_1mA, 16 }, coupler.Journal.Last().Arguments);
            Assert.Contains("<---Current average measure: 1 234 567 nA", result.Result);
        }

        [Fact]
        public void IccMonitorGivesTheMaximumWhenRead()
        {
            var coupler = new CCoupler("TC3", EScopeInterface.CurrentMeasure);
            ((CLowFreqMeasureCurrent)coupler.GetScopeInterface(EScopeInterface.CurrentMeasure)).Current = 52000;

            // The first command starts monitoring with the range given and returns no result. The
            // second only reads; its CurrentRange is left unset, so its call carries the default
            // Range_uA, and it reports the seeded 52000 nA as the maximum.
            var measure = Instrument.Run(new CIccMonitor { CurrentRange = ECurrentRange.Range_1mA }, coupler, out _);
            var read = Instrument.Run(new CIccMonitor { IccMonitorType = EIccMonitorType.Read }, coupler, out _);

            var calls = coupler.Journal.Where(c => c.Member == "IccMonitor").Select(c => c.ToString());
            Assert.Equal(new[] { "IccMonitor(Measure, Range_1mA)", "IccMonitor(Read, Range_uA)" }, calls);
            Assert.False(measure.HasResult);
            Assert.Contains("<---Icc max: 52 000 nA", read.Result);
        }

        [Fact]
        public void VoltageIsMeasuredAsASeriesAndOnOnePin()
        {
            var coupler = new CCoupler("TC3", EScopeInterface.LowFreqMeasureVoltage);
            ((CLowFreqMeasureVoltage)coupler.GetScopeInterface(EScopeInterface.LowFreqMeasureVoltage)).Voltage = 3300;
            // The immediate trigger gives the same 0x1000 word as in the current tests, which
            // appears in the StartMeasure call below in decimal as 4096.
            var start = new CVoltageMeasureStart { SelectedPin = EPin.C1, MeasureTrigger = CMeasureTrigger.IMMEDIATE, NbSamples = 1, PeriodUs = 20 };

            Instrument.Run(start, coupler, out _);
            var series = Instrument.Run(new CVoltageMeasure(), coupler, out _);
            var onePin = Instrument.Run(new CVoltageMeasureOnePin { SelectedPin = EPin.C3 }, coupler, out _);

            // Once Timeout calls are dropped, only the start, the read of the armed series and the
            // single-pin read remain, in that order.
            var calls = coupler.Journal.Where(c => c.Member != "Timeout").Select(c => c.ToString());
            Assert.Equal(new[] { "StartMeasure(C1, 4096, 0, 1, 20)", "GetMeasurements(0, 1000)", "GetVoltage(C3)" }, calls);
            Assert.Contains("<---3300 mV", series.Result);
            Assert.Contains("<---Voltage measure: 3 300 mV", onePin.Result);
        }

        [Fact]
        public void AnalogMeasurementIsMadeOnTheCardResponseOnceAnalogInIsSelected()
        {
            var coupler = new CouplerContactless("TCL3", EProtocolInterface.A, EScopeInterface.One);
            coupler.RfGenerationFeatureSupported.RxExternSupported = true;
            ((TCL3BurstClMeasure)coupler.GetScopeInterface(EScopeInterface.One)).AnalogueValue = 12.5;
            var measure = new AdvancedAnalogMeasurement { SelectedCardType = EClCardType.TYPE_B, SelectedDataRate = EClDataRateRx.EClRx212kbps, ShowSignalEnabled = false };

            // The same command is run twice. Before SelectExternalReception it fails with External
            // Rx channel is not selected; after it the measurement goes through.
            var refused = Instrument.Run(measure, coupler, out _);
            Instrument.Run(new SelectExternalReception { SeparatedRx = ESeparatedRx.EnumESeparatedRxAnalogInRxOut, Adrx = true }, coupler, out _);
            var measured = Instrument.Run(measure, coupler, out var log);

            Assert.True(refused.Failed);
            Assert.Contains("External Rx channel is not selected", refused.Result);
            // Selecting analog-in for separated reception must journal ActivateSeparatedRx(1) then
            // AdjustRxChannel(), and these are the only calls whose names contain Rx.
            Assert.Equal(new[] { "ActivateSeparatedRx(1)", "AdjustRxChannel()" },
                coupler.Journal.Where(c => c.Member.Contains("Rx")).Select(c => c.ToString()));
            var call = coupler.Journal.Last(c => c.Member == "PerformAnalogueMeasurement");
            // Only the first four arguments are checked: the load modulation amplitude kind, then
            // the card type, the data rate and the ShowSignalEnabled flag as set on the command.
            Assert.Equal(new object[] { EAdvancedAnalogMeasurement.LoadModulationAmplitude, EClCardType.TYPE_B, EClDataRateRx.EClRx212kbps, false }, call.Arguments.Take(4));
            Assert.False(measured.Failed, measured.Result);
            Assert.Contains("<---Load modulation amplitude = 12.5", measured.Result);
            Assert.Contains("Get Load modulation amplitude for TYPE_B at 212 kbit/s", log);
        }

        [Fact]
        public void SpySettingsReachTheLowerTester()
        {
            // Advanced triggers, selectable analog-in impedance and advanced analog measurement
            // are all switched on, and each of the five spy commands below must then succeed.
            var coupler = new CouplerContactless("TCL3", EProtocolInterface.A, EProtocolInterface.MISC, EScopeInterface.BurstClMeasure)
            {
                IsAdvancedTriggersAvailable = true, AnalogInImpedanceSelectable = true
            };
            coupler.MeasurementFeatureSupported.AdvancedAnalogMeasurementAvailable = true;
            var trigger = new AdvancedSpyTrigger { SelectedTrigger = ERfMeasureTrigger.OtherCardStart };
            // The delay is set as 250 and must reach the instrument configuration as 250000, a
            // factor of 1000.
            trigger.TriggerDelay.Value = 250;

            Assert.False(Instrument.Run(trigger, coupler, out _).Failed);
            Assert.False(Instrument.Run(new SelectInputImpedance { SelectedInputImpedance = EAnalogInImpedance.Mohm1 }, coupler, out _).Failed);
            Assert.False(Instrument.Run(new SelectVoltRange(), coupler, out _).Failed);
            Assert.False(Instrument.Run(new StartVpStepMeasurement { StepMv = 200 }, coupler, out _).Failed);
            Assert.False(Instrument.Run(new StopVpStepMeasurement(), coupler, out _).Failed);

            var calls = coupler.Journal.Where(c => c.Member != "Timeout").ToList();
            // The trigger command sends one burst configuration object, checked field by field.
            // Each remaining command journals a single call in run order, and SelectVoltRange left
            // at its default selects Range1V.
            var config = (CBurstClConfig)calls[0].Arguments[0];
            Assert.True(config.Enabled);
            Assert.Equal(ERfMeasureTrigger.OtherCardStart, config.GlobalConfig.RfTrigger);
            Assert.Equal(250000, config.GlobalConfig.Delay);
            Assert.Equal(new[] { "SelectInputImpedanceAnalogIn(Mohm1)", "SelectRange(" + EVoltRange.Range1V + ")", "StartVpStepMeasurement(200)", "StopVpStepMeasurement()" },
                calls.Skip(1).Select(c => c.ToString()));
        }

        [Fact]
        public void DataRateVovAndVdcAreMeasuredAndLogged()
        {
            // The three feature flags offer data rate, Vov and Vdc on this coupler. The rate and
            // Vdc are seeded on the burst interface and Vov on the RF field test interface.
            var coupler = new CouplerContactless("TCL3", EScopeInterface.BurstClMeasure, ETestInterface.TestRfFieldMeasurement);
            coupler.MeasurementFeatureSupported.PiccDataRateMeasurementAvailable = true;
            coupler.MeasurementFeatureSupported.VovMeasurementAvalaible = true;
            coupler.MeasurementFeatureSupported.VdcMeasurementAvalaible = true;
            var lowerTester = (TCL3BurstClMeasure)coupler.GetScopeInterface(EScopeInterface.BurstClMeasure);
            lowerTester.DataRate = 105940;
            lowerTester.VdcIn = 2750;
            ((CRfFieldMeasurement)coupler.GetTestInterface(ETestInterface.TestRfFieldMeasurement)).Vov = 1800;

            var dataRate = Instrument.Run(new GetPiccDataRate { ClCardType = CContactLessEFactory.TYPE_Felica }, coupler, out _);
            var vov = Instrument.Run(new GetVov { Duration = 5000 }, coupler, out _);
            var vdc = Instrument.Run(new GetVdcIn { Duration = 20 }, coupler, out _);

            // Timeouts are kept here because each command sets one just before its call: 1000 for
            // the data rate and Vdc, and 6000 for Vov with its duration of 5000.
            Assert.Equal(new[] { "Timeout(1000)", "GetDataRate(FELICA)", "Timeout(6000)", "GetVovMeasurement(5000)", "Timeout(1000)", "GetVdcIn(20)" },
                coupler.Journal.Select(c => c.ToString()));
            // The rate of 105940 is shown in kbit/s to one decimal as 105.9. Both voltage results
            // are asserted with the label Vdc.
            Assert.Contains("<---Data rate = 105.9 kbit/s", dataRate.Result);
            Assert.Contains("<---Vdc = 1800 mV", vov.Result);
            Assert.Contains("<---Vdc = 2750 mV", vdc.Result);
        }

        [Fact]
        public void ContactlessMeasurementsAreRefusedWhereNotOffered()
        {
            var contactless = new CouplerContactless("TCL3", EScopeInterface.BurstClMeasure);
            contactless.MeasurementFeatureSupported.AdvancedAnalogMeasurementAvailable = true;
            var contact = new CCoupler("TC3", EScopeInterface.BurstClMeasure);

            // Each of the four commands is run on a coupler that lacks what it needs, and each
            // must fail with its own message naming the coupler or the missing ability.
            var vov = Instrument.Run(new GetVov(), contactless, out _);
            var range = Instrument.Run(new SelectVoltRange(), contactless, out _);
            var monitoring = Instrument.Run(new StartVpStepMeasurement(), new CCoupler("TC3"), out _);
            var dataRate = Instrument.Run(new GetPiccDataRate(), contact, out _);

            Assert.Contains("not valid for the TCL3 coupler", vov.Result);
            Assert.Contains("This coupler is not able to perform an analog measurement", range.Result);
            Assert.Contains("Command Start Voltage Monitoring not valid for the TC3 coupler", monitoring.Result);
            Assert.Contains("not valid for the TC3 coupler", dataRate.Result);
            Assert.True(vov.Failed && range.Failed && monitoring.Failed && dataRate.Failed);
        }
    }
}
