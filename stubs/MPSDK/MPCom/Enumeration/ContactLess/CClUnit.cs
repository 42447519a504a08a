// Stand-in for the SDK's time units offered to the user in contactless commands
// (MPSDK.MPCom.Enumeration.ContactLess.CClUnit).
namespace MPSDK.MPCom.Enumeration.ContactLess
{
    public class CClUnit
    {
        public string Label { get; set; }

        public EClUnit Unit { get; set; }

        public override string ToString()
        {
            return Label;
        }
    }
}
