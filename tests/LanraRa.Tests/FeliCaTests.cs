/*
 * Checks the FeliCa steps against a TCL2 reader whose card answers with a fixed IDm, PMm and
 * system code. Each test runs steps through Instrument.Run and compares the coupler's Journal and
 * the step results with the expected calls, log lines and error names. The Blocks helper fills the
 * service and block lists that the read and write steps share, so both send the same service code
 * and block elements.
 */
using System.Linq;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.R14443;
using LanraRa.ScriptCommand.R14443.FeliCa;
using LanraRa.ScriptCommand.R14443.FeliCa.Configure;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;
using MPSDK.Protocol.RFeliCa;
using Xunit;

namespace LanraRa.Tests
{
    /// <summary>
    /// The FeliCa card: polling, reading and writing blocks without encryption, raw exchanges and
    /// the reader's FeliCa settings.
    /// </summary>
    public class FeliCaTests
    {
        /// <summary>
        /// Eight-byte IDm and PMm of the card; both reappear in the polling answer, and IDm also
        /// appears in the block calls.
        /// </summary>
        private const string Idm = "0102030405060708";
        private const string Pmm = "1112131415161718";

        private static CouplerContactless Reader()
        {
            // The reader carries both ISO 14443 type A and FeliCa, and the flag marks duty cycle
            // and bit coding as programmable, which the settings test sends.
            var coupler = new CouplerContactless("TCL2", EProtocolInterface.R14443_TypeA, EProtocolInterface.RFeliCa);
            coupler.ProtocolFeliCaFeatureSupported.FeliCaDutyCycleAndBitCodingProgrammable = true;
            var card = (CRFeliCa)coupler.GetProtocolInterface(EProtocolInterface.RFeliCa);
            card.Idm = Idm;
            card.Pmm = Pmm;
            card.SystemCode = "12FC";
            Instrument.Connect(coupler);
            return coupler;
        }

        /// <summary>
        /// Adds the single service code 0009 and one block element per number; the journal shows
        /// the service code byte-swapped as 0900 and the elements in the order given.
        /// </summary>
        private static T Blocks<T>(T command, params int[] blockNumbers) where T : CR14443_FeliCaReadWriteCommand
        {
            command.ServiceCodeList.Add(new FeliCaBlockHexaValue("0009"));
            foreach (var blockNumber in blockNumbers)
                command.BlockListElements.Add(new FeliCaBlockElement { BlockNumber = blockNumber });
            return command;
        }

        [Fact]
        public void PollingLogsTheAnswerOfTheCardOfThatSystemCode()
        {
            var coupler = Reader();
            var polling = new CR14443_FelicaPollingCommand { SystemCode = "12FF", TimeSlot = "F" };

            var result = Instrument.Run(polling, coupler, out var log);
            // Time slot F is hex for 15, so the first call gets 15, while the step left at its
            // defaults polls FFFF with slot 0.
            var noSlotChosen = Instrument.Run(new CR14443_FelicaPollingCommand(), coupler, out _);

            Assert.False(result.Failed, result.Result);
            Assert.False(noSlotChosen.Failed, noSlotChosen.Result);
            Assert.Equal(new[] { "FelicaPollingCommand(12FF, 1, 15)", "FelicaPollingCommand(FFFF, 1, 0)" },
                coupler.Journal.Where(c => c.Member == "FelicaPollingCommand").Select(c => c.ToString()));
            Assert.Contains("--->FeliCa Polling Command", log);
            // 19 bytes are the response code 01, IDm (8 bytes), PMm (8 bytes) and the card's
            // system code 12FC (2 bytes); the answer carries 12FC although 12FF was polled.
            Assert.Contains("<--- Nb bytes: 19", result.Result);
            Assert.Contains("<--- Polling Response: 01" + Idm + Pmm + "12FC", result.Result);
        }

        [Fact]
        public void BlocksWrittenWithoutEncryptionAreReadBackAndChecked()
        {
            var coupler = Reader();
            const string first = "000102030405060708090A0B0C0D0E0F";
            const string second = "F0F1F2F3F4F5F6F7F8F9FAFBFCFDFEFF";
            var write = Blocks(new CR14443_FeliCaWriteCommand { ExpectedStatusBytes = "0000" }, 1, 0x123);
            write.BlockDataList.Add(new FeliCaBlockHexaValue(first));
            write.BlockDataList.Add(new FeliCaBlockHexaValue(second));
            // The read expects status 00 followed by xx, plus the two written blocks back to back,
            // and names the card by its own Idm with CustomId set.
            var read = Blocks(new CR14443_FeliCaReadCommand { ExpectedStatusBytes = "00xx", ExpectedData = first + second, CustomId = true, Idm = Idm }, 1, 0x123);

            var written = Instrument.Run(write, coupler, out _);
            var readBack = Instrument.Run(read, coupler, out _);

            Assert.False(written.Failed, written.Result);
            Assert.False(readBack.Failed, readBack.Result);
            var calls = coupler.Journal.Where(c => c.Member.StartsWith("FeliCa")).Select(c => c.ToString()).ToList();
            // Both blocks' data go in one call, separated by a space, after the block count 2.
            Assert.Equal("FeliCaWriteWithoutEncryption(" + Idm + ", 1, 0900, 2, 00000180 00012300, " + first + " " + second + ")", calls[0]);
            Assert.Equal("FeliCaReadWithoutEncryption(" + Idm + ", 1, 0900, 2, 00000180 00012300)", calls[1]);
            // The second block read, number 0x123, is logged as Block 1: blocks are numbered by
            // position from 0.
            Assert.Contains("<---Block 1: " + second, readBack.Result);
        }

        [Fact]
        public void StatusOrDataOtherThanExpectedFailsTheStep()
        {
            var coupler = Reader();
            // 32 hex digits fill one 16-byte block; this read fails on data, the next read on
            // status A1xx, and the write on status FFA1.
            var wrongData = Blocks(new CR14443_FeliCaReadCommand { ExpectedData = "01" + new string('0', 30) }, 2);
            var wrongStatus = Blocks(new CR14443_FeliCaReadCommand { ExpectedStatusBytes = "A1xx" }, 2);
            var wrongWriteStatus = Blocks(new CR14443_FeliCaWriteCommand { ExpectedStatusBytes = "FFA1" }, 2);
            wrongWriteStatus.BlockDataList.Add(new FeliCaBlockHexaValue(new string('0', 32)));

            // Read mismatches report UNEXPECTED_RESPONSE while the write mismatch reports
            // ExpectedStatusWordIsIncorrect.
            Assert.Contains("UNEXPECTED_RESPONSE", Instrument.Run(wrongData, coupler, out _).Result);
            Assert.Contains("UNEXPECTED_RESPONSE", Instrument.Run(wrongStatus, coupler, out _).Result);
            Assert.Contains("ExpectedStatusWordIsIncorrect", Instrument.Run(wrongWriteStatus, coupler, out _).Result);
        }

        [Fact]
        public void RawExchangeSendsTheFrameAndChecksTheAnswer()
        {
            var coupler = Reader();
            var exchange = new CR14443_F_ExchangeCommand { HexFrame = "0600FFFF0100" };
            // Expects an answer starting 07 with OutSize 8, unlike the echoed frame starting 06,
            // so the step fails with Proto14443APiccAnsError.
            var mismatch = new CR14443_F_ExchangeCommand { HexFrame = "0600FFFF0100", OutHexFrame = "07xx", OutSize = 8 };

            var result = Instrument.Run(exchange, coupler, out _);

            Assert.False(result.Failed, result.Result);
            // The six-byte frame is sent as 48 bits, and the answer logged is the same frame.
            Assert.Equal("ExchangeCommand(48, 0600FFFF0100)", coupler.Journal.Last().ToString());
            Assert.Contains("<---48 0600FFFF0100", result.Result);
            Assert.Contains("Proto14443APiccAnsError", Instrument.Run(mismatch, coupler, out _).Result);
        }

        [Fact]
        public void SettingsReachTheReader()
        {
            var coupler = Reader();
            var dataRate = new CR14443_F_SelectDataRate { DataRateTx = EClDataRateTx._424 };
            var frame = new CR_F_FrameFelicaOption { Sync = false, PreambleDuration = 56 };
            var coding = new FeliCaBitCoding { Reverse = true };
            var dutyCycle = new FeliCaDutyCycle { FirstPart = 60, SecondPart = 68 };

            foreach (var command in new LanraRa.ScriptCommand.Interfaces.IScriptCommand[] { dataRate, frame, coding, dutyCycle })
                Assert.False(Instrument.Run(command, coupler, out _).Failed);

            // Timeout, card type and error management entries are left out, so only the four
            // settings remain, in the order run.
            var settings = coupler.Journal.Where(c => c.Member != "Timeout" && c.Member != "SelectCardType").Select(c => c.ToString()).ToList();
            // Choosing 424 for transmit is expected to set 424 for receive too.
            Assert.Equal(new[]
            {
                "SelectDataRate(" + EClDataRateTx._424 + ", " + EClDataRateRx._424 + ")",
                "FrameFelicaOption(1 0 1 56)",
                "ReverseFeliCaBitCoding(True)",
                "SetFeliCaDutyCycle(60, 68)"
            }, settings.Where(s => !s.StartsWith("ProtocolErrorManagement")));
        }
    }
}
