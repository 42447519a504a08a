// Stand-in for the SDK's PICC response time measurement settings
// (MPSDK.MPCom.Enumeration.ContactLess.EClPiccResponseTimeAction, CClPiccResponseTimeAction and
// EClUnit).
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
        Microseconds = 0,
        Microsecond = Microseconds,
        Millisecond = 1,
        ClMs = Millisecond,
        Cdc = 2,
        ClCs = 3,
        ClDs = 4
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
