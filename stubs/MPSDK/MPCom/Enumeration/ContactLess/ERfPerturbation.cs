// Stand-in for the SDK's kinds of RF perturbation (MPSDK.MPCom.Enumeration.ContactLess.ERfPerturbation).
namespace MPSDK.MPCom.Enumeration.ContactLess
{
    public enum ERfPerturbation
    {
        AmplitudeSlope = 0,
        Glitch = 1,
        Rfsuperposition = 2,
        Sinusoid = 3
    }
}
