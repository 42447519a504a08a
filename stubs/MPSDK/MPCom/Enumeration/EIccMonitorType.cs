// Stand-in for the SDK's steps of the Icc monitoring (MPSDK.MPCom.Enumeration.EIccMonitorType).
namespace MPSDK.MPCom.Enumeration
{
    public enum EIccMonitorType
    {
        Measure = 0,
        Read = 1,
        Stop = 2
    }
}
