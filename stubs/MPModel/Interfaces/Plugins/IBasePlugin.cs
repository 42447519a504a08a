// Stand-in for the host's plug-in contract (MPModel.Interfaces.Plugins.IBasePlugin).
namespace MPModel.Interfaces.Plugins
{
    public interface IBasePlugin
    {
    }
}
