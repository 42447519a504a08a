// Stand-in for the host's project settings handed to a plug-in
// (MPModel.Interfaces.Plugins.IProjectSettings).
namespace MPModel.Interfaces.Plugins
{
    public interface IProjectSettings
    {
    }
}
