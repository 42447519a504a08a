// Stand-in for the SDK's loads of the instrument's NFC antenna
// (MPSDK.MPCom.Enumeration.ContactLess.ELoadAntennaNfc): the value of a linear load is its
// resistance in ohms.
namespace MPSDK.MPCom.Enumeration.ContactLess
{
    public enum ELoadAntennaNfc
    {
        NonLinearLoad = 0,
        Load82Ohm = 82,
        Load330Ohm = 330,
        Load820Ohm = 820
    }
}
