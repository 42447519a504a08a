// Stand-in for the SDK's reception channels of a contactless reader
// (MPSDK.MPCom.Enumeration.ContactLess.ESeparatedRx and SeparatedRxHelper).
namespace MPSDK.MPCom.Enumeration.ContactLess
{
    public enum ESeparatedRx
    {
        EnumESeparatedRxDefault = 0,
        EnumESeparatedRxAnalogInRxOut = 1
    }

    public static class SeparatedRxHelper
    {
        public static string GetName(ESeparatedRx channel)
        {
            return channel == ESeparatedRx.EnumESeparatedRxAnalogInRxOut ? "Analog IN" : "Tx/Rx (default)";
        }
    }
}
