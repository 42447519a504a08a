// Part of the instrument stand-in: its spy, which captures the exchanges (MPSDK.Scope.CSpy). The
// host drives the capture; the plug-in only asks whether the instrument has one.
namespace MPSDK.Scope
{
    public class CSpy
    {
    }
}
