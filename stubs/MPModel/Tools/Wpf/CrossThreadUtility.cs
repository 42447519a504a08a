// Stand-in for the host's helper that runs an action on the user-interface thread
// (MPModel.Tools.Wpf.CrossThreadUtility). The host posts to its dispatcher; here the action runs
// on the synchronisation context of the thread that first used this class, when it has one, and
// on the calling thread otherwise.
using System;
using System.Threading;

namespace MPModel.Tools.Wpf
{
    public static class CrossThreadUtility
    {
        private static readonly SynchronizationContext UiContext = SynchronizationContext.Current;

        public static void InvokeAction(Action action)
        {
            if (UiContext == null || UiContext == SynchronizationContext.Current)
                action();
            else
                UiContext.Send(_ => action(), null);
        }
    }
}
