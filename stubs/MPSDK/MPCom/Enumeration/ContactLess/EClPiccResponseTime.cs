// Stand-in for the SDK's PICC response time measurement settings
// (MPSDK.MPCom.Enumeration.ContactLess.EClPiccResponseTimeAction, CClPiccResponseTimeAction and
// EClUnit). The spellings of one unit share its value and its display name.
using MPModel.Tools.Enums;

namespace MPSDK.MPCom.Enumeration.ContactLess
{
    public enum EClPiccResponseTimeAction
    {
        StartMeasurement = 0,
        StopMeasurement = 1,
        GetLastCommandDuration = 2,
        GetLastTr1Duration = 3
    }

    public enum EClUnit
    {
        [EnumDisplayName("µs")] Microseconds = 0,
        [EnumDisplayName("µs")] Microsecond = Microseconds,
        [EnumDisplayName("ms")] Millisecond = 1,
        [EnumDisplayName("ms")] ClMs = Millisecond,
        [EnumDisplayName("carrier cycles")] Cdc = 2,
        [EnumDisplayName("cs")] ClCs = 3,
        [EnumDisplayName("ds")] ClDs = 4
    }

    public class CClPiccResponseTimeAction
    {
        public CClPiccResponseTimeAction()
        {
        }

        public CClPiccResponseTimeAction(string label, EClPiccResponseTimeAction timeAction, int dataCode)
        {
            Label = label;
            TimeAction = timeAction;
            DataCode = dataCode;
        }

        public string Label { get; set; }

        public EClPiccResponseTimeAction TimeAction { get; set; }

        public int DataCode { get; set; }

        public override string ToString()
        {
            return Label;
        }
    }
}
