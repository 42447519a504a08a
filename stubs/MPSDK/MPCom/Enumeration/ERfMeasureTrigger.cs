// Stand-in for the SDK's RF measurement start triggers (MPSDK.MPCom.Enumeration.ERfMeasureTrigger
// and RfMeasureTrigger). The reader and card-emulation commands name the same triggers in two
// ways; the spellings of one trigger share its value and its name.
using MPModel.Tools.Enums;

namespace MPSDK.MPCom.Enumeration
{
    public enum ERfMeasureTrigger
    {
        [EnumDisplayName("RF On")] RfOn = 0,
        [EnumDisplayName("RF On")] RfTransmitter0 = RfOn,
        [EnumDisplayName("RF Off")] RfOff = 1,
        [EnumDisplayName("RF Off")] RfTransmitter1 = RfOff,
        [EnumDisplayName("Manual")] Manual = 2,
        [EnumDisplayName("Manual")] NoTrigger = Manual,
        [EnumDisplayName("LT Start Tx")] LtStartTx = 3,
        [EnumDisplayName("LT Start Tx")] BeginOfScmod = LtStartTx,
        [EnumDisplayName("LT Stop Tx")] LtStopTx = 4,
        [EnumDisplayName("LT Stop Tx")] StartOfPauseA = LtStopTx,
        [EnumDisplayName("DUT Response Begin")] PiccDetectBegin = 5,
        [EnumDisplayName("DUT Response Begin")] ResponseStart = PiccDetectBegin,
        [EnumDisplayName("DUT Response End")] PiccDetectEnd = 6,
        [EnumDisplayName("DUT Response End")] ResponseStop = PiccDetectEnd,
        [EnumDisplayName("Trigger 4")] Trigger4 = 7,
        [EnumDisplayName("Trigger 4")] VoltmeterTriggerSmall = Trigger4,
        [EnumDisplayName("Type A Sequence Z")] PollingSequenceZ = 8,
        [EnumDisplayName("Type A Sequence Z")] Trigger404 = PollingSequenceZ,
        [EnumDisplayName("Type V SoF")] TypeV_EofDetection = 9,
        [EnumDisplayName("Type V SoF")] Trigger431 = TypeV_EofDetection,
        [EnumDisplayName("Type A PCD SoF")] PcdSofDetection_TypeA = 10,
        [EnumDisplayName("Type A First Char")] Trigger412 = 11,
        [EnumDisplayName("Type B PCD SoF")] Trigger415 = 12,
        [EnumDisplayName("Type B First Char")] Trigger418 = 13,
        [EnumDisplayName("Type F First Char")] Trigger426 = 14,
        [EnumDisplayName("Type F 212 SoS")] Trigger440 = 15,
        [EnumDisplayName("Type F 424 SoS")] Trigger441 = 16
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
