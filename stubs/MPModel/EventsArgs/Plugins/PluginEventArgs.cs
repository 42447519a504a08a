// Stand-in for the host's plug-in status event (MPModel.EventsArgs.Plugins.PluginEventArgs): the
// status text a plug-in shows in the host, or a request the host sends to a plug-in.
using System;
using MPModel.Enums;

namespace MPModel.EventsArgs.Plugins
{
    public class PluginEventArgs : EventArgs
    {
        public PluginEventArgs(string statusLabel)
        {
            StatusLabel = statusLabel;
        }

        public string StatusLabel { get; private set; }

        /// <summary>
        /// The request's parameters, as the host's sender gives them.
        /// </summary>
        public object ObjectParameter { get; set; }

        public EPluginType Type { get; set; }
    }
}
