// Stand-in for the SDK's RF triggers of the captures and perturbations
// (MPSDK.MPCom.Enumeration.ERfMeasureTrigger and RfMeasureTrigger). The reader, card-emulation
// and spy commands name the same triggers in several ways and print the name they hold, so each
// spelling has its own value; the spellings of one trigger share its display name.
using MPModel.Tools.Enums;

namespace MPSDK.MPCom.Enumeration
{
    public enum ERfMeasureTrigger
    {
        [EnumDisplayName("Manual")] Manual = 0,
        [EnumDisplayName("Manual")] NoTrigger = 1,
        [EnumDisplayName("Manual")] Now = 2,
        [EnumDisplayName("Manual")] None = 3,
        [EnumDisplayName("RF On")] RfOn = 4,
        [EnumDisplayName("RF On")] RfTransmitter0 = 5,
        [EnumDisplayName("RF On")] RfEnable = 6,
        [EnumDisplayName("RF Off")] RfOff = 7,
        [EnumDisplayName("RF Off")] RfTransmitter1 = 8,
        [EnumDisplayName("RF Off")] RfDisable = 9,
        [EnumDisplayName("LT Start Tx")] LtStartTx = 10,
        [EnumDisplayName("LT Start Tx")] BeginOfScmod = 11,
        [EnumDisplayName("LT Start Tx")] OtherCardPcdStart = 12,
        [EnumDisplayName("LT Start Tx")] Tx2Start = 13,
        [EnumDisplayName("LT Stop Tx")] LtStopTx = 14,
        [EnumDisplayName("LT Stop Tx")] StartOfPauseA = 15,
        [EnumDisplayName("LT Stop Tx")] OtherCardPcdStop = 16,
        [EnumDisplayName("LT Stop Tx")] Tx2End = 17,
        [EnumDisplayName("DUT Response Begin")] PiccDetectBegin = 18,
        [EnumDisplayName("DUT Response Begin")] ResponseStart = 19,
        [EnumDisplayName("DUT Response Begin")] OtherCardStart = 20,
        [EnumDisplayName("DUT Response End")] PiccDetectEnd = 21,
        [EnumDisplayName("DUT Response End")] ResponseStop = 22,
        [EnumDisplayName("DUT Response End")] OtherCardStop = 23,
        [EnumDisplayName("DUT Response End")] ResponseEnd = 24,
        [EnumDisplayName("Trigger 4")] Trigger4 = 25,
        [EnumDisplayName("Trigger 4")] VoltmeterTriggerSmall = 26,
        [EnumDisplayName("Trigger 4")] Trig4 = 27,
        [EnumDisplayName("Type A Sequence Z")] PollingSequenceZ = 28,
        [EnumDisplayName("Type A Sequence Z")] Trigger404 = 29,
        [EnumDisplayName("Type A Sequence Z")] PcdCharA = 30,
        [EnumDisplayName("Type V SoF")] TypeV_EofDetection = 31,
        [EnumDisplayName("Type V SoF")] Trigger431 = 32,
        [EnumDisplayName("Type V SoF")] PcdSov5 = 33,
        [EnumDisplayName("Type A PCD SoF")] PcdSofDetection_TypeA = 34,
        [EnumDisplayName("Type A First Char")] Trigger412 = 35,
        [EnumDisplayName("Type A First Char")] PcdTypeAFirstChar = 36,
        [EnumDisplayName("Type B PCD SoF")] Trigger415 = 37,
        [EnumDisplayName("Type B PCD SoF")] PcdSof5 = 38,
        [EnumDisplayName("Type B First Char")] Trigger418 = 39,
        [EnumDisplayName("Type B First Char")] PcdTypeBFirstChar = 40,
        [EnumDisplayName("Type F First Char")] Trigger426 = 41,
        [EnumDisplayName("Type F First Char")] PcdTypeFFirstChar = 42,
        [EnumDisplayName("Type F 212 SoS")] Trigger440 = 43,
        [EnumDisplayName("Type F 212 SoS")] PcdSof3_12 = 44,
        [EnumDisplayName("Type F 424 SoS")] Trigger441 = 45,
        [EnumDisplayName("Type F 424 SoS")] PcdSof3_24 = 46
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
