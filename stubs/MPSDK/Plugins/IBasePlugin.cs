// Stand-in for the host's plug-in contract (MPModel.Interfaces.Plugins.IBasePlugin): what the host
// calls on a plug-in it has found. It hands in the SDK's ICoupler, so it is built with the SDK
// stand-in, like CouplerEventArgs.
using System;
using MPModel.EventsArgs;
using MPModel.EventsArgs.Plugins;

namespace MPModel.Interfaces.Plugins
{
    public interface IBasePlugin : IWpfPlugin
    {
        /// <summary>
        /// The host hands in the connected instrument; null arguments when it was disconnected.
        /// </summary>
        void ConnectionChangedCallback(object sender, CouplerEventArgs args);

        /// <summary>
        /// The plug-in tells the host whether it may be used with the connected instrument.
        /// </summary>
        event EventHandler<EnablePluginEventArgs> PluginEnableChanged;

        /// <summary>
        /// Status texts the host shows ("Script succeeded (...)", "Executed loop : n/N"...).
        /// </summary>
        event EventHandler<PluginEventArgs> PluginStateChanged;
    }
}
