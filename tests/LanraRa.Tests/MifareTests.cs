/*
 * Drives MIFARE Classic and Ultralight script commands against a simulated card and checks two
 * things: the text each step reports and the calls left in the coupler's Journal. Reader builds a
 * TCL2 coupler that has both the Type A and the MIFARE layer, gives both layers the same card
 * identity, and connects it through Instrument. Run executes one step and fails the test when the
 * step reports failure. Tests that expect a failure call Instrument.Run directly, so the failed
 * result can be inspected.
 */
using System.Linq;
using LanraRa.ScriptCommand.R14443.Mifare;
using LanraRa.ScriptCommand.R14443.Mifare.Ultralight;
using MPSDK.Coupler;
using MPSDK.MPCom.Enumeration.ContactLess.Mifare;
using MPSDK.Protocol;
using MPSDK.Protocol.RMifare;
using Xunit;

namespace LanraRa.Tests
{
    /// <summary>
    /// MIFARE Classic cards (selection at each cascade level, keys, blocks) and MIFARE Ultralight
    /// and Ultralight C cards (pages, authentication, key).
    /// </summary>
    public class MifareTests
    {
        private static CCoupler Reader(string uid)
        {
            // Both protocol interfaces are requested because the MIFARE steps look for their own
            // layer; a coupler with only Type A refuses them, as the error test shows.
            var coupler = new CCoupler("TCL2", EProtocolInterface.R14443_TypeA, EProtocolInterface.CONTACTLESS_MIFARE);
            var typeA = (CR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeA);
            var mifare = (CRMifare)coupler.GetProtocolInterface(EProtocolInterface.CONTACTLESS_MIFARE);
            // The same UID, ATQA and SAK go to both layers. The UID length sets how many cascade
            // levels answer: a 4-byte UID has one, the 7-byte Ultralight UID and the 10-byte UID
            // take more.
            typeA.Uid = mifare.Uid = uid;
            typeA.Atqa = mifare.Atqa = "0044";
            typeA.Sak = mifare.Sak = "08";
            // Connecting here means every test starts from a connected instrument without a step
            // of its own.
            Instrument.Connect(coupler);
            return coupler;
        }

        private static string Run(LanraRa.ScriptCommand.Interfaces.IScriptCommand command, CCoupler coupler)
        {
            // The step's output lines are discarded; only the final result text is returned for
            // comparison.
            var result = Instrument.Run(command, coupler, out _);
            // The result text is the assertion message, so a failing step shows its own error.
            Assert.False(result.Failed, result.Result);
            return result.Result;
        }

        [Fact]
        public void CardIsSelectedAtEachCascadeLevelWithTheUidItGave()
        {
            // A 10-byte UID is answered over three cascade levels. Level 1 gives 88 followed by
            // 041122, level 2 gives 88 followed by 334455, and level 3 gives 66778899. The first
            // two selects report SAK 04, and only the last reports the configured 08.
            var coupler = Reader("04112233445566778899");

            Assert.Equal("<---0044", Run(new CR14443_Mifare_Request(), coupler));
            Assert.Equal("<--- UID: 88041122", Run(new CR14443_Mifare_AntiCollision(), coupler));
            Assert.Equal("<--- SAK: 04", Run(new CR14443_Mifare_Select(), coupler));
            Assert.Equal("<---UID: 88334455", Run(new CR14443_Mifare_AntiCollisionCl2(), coupler));
            Assert.Equal("<--- SAK: 04", Run(new CR14443_Mifare_SelectCl2(), coupler));
            Assert.Equal("<---UID: 66778899", Run(new CR14443_Mifare_AntiCollisionCl3(), coupler));
            Assert.Equal("<--- SAK: 08", Run(new CR14443_Mifare_SelectCl3(), coupler));
            // The complete anticollision drops both 88 cascade tags and joins the rest back into
            // 04112233445566778899.
            Assert.Contains("<--- UID: 04112233445566778899", Run(new CR14443_Mifare_CompleteAnticollision(), coupler));
            Assert.Equal("<---0044", Run(new CR14443_Mifare_WakeUp(), coupler));

            // Only request and select calls are kept, so the anticollision calls do not appear in
            // the compared list.
            var selections = coupler.Journal.Where(c => c.Member.StartsWith("MifareSelect") || c.Member.StartsWith("MifareRequest")).Select(c => c.ToString());
            // The request is recorded with 00 and the wake-up with 01, and each select carries the
            // 4 bytes its own level answered with.
            Assert.Equal(new[] { "MifareRequest(00)", "MifareSelect(88041122)", "MifareSelectCl2(88334455)", "MifareSelectCl3(66778899)", "MifareRequest(01)" }, selections);
        }

        [Fact]
        public void BlockIsWrittenAndReadAfterAuthenticationWithTheLoadedKey()
        {
            var coupler = Reader("04112233");
            const string data = "00112233445566778899AABBCCDDEEFF";

            // The key is stored in slot 10; the journal shows KEY_B as 04 and the slot as 000A.
            Run(new CR14443_Mifare_LoadKey { Mode = CClMifareKey.KEY_B, BlockNumber = 10, Key = "FFFFFFFFFFFF" }, coupler);
            // Key here is the slot number loaded above, sent as 0A together with the same key mode
            // and block address 07.
            Run(new CR14443_Mifare_AuthenticationSequence { Mode = CClMifareKey.KEY_B, Key = 10, Address = "07" }, coupler);
            Run(new CR14443_Mifare_WriteBlock { BlockNumber = 4, Data = data }, coupler);
            var read = Run(new CR14443_Mifare_ReadBlock { BlockNumber = 4 }, coupler);

            var calls = coupler.Journal.Where(c => c.Member.StartsWith("Mifare")).Select(c => c.ToString());
            Assert.Equal(new[]
            {
                "MifareLoadKey(04, 000A, FFFFFFFFFFFF)",
                "MifareAuthenticationSequence(04, 0A, 07)",
                "MifareWriteBlock(04, " + data + ")",
                "MifareReadBlock(04)"
            }, calls);
            Assert.Equal("<--- Data read: " + data, read);
        }

        [Fact]
        public void ReaderErrorsAndMissingLayersFailTheStep()
        {
            var coupler = Reader("04112233");
            // Slot 3 was never loaded, so this authentication fails and its message names slot 03.
            var withoutKey = Instrument.Run(new CR14443_Mifare_AuthenticationSequence { Mode = CClMifareKey.KEY_A, Key = 3, Address = "07" }, coupler, out _);
            // The 4-byte UID has no second cascade level. Only the message is checked here, not
            // Failed.
            var noSecondLevel = Instrument.Run(new CR14443_Mifare_AntiCollisionCl2(), coupler, out _);
            // This coupler lacks the MIFARE layer, so MIFARE steps are rejected for it.
            var typeAOnly = new CCoupler("TCL2", EProtocolInterface.R14443_TypeA);
            // An empty UID leaves even cascade level 1 without an answer.
            var noCard = Instrument.Run(new CR14443_Mifare_CompleteAnticollision(), Reader(string.Empty), out _);

            Assert.True(withoutKey.Failed);
            Assert.Contains("No key loaded in slot 03", withoutKey.Result);
            Assert.Contains("No answer at cascade level 2", noSecondLevel.Result);
            Assert.True(noCard.Failed);
            Assert.Contains("No answer at cascade level 1", noCard.Result);
            Assert.Contains("not valid for the TCL2 coupler", Instrument.Run(new CR14443_Mifare_ReadBlock(), typeAOnly, out _).Result);
        }

        [Fact]
        public void UltralightPageWrittenIsReadBack()
        {
            var coupler = Reader("04112233445566");

            Assert.Contains("<--- ATQA: 0044", Run(new CR14443_MifareUL_Request(), coupler));
            Assert.Contains("<--- UID: 04112233445566", Run(new CR14443_MifareUL_Anticollision(), coupler));
            Run(new CR14443_MifareUL_WritePage { PageNumber = 12, Data = "01020304" }, coupler);
            Run(new CR14443_MifareULC_WritePage { PageNumber = 13, Data = "05060708" }, coupler);
            // Reading page 12 returns 16 bytes, that is pages 12 to 15. These hold 01020304, then
            // 05060708 (written to page 13 by the C step), then 8 zero bytes.
            var read = Run(new CR14443_MifareUL_ReadPage { PageNumber = 12 }, coupler);
            var readC = Run(new CR14443_MifareULC_ReadPage { PageNumber = 13 }, coupler);

            Assert.Equal("<---Data read: 010203040506070800000000" + "00000000", read);
            // The C read from page 13 gives its 4 written bytes followed by 12 zero bytes (24 hex
            // zeros).
            Assert.Equal("<---Data read: 05060708" + new string('0', 24), readC);
            // The page number reaches the instrument in hex, so page 12 appears as 0C.
            Assert.Contains("MifareULWritePage(0C, 01020304)", coupler.Journal.Select(c => c.ToString()));
        }

        [Fact]
        public void UltralightCAuthenticatesAndWritesItsKey()
        {
            var coupler = Reader("04112233445566");
            const string key1 = "49454D4B41455242";
            const string key2 = "214E4143554F5946";

            Run(new CR14443_MifareULC_Request(), coupler);
            Run(new CR14443_MifareULC_Anticollision(), coupler);
            // Authentication passes the two 8-byte key halves, and the key write below sends them
            // swapped.
            Run(new CR14443_MifareULC_AuthenticationSequence { Key1 = key1, Key2 = key2 }, coupler);
            Run(new CR14443_MifareULC_WriteKey { Key1 = key2, Key2 = key1 }, coupler);

            // Ultralight C request and anticollision go out as the Type A layer's RequestA and
            // AntiCollision, so those members are kept alongside the MifareUL calls.
            var calls = coupler.Journal.Where(c => c.Member.StartsWith("MifareUL") || c.Member == "RequestA" || c.Member == "AntiCollision").Select(c => c.ToString());
            Assert.Equal(new[]
            {
                "RequestA()",
                "AntiCollision()",
                "MifareULAuthenticationSequence(" + key1 + ", " + key2 + ")",
                "MifareULWriteKey(" + key2 + ", " + key1 + ")"
            }, calls);
        }
    }
}
