/*
 * Exercises NFC script commands against a simulated contactless coupler; Reader sets the target's
 * identity (NFCID1, SENS_RES, SEL_RES, NFCID2, PAD) and the frame an initiator sends it. Each test
 * runs steps through Run, which asserts success. It then compares the coupler's Journal, narrowed
 * by Calls to chosen member names in their recorded order, with the expected instrument calls and
 * arguments. Some tests also read values the steps leave in CPersistentContext: the Tx data rate
 * of the last configuration and the NFCID2 learnt from polling.
 */
using System.Linq;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.RNFC;
using MPSDK.Config;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.MPCom.Enumeration.ContactLess.NFC;
using MPSDK.Protocol;
using Xunit;

namespace LanraRa.Tests
{
    /// <summary>
    /// NFC (ISO 18092): the instrument's settings, the passive initiator requests at 106 and at
    /// 212/424 kbit/s, NFC-DEP and the instrument acting as active target.
    /// </summary>
    public class NfcTests
    {
        /// <summary>
        /// The NFCID2 the simulated target returns on polling. Expected ATR_RES, NFCID3 and wake-up
        /// arguments are built from it.
        /// </summary>
        private const string Nfcid2 = "01FE010203040506";

        private static CouplerContactless Reader()
        {
            // Active mode and card emulation are switched on here, and the FeliCa duty cycle and
            // bit coding just below, before any test runs steps that use them.
            var coupler = new CouplerContactless("TCL2", EProtocolInterface.R14443_TypeA, EProtocolInterface.RNfc, EProtocolInterface.RFeliCa)
            {
                ActiveModeAvailable = true,
                CardEmulationAvailable = true,
                Tcl2Based = true
            };
            coupler.ProtocolFeliCaFeatureSupported.FeliCaDutyCycleAndBitCodingProgrammable = true;
            var target = (CRNfc)coupler.GetProtocolInterface(EProtocolInterface.RNfc);
            target.Nfcid1 = "08A1B2C3";
            target.SensRes = "0400";
            target.SelRes = "40";
            target.Nfcid2 = Nfcid2;
            target.Pad = "C0C1C2C3C4C5C6C7";
            // This is the frame the target receives when waiting as target; the active-target test
            // sees it as 06-D4-04-00.
            target.InitiatorFrame = "06D40400";
            Instrument.Connect(coupler);
            return coupler;
        }

        private static string Run(IScriptCommand command, CouplerContactless coupler)
        {
            var result = Instrument.Run(command, coupler, out _);
            Assert.False(result.Failed, result.Result);
            return result.Result;
        }

        private static string[] Calls(CouplerContactless coupler, params string[] members)
        {
            // Entries whose member is not listed are dropped, and the order of the rest is kept.
            return coupler.Journal.Where(c => members.Contains(c.Member)).Select(c => c.ToString()).ToArray();
        }

        [Fact]
        public void SettingsReachTheInstrument()
        {
            var coupler = Reader();

            // No Mode is set, and the call carries NfcPassiveInitiator. The 212 kbit/s Tx rate is
            // also kept in CPersistentContext, as checked at the end.
            Run(new CRNFC_Configure { Type = EClNfcComType.Initiator, DataRate = EClDataRateTx.NFC_Datarate_212 }, coupler);
            Run(new CRNFC_DelayRfOff { Delay = 1356 }, coupler);
            // A single rate is chosen, and the call carries the same 424 kbit/s value for both Tx
            // and Rx.
            Run(new CRNFC_SelectDataRate { DataRate = EClDataRateTx.NFC_Datarate_424 }, coupler);

            Assert.Equal(new[]
            {
                "NfcConfigure(" + EClNfcComMode.NfcPassiveInitiator + ", " + EClNfcComType.Initiator + ", " + EClDataRateTx.NFC_Datarate_212 + ")",
                "DelayRfSwitchedOff(1356)",
                "SelectDataRate(" + EClDataRateTx.NFC_Datarate_424 + ", " + EClDataRateRx.NFC_Datarate_424 + ")"
            }, Calls(coupler, "NfcConfigure", "DelayRfSwitchedOff", "SelectDataRate"));
            Assert.Equal(EClDataRateTx.NFC_Datarate_212, LanraRa.CPersistentContext.NativeNfcConfigureDataRate);
        }

        [Fact]
        public void CollisionAvoidanceSwitchesTheFieldOnAndAdjustsTheRxChannelInActiveMode()
        {
            var coupler = Reader();
            // Puts the NFC mode physical parameter in Active. In the journal, each collision
            // avoidance is then followed by AdjustRxChannel.
            coupler.GetConfigInterface(EConfigInterface.CONFIG_ID_FU).GetPhysicalParameter(EPhysicalParameter.PHYSICAL_PARAM_NFC_MODE).ActualValue = (int)NfcMode.Active;

            // The coupler's maximum field level, 90 percent, is the value the step created from
            // the editor ends up sending.
            coupler.RfGenerationFeatureSupported.MaximumRfFieldValuePercentSupported = 90;
            var fromEditor = new CRNFC_CollisionAvoidance();
            // Fetching the properties as an editor would, without ever setting RfFieldValue,
            // leaves this step sending 90 rather than a value the user typed.
            fromEditor.GetProperties().ToList();
            fromEditor.Mode = CRNFC_CollisionAvoidance.ERfFieldMode.Percent;

            Run(new CRNFC_CollisionAvoidance { Mode = CRNFC_CollisionAvoidance.ERfFieldMode.Percent, RfFieldValue = 80 }, coupler);
            Run(fromEditor, coupler);

            // The first step sends the 80 given, and the editor-made one sends the 90 maximum;
            // each is followed by AdjustRxChannel.
            Assert.Equal(new[] { "PerformRfCollisionAvoidance(1, 80)", "AdjustRxChannel()", "PerformRfCollisionAvoidance(1, 90)", "AdjustRxChannel()" },
                Calls(coupler, "PerformRfCollisionAvoidance", "AdjustRxChannel"));
        }

        [Fact]
        public void PassiveRequestsAt106SelectTheTarget()
        {
            var coupler = Reader();

            Assert.Equal("<---0400", Run(new CRNFC_All(), coupler));
            Assert.Equal("<---SENS_RES: 0400", Run(new CRNFC_Sens(), coupler));
            Assert.Equal("<--- NFCID1 length: 4\r\n<--- NFCID1: 08A1B2C3\r\n<--- SEL_RES: 40".Replace("\r\n", System.Environment.NewLine), Run(new CRNFC_Sdd(), coupler));
            // SEL_RES configured as hex 40 is reported in decimal, as 64. SelReq receives the
            // frame together with its length in bytes, 4.
            Assert.Equal("<--- SEL_RES: 64", Run(new CRNFC_Sel { HexFrame = "08A1B2C3" }, coupler));
            Run(new CRNFC_Slp(), coupler);

            Assert.Equal(new[] { "AllReq()", "SensReq()", "SddReq()", "SelReq(08A1B2C3, 4)", "SlpReq()" }, Calls(coupler, "AllReq", "SensReq", "SddReq", "SelReq", "SlpReq"));
        }

        [Fact]
        public void PollingAt212KeepsTheNfcid2AndNfcFSettingsReachTheInstrument()
        {
            var coupler = Reader();

            // SystemCode 0x12FC reaches the instrument in decimal as 4860, and the step reports it
            // back in hex as 12FC.
            var poll = Run(new CRNFC_PollReq { SystemCode = 0x12FC, Rc = 1, Tsn = 3 }, coupler);
            // Only the preamble duration is set; it is the last value, 64, in the
            // FrameFelicaOption call.
            Run(new CRNFC_FrameFelicaOption { PreambleDuration = 64 }, coupler);
            Run(new NfcFBitCoding { Reverse = true }, coupler);
            Run(new NfcFDutyCycle { FirstPart = 64, SecondPart = 64 }, coupler);

            Assert.Contains("<--- NFCID2: " + Nfcid2, poll);
            Assert.Contains("<--- Request Data: 12FC", poll);
            Assert.Equal(Nfcid2, LanraRa.CPersistentContext.NativeNfcId2);
            Assert.Equal(new[] { "PollReq(4860, 1, 3)", "FrameFelicaOption(1 1 1 64)", "ReverseFeliCaBitCoding(True)", "SetFeliCaDutyCycle(64, 64)" },
                Calls(coupler, "PollReq", "FrameFelicaOption", "ReverseFeliCaBitCoding", "SetFeliCaDutyCycle"));
        }

        [Fact]
        public void NfcDepRequestsFollowTheAttributeRequest()
        {
            var coupler = Reader();
            // Polling first sets the NFCID2 in CPersistentContext, and the ATR, NFCID3 and wake-up
            // requests below are built from it.
            Run(new CRNFC_PollReq(), coupler);

            // The ATR request sends the NFCID2 followed by eight zero hex digits, 14 bytes in all,
            // then the command's last byte, 32. NFCID3 is the NFCID2 plus 0000.
            var atr = Run(new CRNFC_AtrReq { AttribCommand = "00000032" }, coupler);
            // With DRI 1 and DSI 1 the call carries 09. BitRate 3 and SizeLenght 3 give 03.
            Run(new CRNFC_PslReq { DRI = 1, DSI = 1, BitRate = "3", SizeLenght = "3" }, coupler);
            // The answer D40600 matches the expected pattern D4xx00, while the later run expecting
            // D50700 reports UnexpectedValue.
            var dep = Run(new CRNFC_DataExchangeProtocol { HexFrame = "D40600", OutHexFrame = "D4xx00", OutSize = 3 }, coupler);
            var data = Run(new CRNFC_ExchangeNfcData { HexFrame = "0102" }, coupler);
            Run(new CRNFC_DslReq(), coupler);
            Run(new CRNFC_RslReq(), coupler);
            Run(new CRNFC_WakeUpReq(), coupler);
            var unexpected = Instrument.Run(new CRNFC_DataExchangeProtocol { HexFrame = "D40600", OutHexFrame = "D50700", OutSize = 3 }, coupler, out _);

            Assert.Contains("<--- ATR_RES: " + Nfcid2 + "0000000000" + "0E32", atr);
            Assert.Contains("   |-> NFCID3: " + Nfcid2 + "0000", atr);
            Assert.Contains("<--- Data: D40600", dep);
            Assert.Contains("<--- Data: 0102", data);
            Assert.Contains("UnexpectedValue", unexpected.Result);
            Assert.Equal(new[]
            {
                "AtrReq(14, " + Nfcid2 + "000000000032)",
                "PslReq(09, 03)",
                "DepReq(D40600, 3)",
                "ExchangeNfcData(0102, 2)",
                "DslReq()",
                "RslReq()",
                "WakeUpReq(" + Nfcid2 + "0000)"
            }, Calls(coupler, "AtrReq", "PslReq", "DepReq", "ExchangeNfcData", "DslReq", "RslReq", "WakeUpReq").Take(7));
        }

        [Fact]
        public void ActiveTargetReceivesTheInitiatorsFrameAndAnswers()
        {
            var coupler = Reader();
            // Configures the instrument as a target at 424 kbit/s with the active initiator mode,
            // which the wait steps require.
            Run(new CRNFC_Configure { Mode = EClNfcComMode.NfcActiveInitiator, Type = EClNfcComType.Target, DataRate = EClDataRateTx.NFC_Datarate_424 }, coupler);

            var received = Run(new CRNFC_WaitAndGetFrameAsTarget { WaitingTime = 8000 }, coupler);
            Run(new CRNFC_SendFrameAsTarget { HexFrame = "07d50500" }, coupler);
            var exchanged = Run(new CRNFC_WaitAndSendFrame { WaitingTime = 2000, HexFrame = "07d50500" }, coupler);

            Assert.Equal("<--- Received frame: 06-D4-04-00", received);
            // Waiting and sending reports the same received frame as the plain wait did.
            Assert.Equal(received, exchanged);
            // Each wait is preceded by a timeout 5000 ms above its waiting time: 8000 gives 13000
            // and 2000 gives 10000. The frame is sent with its length 4 and in upper case.
            Assert.Equal(new[]
            {
                "Timeout(13000)",
                "WaitAndGetFrameAsTarget(8000)",
                "SendFrameAsTarget(4, 07D50500)",
                "Timeout(10000)",
                "WaitAndGetFrameAsTarget(2000)",
                "SendFrameAsTarget(4, 07D50500)"
            }, Calls(coupler, "Timeout", "WaitAndGetFrameAsTarget", "SendFrameAsTarget").Where(c => c != "Timeout(1000)"));
        }

        [Fact]
        public void WaitingAsTargetNeedsTheActiveTargetSettingAndRequestsNeedTheNfcLayer()
        {
            var coupler = Reader();
            // The default configuration is not an active target, so the wait below is refused.
            Run(new CRNFC_Configure(), coupler);
            var typeAOnly = new CouplerContactless("TCL2", EProtocolInterface.R14443_TypeA);

            var result = Instrument.Run(new CRNFC_WaitAndGetFrameAsTarget(), coupler, out _);

            Assert.Equal("ERR: Simulator must be configured as Active Target.", result.Result);
            // The refusal happens before any wait call reaches the instrument.
            Assert.Empty(Calls(coupler, "WaitAndGetFrameAsTarget"));
            Assert.Contains("not valid for the TCL2 coupler", Instrument.Run(new CRNFC_Sens(), typeAOnly, out _).Result);
        }
    }
}
