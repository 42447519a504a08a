// Stand-in for the SDK's RF triggers of the captures and perturbations
// (MPSDK.MPCom.Enumeration.ERfMeasureTrigger and RfMeasureTrigger). The reader, card-emulation
// and spy commands name the same triggers in several ways; the spellings of one trigger share its
// value and its name.
using MPModel.Tools.Enums;

namespace MPSDK.MPCom.Enumeration
{
    public enum ERfMeasureTrigger
    {
        [EnumDisplayName("Manual")] Manual = 0,
        [EnumDisplayName("Manual")] NoTrigger = Manual,
        [EnumDisplayName("Manual")] Now = Manual,
        [EnumDisplayName("Manual")] None = Manual,
        [EnumDisplayName("RF On")] RfOn = 1,
        [EnumDisplayName("RF On")] RfTransmitter0 = RfOn,
        [EnumDisplayName("RF On")] RfEnable = RfOn,
        [EnumDisplayName("RF Off")] RfOff = 2,
        [EnumDisplayName("RF Off")] RfTransmitter1 = RfOff,
        [EnumDisplayName("RF Off")] RfDisable = RfOff,
        [EnumDisplayName("LT Start Tx")] LtStartTx = 3,
        [EnumDisplayName("LT Start Tx")] BeginOfScmod = LtStartTx,
        [EnumDisplayName("LT Start Tx")] OtherCardPcdStart = LtStartTx,
        [EnumDisplayName("LT Start Tx")] Tx2Start = LtStartTx,
        [EnumDisplayName("LT Stop Tx")] LtStopTx = 4,
        [EnumDisplayName("LT Stop Tx")] StartOfPauseA = LtStopTx,
        [EnumDisplayName("LT Stop Tx")] OtherCardPcdStop = LtStopTx,
        [EnumDisplayName("LT Stop Tx")] Tx2End = LtStopTx,
        [EnumDisplayName("DUT Response Begin")] PiccDetectBegin = 5,
        [EnumDisplayName("DUT Response Begin")] ResponseStart = PiccDetectBegin,
        [EnumDisplayName("DUT Response Begin")] OtherCardStart = PiccDetectBegin,
        [EnumDisplayName("DUT Response End")] PiccDetectEnd = 6,
        [EnumDisplayName("DUT Response End")] ResponseStop = PiccDetectEnd,
        [EnumDisplayName("DUT Response End")] OtherCardStop = PiccDetectEnd,
        [EnumDisplayName("DUT Response End")] ResponseEnd = PiccDetectEnd,
        [EnumDisplayName("Trigger 4")] Trigger4 = 7,
        [EnumDisplayName("Trigger 4")] VoltmeterTriggerSmall = Trigger4,
        [EnumDisplayName("Trigger 4")] Trig4 = Trigger4,
        [EnumDisplayName("Type A Sequence Z")] PollingSequenceZ = 8,
        [EnumDisplayName("Type A Sequence Z")] Trigger404 = PollingSequenceZ,
        [EnumDisplayName("Type A Sequence Z")] PcdCharA = PollingSequenceZ,
        [EnumDisplayName("Type V SoF")] TypeV_EofDetection = 9,
        [EnumDisplayName("Type V SoF")] Trigger431 = TypeV_EofDetection,
        [EnumDisplayName("Type V SoF")] PcdSov5 = TypeV_EofDetection,
        [EnumDisplayName("Type A PCD SoF")] PcdSofDetection_TypeA = 10,
        [EnumDisplayName("Type A First Char")] Trigger412 = 11,
        [EnumDisplayName("Type A First Char")] PcdTypeAFirstChar = Trigger412,
        [EnumDisplayName("Type B PCD SoF")] Trigger415 = 12,
        [EnumDisplayName("Type B PCD SoF")] PcdSof5 = Trigger415,
        [EnumDisplayName("Type B First Char")] Trigger418 = 13,
        [EnumDisplayName("Type B First Char")] PcdTypeBFirstChar = Trigger418,
        [EnumDisplayName("Type F First Char")] Trigger426 = 14,
        [EnumDisplayName("Type F First Char")] PcdTypeFFirstChar = Trigger426,
        [EnumDisplayName("Type F 212 SoS")] Trigger440 = 15,
        [EnumDisplayName("Type F 212 SoS")] PcdSof3_12 = Trigger440,
        [EnumDisplayName("Type F 424 SoS")] Trigger441 = 16,
        [EnumDisplayName("Type F 424 SoS")] PcdSof3_24 = Trigger441
    }

    public static class RfMeasureTrigger
    {
        /// <summary>
        /// The name of the trigger shown to the user.
        /// </summary>
        public static string GetName(ERfMeasureTrigger trigger)
        {
            return trigger.GetDisplayName();
        }
    }
}
