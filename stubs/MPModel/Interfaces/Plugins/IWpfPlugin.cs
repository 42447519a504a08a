// Stand-in for the host's contract of a plug-in with a WPF view (MPModel.Interfaces.Plugins.IWpfPlugin),
// under which the host finds plug-ins through MEF.
namespace MPModel.Interfaces.Plugins
{
    public interface IWpfPlugin
    {
        /// <summary>
        /// The view the host shows in its window.
        /// </summary>
        object GetPluginView();
    }
}
