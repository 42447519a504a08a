// Stand-in for the host's event that enables or disables a plug-in
// (MPModel.EventsArgs.Plugins.EnablePluginEventArgs).
using System;

namespace MPModel.EventsArgs.Plugins
{
    public class EnablePluginEventArgs : EventArgs
    {
        public EnablePluginEventArgs(bool enable)
        {
            Enable = enable;
        }

        public bool Enable { get; private set; }
    }
}
