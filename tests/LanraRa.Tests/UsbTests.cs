/*
 * Tests run USB host and ISO 7816 over USB commands against a TC3 coupler with the low-level and
 * L2 interfaces. Before running, they set the values the interfaces report, such as the card
 * status, device descriptor and ATR. Calls compares the recorded calls, keeping Timeout entries
 * only when their first argument is a uint. Expected hex values may use xx or x as wildcards, and
 * the tests check both matching and mismatching replies.
 */
using System.Linq;
using LanraRa;
using LanraRa.ScriptCommand.RUsb;
using LanraRa.ScriptCommand.RUsb.ISO7816;
using LanraRa.ScriptCommand.RUsb.USBConfigure;
using MPSDK.Coupler;
using MPSDK.MPCom.Enumeration;
using MPSDK.Protocol;
using MPSDK.SmartCard;
using Xunit;

namespace LanraRa.Tests
{
    /// <summary>
    /// The USB host: device detection, bus reset, enumeration, packets, control requests and
    /// settings; and the ISO 7816 card over USB.
    /// </summary>
    public class UsbTests
    {
        private static CCoupler Host()
        {
            var coupler = new CCoupler("TC3", EProtocolInterface.RUsbLl, EProtocolInterface.RUsbL2);
            Instrument.Connect(coupler);
            return coupler;
        }

        private static string[] Calls(CCoupler coupler)
        {
            // Timeout(300) from the timeout setting is kept by the uint test, while other Timeout
            // entries are dropped.
            return coupler.Journal.Where(c => c.Member != "Timeout" || c.Arguments[0] is uint).Select(c => c.ToString()).ToArray();
        }

        [Fact]
        public void DetectionChecksTheDeviceStatus()
        {
            var coupler = Host();
            ((CRUsbLl)coupler.GetProtocolInterface(EProtocolInterface.RUsbLl)).Status = ECardStatus.Present;

            // The expected Present matches the status set above; Absent does not and fails with
            // INVALID_CARD_STATUS.
            var present = Instrument.Run(new CRUsbLlDetect { CardStatus = ECardStatus.Present }, coupler, out _);
            var absent = Instrument.Run(new CRUsbLlDetect { CardStatus = ECardStatus.Absent }, coupler, out _);

            Assert.False(present.Failed, present.Result);
            Assert.Contains("Card present", present.Result);
            Assert.True(absent.Failed);
            Assert.Contains("INVALID_CARD_STATUS", absent.Result);
        }

        [Fact]
        public void ResetEnumerationAndPacketsAddressTheEnumeratedDevice()
        {
            var coupler = Host();
            var usb = (CRUsbLl)coupler.GetProtocolInterface(EProtocolInterface.RUsbLl);
            // The descriptor the interface returns, which the enumerate result prints.
            usb.DeviceDescriptor = "12-01-00-02";

            Instrument.Run(new CRUsbLlReset { UsbResetTimeOut = 20 }, coupler, out _);
            // The hex address "1A" reaches the instrument as 26, and index "00" as 0.
            var enumerated = Instrument.Run(new CRUsbLlEnumerate { Address = "1A", Index = "00" }, coupler, out _);
            // The first argument, 1, matches the index 1 that enumeration stores in
            // CPersistentContext.USB_INDEX_VAR_NATIVE.
            Instrument.Run(new CRUsbLlSendPacket { Endpoint = 1, Pid = EUsbPid.OUT, InPacket = "0102" }, coupler, out _);
            // An IN packet sends data 00 and reads two bytes, the length of "01xx", where xx
            // matches any byte; the read data is 01-02.
            var read = Instrument.Run(new CRUsbLlSendPacket { Endpoint = 1, Pid = EUsbPid.IN, OutPacket = "01xx" }, coupler, out _);

            Assert.Equal(new[] { "Reset(20)", "Enumerate(26, 0)", "SendPacket(1, 1, OUT, 0102, 0)", "SendPacket(1, 1, IN, 00, 2)" }, Calls(coupler));
            Assert.Contains("Device Desc.: 12-01-00-02", enumerated.Result);
            Assert.Contains("Index: 1", enumerated.Result);
            Assert.Equal(1, CPersistentContext.USB_INDEX_VAR_NATIVE);
            Assert.False(read.Failed, read.Result);
            Assert.Contains("01-02", read.Result);
        }

        [Fact]
        public void PacketThatDiffersFromTheExpectedOneFailsTheStep()
        {
            var coupler = Host();

            Instrument.Run(new CRUsbLlSendPacket { Pid = EUsbPid.OUT, InPacket = "0102" }, coupler, out _);
            // Data read as 01 02 does not match 02xx, so the step fails and names ReadPacket.
            var read = Instrument.Run(new CRUsbLlSendPacket { Pid = EUsbPid.IN, OutPacket = "02xx" }, coupler, out _);

            Assert.True(read.Failed);
            Assert.Contains("ReadPacket", read.Result);
        }

        [Fact]
        public void CustomRequestIsSentAndItsAnswerChecked()
        {
            var coupler = Host();
            // The hex fields are parsed into numbers: 40 to 64, 06 to 6, 0100 to 256 and 0002 to
            // 2. The answer AABB matches AAxx.
            var request = new CRUsbCustomRequest { RequestType = "40", RequestValue = "06", wValue = "0100", wIndex = "0000", wLength = "0002", Data = "AABB", ExpectedData = "AAxx" };
            // The answer does not match AC, so the run reports UNEXPECTED_VALUE.
            var refused = new CRUsbCustomRequest { RequestType = "C0", RequestValue = "06", wLength = "0002", ExpectedData = "AC" };

            var accepted = Instrument.Run(request, coupler, out _);

            Assert.Equal("CustomRequest(0, 64, 6, 256, 0, 2, AABB)", Calls(coupler).Last());
            Assert.False(accepted.Failed, accepted.Result);
            Assert.Contains(" Data length: 2", accepted.Result);
            Assert.Contains(" Data: AABB", accepted.Result);
            Assert.Contains("UNEXPECTED_VALUE", Instrument.Run(refused, coupler, out _).Result);
        }

        [Fact]
        public void SettingsReachTheInstrument()
        {
            var coupler = Host();

            Instrument.Run(new CRUsbLlMaxRetry { Param = 2 }, coupler, out _);
            Instrument.Run(new CRUsbLlTimeout { Param = 300 }, coupler, out _);
            Instrument.Run(new CRUsbSuspend { State = EState.ON }, coupler, out _);
            Instrument.Run(new CRUsbConfigureActivationDelay { Param = 50 }, coupler, out _);
            Instrument.Run(new CRUsbConfigureDefaultConfig { Param = 1 }, coupler, out _);
            Instrument.Run(new CRUsbConfigureDefaultInterface { Param = 2 }, coupler, out _);
            Instrument.Run(new CRUsbConfigureDefaultAltInterface { Param = 3 }, coupler, out _);
            // EState.ON reaches UsbSuspend as "ON", but EState.OFF reaches HzStateOnActivation as
            // 0.
            Instrument.Run(new CRUsbConfigureHzOnActivation { Param = EState.OFF }, coupler, out _);

            Assert.Equal(new[] { "MaxRetry(2)", "Timeout(300)", "UsbSuspend(ON)", "ActivationDelay(50)", "DefaultConfig(1)", "DefaultInterface(2)", "DefaultAltInterface(3)", "HzStateOnActivation(0)" }, Calls(coupler));
        }

        [Fact]
        public void CardActivationLogsTheAtrAndChecksIt()
        {
            var coupler = Host();
            var atr = new CFrame();
            // The four ATR bytes the L2 interface returns on activation.
            atr.WriteData(0, new byte[] { 0x3B, 0x02, 0x14, 0x50 }, 4);
            ((CRUsb)coupler.GetProtocolInterface(EProtocolInterface.RUsbL2)).Atr = atr;

            // The expected ATR may contain dashes, spaces and an x nibble wildcard, so "3B-02 14
            // 5x" matches 3B021450. "3B021451" differs in its last byte and fails with
            // ActivateFailure, yet both activations reach the instrument.
            var accepted = Instrument.Run(new CRUsbActivate { ExpectedAtr = "3B-02 14 5x" }, coupler, out _);
            var refused = Instrument.Run(new CRUsbActivate { ExpectedAtr = "3B021451" }, coupler, out _);
            Instrument.Run(new CRUsbDeactivate(), coupler, out _);

            Assert.Equal(new[] { "Activate()", "Activate()", "Deactivate()" }, Calls(coupler));
            Assert.False(accepted.Failed, accepted.Result);
            Assert.Contains("ATR: 3B021450", accepted.Result);
            Assert.True(refused.Failed);
            Assert.Contains("ActivateFailure", refused.Result);
        }

        [Fact]
        public void ApduReachesTheCardAndItsStatusWordIsChecked()
        {
            var coupler = Host();
            // The APDU is framed as header 00B00000, length 02, data 1122 and a trailing 00. SW
            // 90xx accepts the 9000 status word.
            var apdu = new CRUsbSendApdu { Cla = "00", Ins = "B0", P1 = "00", P2 = "00", HexDataIn = "1122", SW = "90xx" };
            // The expected 6A82 does not match the 9000 returned, so the step fails with
            // WrongStatusWord.
            var wrongSw = new CRUsbSendApdu { Cla = "00", Ins = "B0", P1 = "00", P2 = "00", SW = "6A82" };

            var result = Instrument.Run(apdu, coupler, out _);

            Assert.Equal("SendFrame(00B0000002112200)", Calls(coupler).Last());
            Assert.False(result.Failed, result.Result);
            Assert.Contains("11-22", result.Result);
            Assert.Contains("SW : 9000 (Normal processing)", result.Result);
            Assert.Contains("WrongStatusWord", Instrument.Run(wrongSw, coupler, out _).Result);
        }

        [Fact]
        public void CommandTheInstrumentDoesNotOfferIsRefused()
        {
            // An MP65 coupler with only the R7816 interface, so no USB command can run on it.
            var coupler = new CCoupler("MP65", EProtocolInterface.R7816);
            Instrument.Connect(coupler);

            var result = Instrument.Run(new CRUsbLlDetect(), coupler, out _);

            Assert.True(result.Failed);
            Assert.Contains("not valid for the MP65 coupler", result.Result);
            Assert.Empty(Calls(coupler));
        }
    }
}
