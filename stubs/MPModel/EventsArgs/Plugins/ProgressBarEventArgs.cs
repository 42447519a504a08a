// Stand-in for the host's progress event (MPModel.EventsArgs.Plugins.ProgressBarEventArgs).
using System;

namespace MPModel.EventsArgs.Plugins
{
    public class ProgressBarEventArgs : EventArgs
    {
    }
}
