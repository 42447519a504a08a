// Stand-in for the SDK's impedances of the Analog IN input
// (MPSDK.MPCom.Enumeration.ContactLess.EAnalogInImpedance and AnalogInImedanceHelper).
namespace MPSDK.MPCom.Enumeration.ContactLess
{
    public enum EAnalogInImpedance
    {
        Ohm50 = 0,
        Mohm1 = 1
    }

    public static class AnalogInImedanceHelper
    {
        public static string GetName(EAnalogInImpedance impedance)
        {
            return impedance == EAnalogInImpedance.Ohm50 ? "50 Ω" : "1 MΩ";
        }
    }
}
