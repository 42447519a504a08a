// Stand-in for the host's helper that runs an action on the user-interface thread
// (MPModel.Tools.Wpf.CrossThreadUtility). The host posts the action to its dispatcher; the
// stand-in has none and runs it on the calling thread.
using System;

namespace MPModel.Tools.Wpf
{
    public static class CrossThreadUtility
    {
        public static void InvokeAction(Action action)
        {
            action();
        }

        public static T InvokeAction<T>(Func<T> function)
        {
            return function();
        }
    }
}
