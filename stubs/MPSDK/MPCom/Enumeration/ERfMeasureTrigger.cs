// Stand-in for the SDK's RF triggers of the captures and perturbations
// (MPSDK.MPCom.Enumeration.ERfMeasureTrigger and RfMeasureTrigger). The plug-in names a trigger
// in two ways; the names of one trigger share its value and its display name.
using MPModel.Tools.Enums;

namespace MPSDK.MPCom.Enumeration
{
    public enum ERfMeasureTrigger
    {
        [EnumDisplayName("Now")] Now = 0,
        [EnumDisplayName("Now")] None = Now,
        [EnumDisplayName("RF on")] RfOn = 1,
        [EnumDisplayName("RF on")] RfEnable = RfOn,
        [EnumDisplayName("RF off")] RfOff = 2,
        [EnumDisplayName("RF off")] RfDisable = RfOff,
        [EnumDisplayName("Lower tester modulation start")] OtherCardPcdStart = 3,
        [EnumDisplayName("Lower tester modulation start")] Tx2Start = OtherCardPcdStart,
        [EnumDisplayName("Lower tester modulation end")] OtherCardPcdStop = 4,
        [EnumDisplayName("Lower tester modulation end")] Tx2End = OtherCardPcdStop,
        [EnumDisplayName("Response start")] OtherCardStart = 5,
        [EnumDisplayName("Response start")] ResponseStart = OtherCardStart,
        [EnumDisplayName("Response end")] OtherCardStop = 6,
        [EnumDisplayName("Response end")] ResponseEnd = OtherCardStop,
        [EnumDisplayName("Trigger 4")] Trig4 = 7,
        [EnumDisplayName("Trigger 4")] Trigger4 = Trig4,
        [EnumDisplayName("Type A PCD sequence Z")] PcdCharA = 8,
        [EnumDisplayName("Type V PCD SoF")] PcdSov5 = 9,
        [EnumDisplayName("Type B PCD SoF")] PcdSof5 = 10,
        [EnumDisplayName("Type A first character")] PcdTypeAFirstChar = 11,
        [EnumDisplayName("Type B first character")] PcdTypeBFirstChar = 12,
        [EnumDisplayName("Type F first character")] PcdTypeFFirstChar = 13,
        [EnumDisplayName("Type F 212 PCD SoS")] PcdSof3_12 = 14,
        [EnumDisplayName("Type F 424 PCD SoS")] PcdSof3_24 = 15
    }

    public static class RfMeasureTrigger
    {
        public static string GetName(ERfMeasureTrigger trigger)
        {
            return trigger.GetDisplayName();
        }
    }
}
