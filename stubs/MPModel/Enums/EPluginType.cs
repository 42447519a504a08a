// Stand-in for the host's kinds of plug-in status (MPModel.Enums.EPluginType).
namespace MPModel.Enums
{
    public enum EPluginType
    {
        Alarm,
        NotAlarm
    }
}
