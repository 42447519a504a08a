/*
 * Runs ISO 15693 commands on a simulated TCL2 reader and checks the journalled calls, the result
 * text and the handling of card errors. Reader turns on the reader's high-level commands and gives
 * the simulated card a fixed UID. Run wraps Instrument.Run and fails the test on any failed step,
 * so tests that expect a failure call Instrument.Run directly. Expected values accept 'x' as any
 * hex digit, as the inventory test shows.
 */
using System.Linq;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ScriptCommand.R15693;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration.ContactLess.Vicinity;
using MPSDK.Protocol;
using Xunit;

namespace LanraRa.Tests
{
    /// <summary>
    /// ISO 15693 vicinity cards: the reader's settings, raw exchanges and the commands the
    /// instrument sends itself, with the card's error codes.
    /// </summary>
    public class Iso15693Tests
    {
        private const string Uid = "E004010012345678";

        private static CouplerContactless Reader()
        {
            var coupler = new CouplerContactless("TCL2", EProtocolInterface.R14443_TypeA, EProtocolInterface.R15693);
            // Turned on so the reader offers the commands the instrument sends itself, such as
            // Inventory.
            coupler.ProtocolVicinityFeatureSupported.HighLevelCommands = true;
            ((CR15693)coupler.GetProtocolInterface(EProtocolInterface.R15693)).Uid = Uid;
            Instrument.Connect(coupler);
            return coupler;
        }

        private static string Run(LanraRa.ScriptCommand.Interfaces.IScriptCommand command, CouplerContactless coupler)
        {
            var result = Instrument.Run(command, coupler, out _);
            Assert.False(result.Failed, result.Result);
            return result.Result;
        }

        [Fact]
        public void ConfigurationReachesTheReader()
        {
            var coupler = Reader();
            var configure = new CR15693_Configure { SubCarrier = EClVccSubCarrier.eTWO_SUBCARRIERS, DataRateRx = EClVccDataRateRx.eDATA_RATE };
            // The first property field is the coding-mode combo box. Its PossibleValues map
            // display labels to enum values, so the label selects the value.
            var codingModes = ((ComboBoxPropertyField)configure.GetProperties().First()).PossibleValues;
            configure.CodingMode = (EClVccCodingMode)codingModes["1 out of 256 (1.65 kbit/s)"];

            Instrument.Run(configure, coupler, out var log);

            // The reader receives coding mode, receive data rate and subcarrier, in that order.
            Assert.Equal(new object[] { EClVccCodingMode.eVCD_ONE_OUTOF_256, EClVccDataRateRx.eDATA_RATE, EClVccSubCarrier.eTWO_SUBCARRIERS }, coupler.Journal.Last().Arguments);
            Assert.Contains(log, line => line.StartsWith("Coding Mode: 1 out of 256 (1.65 kbit/s)"));
            Assert.Contains(log, line => line.StartsWith("Data Rate Rx: Low (6.67 kbit/s)"));
            // Coding mode and data rate are logged by label, the subcarrier by its enum name.
            Assert.Contains("Sub Carrier: eTWO_SUBCARRIERS", log);
        }

        [Fact]
        public void ExchangeSendsTheFrameAndChecksTheAnswer()
        {
            var coupler = Reader();
            var exchange = new CR15693_ExchangeCmd { HexFrame = "022B" };
            // With OutSize 2, "00xx" expects a reply starting with 00. The reply 022B does not
            // start that way, so this check fails.
            var mismatch = new CR15693_ExchangeCmd { HexFrame = "022B", OutHexFrame = "00xx", OutSize = 2 };

            var result = Run(exchange, coupler);

            // The frame goes out with its length in bytes, 2 for "022B".
            Assert.Equal("VicinityExchangeCmd(022B, 2)", coupler.Journal.Last().ToString());
            Assert.Contains("<--- Data: 022B", result);
            Assert.Contains("MPM_VICC_TRANSCEIVE_RESPONSE_NOT_EXPECTED", Instrument.Run(mismatch, coupler, out _).Result);
        }

        [Fact]
        public void InventoryLogsTheUidAndChecksIt()
        {
            var coupler = Reader();
            // ExpectedUid is matched against E004010012345678 digit by digit, with each 'x'
            // accepting any digit. The other card's prefix E0070000 differs, so that inventory
            // fails.
            var inventory = new CR15693_Inventory { NbSlot = EVicinityNumberOfSlots.Sixteen, SendAfi = true, Afi = "07", MaskLen = 4, MaskValue = "8", ExpectedUid = "E0040100xxxxxxxx" };
            var otherCard = new CR15693_Inventory { ExpectedUid = "E0070000xxxxxxxx" };

            var result = Run(inventory, coupler);

            // AFI "07" is passed as the number 7, followed by the mask length 4 and the mask "8".
            Assert.Equal("Inventory(Sixteen, True, 7, 4, 8)", coupler.Journal.Last().ToString());
            Assert.Contains("<---UID = " + Uid, result);
            Assert.Contains("MPM_VICC_TRANSCEIVE_RESPONSE_NOT_EXPECTED", Instrument.Run(otherCard, coupler, out _).Result);
        }

        [Fact]
        public void ResetToReadyAndStayQuietReachTheCard()
        {
            var coupler = Reader();

            var reset = Run(new CR15693_ResetToReady { SelectFlag = true }, coupler);
            Run(new CR15693_StayQuiet { AddressFlag = true }, coupler);

            Assert.Equal("<---Flags = 00", reset);
            var calls = coupler.Journal.Where(c => c.Member == "ResetToReady" || c.Member == "StayQuiet").Select(c => c.ToString());
            // SelectFlag reaches ResetToReady as its first argument, while StayQuiet takes no
            // arguments.
            Assert.Equal(new[] { "ResetToReady(True, False, False)", "StayQuiet()" }, calls);
        }

        [Fact]
        public void BlocksAreReadWithTheirSecurityStatusAndChecked()
        {
            var coupler = Reader();
            // Block 2 plus one additional block reads two 4-byte blocks, or 16 hex digits of data.
            // With OptionFlag set, the expected status "0000" holds one byte per block.
            var read = new CR15693_ReadMultipleBlock { BlockNumber = 2, AdditionalBlocks = 1, OptionFlag = true, ExpectedData = "0000000000000000", ExpectedBss = "0000" };
            var extended = new CR15693_ReadMultipleBlock { BlockNumber = 300, AdditionalBlocks = 0, ExpectedData = "00000001" };

            var result = Run(read, coupler);
            var mismatch = Instrument.Run(extended, coupler, out _);

            Assert.Contains("<---Block Security Status = 00, Data = 00000000", result);
            Assert.Equal("ReadMultipleBlock(2, 1, False, False, True)", coupler.Journal.First(c => c.Member == "ReadMultipleBlock").ToString());
            // Block 300, beyond what a one-byte block number holds, goes out as
            // ExtendedReadMultipleBlock. Its data read as zeros, not 00000001.
            Assert.Equal("ExtendedReadMultipleBlock(300, 0, False, False, False)", coupler.Journal.Last(c => c.Member.EndsWith("ReadMultipleBlock")).ToString());
            Assert.Contains("ResponseIsNotConform", mismatch.Result);
        }

        [Fact]
        public void LockedBlockReportsTheExpectedViccErrorWhenLockedAgain()
        {
            var coupler = Reader();
            var again = new CR15693_LockSingleBlock { BlockNumber = 5, ExpectedReturnCode = 434, ExpectedViccErrorCode = "11" };
            var otherError = new CR15693_LockSingleBlock { BlockNumber = 5, ExpectedReturnCode = 434, ExpectedViccErrorCode = "12" };

            // Block 5 is locked first; the two later attempts then meet a block that is already
            // locked, so the order matters.
            Run(new CR15693_LockSingleBlock { BlockNumber = 5 }, coupler);
            // Return code 434 is expected, so the card's error passes only when its VICC code, 11,
            // is the one expected. With 12 expected, the step fails.
            var expected = Instrument.Run(again, coupler, out var log);
            var unexpected = Instrument.Run(otherError, coupler, out _);
            var status = Run(new CR15693_ReadMultipleBlock { BlockNumber = 5, AdditionalBlocks = 0, OptionFlag = true, ExpectedBss = "01" }, coupler);

            Assert.False(expected.Failed, expected.Result);
            Assert.Contains("<---VICC error code = 11 (The specified block is already locked and thus cannot be locked again)", expected.Result);
            Assert.Contains("Receive Expected error : 434", log);
            Assert.True(unexpected.Failed);
            Assert.Contains("ERR: VICC error code = 11", unexpected.Result);
            // The lock shows in the block security status as 01 for block 5.
            Assert.Contains("Block Security Status = 01", status);
        }

        [Fact]
        public void LastAnswerIsLoggedAndCheckedWithOrWithoutItsCrc()
        {
            var coupler = Reader();
            // ResetToReady answers with a single flags byte, 00, which becomes the last answer.
            Run(new CR15693_ResetToReady(), coupler);

            // Without CrcIncluded the check covers only the data, 00. The logged answer 0078F0
            // carries two more bytes, which "00xxxx" covers when CrcIncluded is set.
            var withoutCrc = Run(new CR15693_GetLastAnswer { ExpectedData = "00" }, coupler);
            Run(new CR15693_GetLastAnswer { ExpectedData = "00xxxx", CrcIncluded = true }, coupler);
            var wrong = Instrument.Run(new CR15693_GetLastAnswer { ExpectedData = "01" }, coupler, out _);

            Assert.Equal("<---0078F0", withoutCrc);
            Assert.Contains("ResponseIsNotConform", wrong.Result);
        }

        [Fact]
        public void ExpectedDataFailsWhenTheLastAnswerHoldsOnlyItsCrc()
        {
            var coupler = Reader();

            // No command has been sent on this fresh reader, so the last answer holds only its CRC
            // and the expected 00 is not found.
            var result = Instrument.Run(new CR15693_GetLastAnswer { ExpectedData = "00" }, coupler, out _);

            Assert.Contains("ResponseIsNotConform", result.Result);
        }
    }
}
