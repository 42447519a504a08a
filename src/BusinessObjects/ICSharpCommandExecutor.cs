/*
 * Runs a C# command on a coupler a given number of times, reporting messages and each completed
 * loop through events.
 */
using System;
using MPSDK;

namespace LanraRa.BusinessObjects
{
    public interface ICSharpCommandExecutor<out T>
    {
        event EventHandler<ExecutorMessageEventArgs> MessageAvailable;
        event EventHandler<ExecutorLoopEventArgs> LoopExecuted;
        T ExecuteCommand(ICoupler coupler, bool rethrowException, int loopCount);
    }
}
