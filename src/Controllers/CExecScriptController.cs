/*
 * Runs lists of script commands on a background task against the model's engine, in
 * single-command, whole-script or repeated-loop mode, and also creates script files in the model's
 * file list. Execute refuses overlapping runs, then starts a Task that marks the engine Busy and
 * calls RunScriptJob, which dispatches by mode to RunScript; RunScript steps through the commands
 * while honouring pause, cancellation, breakpoints and StopOnError. When the task ends,
 * OnScriptRunCompleted returns the engine to Idle, raises the finish notifications and signals
 * ExecutionFinishReset. The caller thread and the worker share pause state through _pause and an
 * AutoResetEvent, and Abort cancels the token and releases the pause so a blocked worker can
 * leave.
 */
#region using
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using MPModel.Enums;
using MPModel.Exceptions;
using MPModel.Interfaces;
using MPModel.Tools.Wpf;
using LanraRa.BusinessObjects;
using LanraRa.EventsArgs;
using LanraRa.Messages;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK.Tools;
using WPFControls.Charts.ViewModels;
using LanraRa.Enums;

#endregion //using

namespace LanraRa.Controllers
{
    public class CExecScriptController
    {
        #region Fields
        /// <summary>
        /// Used as the completion percentage and also as the modulus for RunScript's periodic log
        /// flush, which is checked at indexes 0, 100, 200 and so on.
        /// </summary>
        private const Int32 FINISH_PERCENT = 100;
        private const Int32 NO_INCREMENT_INDEX = -10;

        private readonly CScriptModel _scriptModel;
        /// <summary>
        /// Created signalled so the first WaitOne of a run passes. Being auto-reset, it closes
        /// again after each pass, so a paused worker blocks on its next command until something
        /// sets it.
        /// </summary>
        private readonly AutoResetEvent _pauseSemaphore;

        /// <summary>
        /// Read by the worker before each command. When it is true, RunScript skips its own Set and
        /// waits in WaitOne until a Pause call releases it.
        /// </summary>
        private Boolean _pause;
        /// <summary>
        /// Set in Execute and cleared in OnScriptRunCompleted; both Abort overloads do nothing
        /// while it is false.
        /// </summary>
        private Boolean _executionRunning;
        /// <summary>
        /// Replaced at the start of every run, so Abort always cancels the token of the current
        /// run.
        /// </summary>
        private CancellationTokenSource _cancellationSource;
        #endregion //Fields

        #region Properties
        private Int32 _progressPercent;
        /// <summary>
        /// Moves only when the percentage has advanced by more than one point since the last
        /// update, or first reaches 100.
        /// </summary>
        private Int32 _progressPercentLastReport;
        #endregion //Properties

        #region Constructor
        /// <summary>
        /// The pause event starts signalled so a fresh controller does not block the first command
        /// it runs.
        /// </summary>
        public CExecScriptController(CScriptModel model)
        {
            _scriptModel = model;
            BackgroundWorker m_bgWorker = new BackgroundWorker
                                              {
                                                  WorkerReportsProgress = true,
                                                  WorkerSupportsCancellation = true
                                              };
            m_bgWorker.RunWorkerCompleted += m_bgWorker_RunWorkerCompleted;

            _pauseSemaphore = new AutoResetEvent(true);
        }

        /// <summary>
        /// Passes straight through to the model. RunScript and OnScriptRunCompleted read it while a
        /// run is in progress, so changing it mid-run affects the remaining commands and the
        /// reported error.
        /// </summary>
        public Boolean StopOnError
        {
            set { _scriptModel.StopOnError = value; }
            get { return _scriptModel.StopOnError; }
        }

        #endregion //Constructor

        #region Methods
        /// <summary>
        /// Always appends and makes the new file active. The name comes from the shared static
        /// counter, e.g. a counter of 3 gives "Script3" and leaves the counter at 4.
        /// </summary>
        public void CreateFileFromPlugin()
        {
            _scriptModel.FileList.Add(new CScriptFile("Script" + CScriptPlugin.SCRIPT_COUNTER));
            CScriptPlugin.SCRIPT_COUNTER++;
            _scriptModel.ActiveFileIndex = _scriptModel.FileList.Count - 1;
            _scriptModel.OnFileListChanged(System.EventArgs.Empty);
        }

        /// <summary>
        /// Replaces the active file in place rather than appending, falling back to index 0 when
        /// IsValid rejects the active index. It appends only when that index is past the end; on an
        /// empty list index 0 exceeds -1, so a file is added.
        /// </summary>
        public void CreateFile()
        {
            var index = _scriptModel.IsValid(_scriptModel.ActiveFileIndex) ? _scriptModel.ActiveFileIndex : 0;
            if (index > (_scriptModel.FileList.Count - 1))
            {
                _scriptModel.FileList.Add(new CScriptFile("Script" + CScriptPlugin.SCRIPT_COUNTER));
                CScriptPlugin.SCRIPT_COUNTER++;
            }
            else
            {
                _scriptModel.FileList[index] = new CScriptFile("Script" + CScriptPlugin.SCRIPT_COUNTER);
                CScriptPlugin.SCRIPT_COUNTER++;
            }
            _scriptModel.OnFileListChanged(System.EventArgs.Empty);
        }

        

        public void ExecuteCommand(IScriptCommand command)
        {
            // A one-element list run from index 0 with a single pass.
            Execute(new List<IScriptCommand> { command }, 0, 1, EExecMode.Single);
        }

        public void ExecuteScript(List<IScriptCommand> commands, Int32 beginIndex)
        {
            // beginIndex lets one pass resume part way through the list.
            Execute(commands, beginIndex, 1, EExecMode.EntireScript);
        }

        public void ExecuteLoop(List<IScriptCommand> commands, Int32 nbLoop)
        {
            // Every pass starts at index 0 and the passes repeat nbLoop times.
            Execute(commands, 0, nbLoop, EExecMode.Loop);
        }

        /// <summary>
        /// Bundles the run parameters that the task body hands to RunScriptJob.
        /// </summary>
        struct SExecArgs
        {
            public int BeginIndex { get; set; }
            public EExecMode Mode { get; set; }
            public Int32 NbLoop { get; set; }
            public List<IScriptCommand> Commands { get; set; }
        }

        /// <summary>
        /// RunScriptJob has cases only for Loop, Single and EntireScript.
        /// </summary>
        public enum EExecMode
        {
            Step = 0,
            EntireScript = 1,
            Loop = 2,
            Single = 3
        }

        private void Execute(List<IScriptCommand> commands, Int32 beginIndex, Int32 nbLoop, EExecMode mode)
        {
            // Blocks a second run while one is in progress. The flag is cleared only in
            // OnScriptRunCompleted. A run that does not start still releases a waiter.
            if (_executionRunning || commands == null || commands.Count == 0)
            {
                ExecutionFinishReset.Set();
                return;
            }
            _executionRunning = true;
            _cancellationSource = new CancellationTokenSource();
            // Because the token is given to the Task, a cancel issued before the task starts marks
            // it Canceled without running the body. The continuation still runs in that case and
            // clears _executionRunning.
            Task t = new Task(() =>
                                  {
                                      //state=running & reset state 
                                      if (_scriptModel.Engine.State != EEngineState.Idle)
                                          return;
                                      // Reached only when the engine was Idle. When it was not,
                                      // the body returned without running anything, and
                                      // OnScriptRunCompleted still forces the engine back to Idle.
                                      var sExecArgs = new SExecArgs
                                                          {
                                                              Mode = mode,
                                                              BeginIndex = beginIndex,
                                                              NbLoop = nbLoop,
                                                              Commands = commands
                                                          };

                                      _scriptModel.Engine.State = EEngineState.Busy;
                                      // Cleared so that the error read at completion belongs to
                                      // this run only.
                                      _scriptModel.Engine.LastError = null;
                                      try
                                      {
                                          RunScriptJob(sExecArgs, _cancellationSource.Token);
                                      }
                                      catch (DirectoryNotFoundException)
                                      {
                                          // A DirectoryNotFoundException becomes the coded message
                                          // "SCR2300 Error while writing log file" rather than
                                          // faulting the task. Any other exception faults the task
                                          // and is handled in OnScriptRunCompleted.
                                          _scriptModel.Engine.LastError = string.Join(" ",
                                                                                      new[]
                                                                                          {
                                                                                              "SCR2300",
                                                                                              "Error while writing log file"
                                                                                          });
                                      }

                                  }, _cancellationSource.Token);
            // ExecuteSynchronously runs the continuation on the thread that completed the task,
            // directly after the body.
            t.ContinueWith(OnScriptRunCompleted, TaskContinuationOptions.ExecuteSynchronously);
            t.Start();
        }

        void OnScriptRunCompleted(Task task)
        {
            // For a faulted task, the innermost exception's message replaces any LastError set
            // during the run.
            if (task.IsFaulted && task.Exception != null)
                _scriptModel.Engine.LastError = task.Exception.GetBaseException().Message;
            // The run's error is reported only when StopOnError is set; otherwise none is, and
            // none is kept from an older run.
            _scriptModel.LastScriptError = _scriptModel.StopOnError ? _scriptModel.Engine.LastError : null;
            _scriptModel.Engine.State = EEngineState.Idle;
            // Passed to CrossThreadUtility.InvokeAction instead of being called directly on the
            // task thread, because it builds chart view models.
            CrossThreadUtility.InvokeAction(LoadGraphes);
            OnExecutionFinished(new CommandExecutedArgs(null));
            Messenger.Default.Send(new ExecutionStateMessage(false));
            // Cleared before the event is set, so a waiter woken by ExecutionFinishReset can start
            // a new run at once without being refused.
            _executionRunning = false;
            ExecutionFinishReset.Set();
        }

        public void Abort(Boolean noRecovery)
        {
            // There is nothing to cancel when no run has started or the last one has already
            // finished.
            if (_cancellationSource == null || !_executionRunning) return;
            if (noRecovery)
            {
                // Only the token is signalled. The coupler is not aborted. The pause is then
                // released so that a worker blocked in WaitOne wakes and sees the token.
                _cancellationSource.Cancel();
                Pause(false);

            }
            else
            {
                // The recoverable path also aborts the coupler before cancelling.
                Abort();
            }
        }

        public void Abort()
        {
            if (!_executionRunning) return;
            try
            {
                // Any exception from the coupler abort is swallowed so that the cancel and unpause
                // below still happen.
                _scriptModel.Engine.Coupler.Abort();
            }
            catch (Exception)
            {
            }
            // Cancelling comes before unpausing so that a worker blocked in WaitOne wakes, reaches
            // the token check and returns instead of staying blocked or running the next command.
            _cancellationSource.Cancel();
            Pause(false);
        }

        public Boolean IsPaused()
        {
            return _pause;
        }

        /// <summary>
        /// Toggles the pause. Resuming sets the event at once, while pausing only flips the flag,
        /// so the worker stops before its next command and never in the middle of one.
        /// </summary>
        public void Pause()
        {
            _pause = !_pause;
            if (!_pause)
                _pauseSemaphore.Set();
        }

        /// <summary>
        /// Unlike the toggle, this sets the state explicitly: calling Pause(true) twice leaves the
        /// run paused.
        /// </summary>
        public void Pause(Boolean doPause)
        {
            _pause = doPause;
            if (!_pause)
                _pauseSemaphore.Set();
        }

        /// <summary>
        /// Set when a run finishes and also when Execute refuses a run. Being auto-reset, each Set
        /// releases a single waiter.
        /// </summary>
        public AutoResetEvent ExecutionFinishReset = new AutoResetEvent(false);

        public void ResetEngine()
        {
            _scriptModel.Engine.ResetEngine();
        }

        #endregion //Methods

        #region Private
        #region Methods
        /// <summary>
        /// index is zero-based and the division truncates. For example, index 0 of 4 gives 25,
        /// index 0 of 3 gives 33, and the last index always gives 100; a total of 0 returns 100.
        /// </summary>
        private Int32 GetPercent(Int32 index, Int32 total)
        {
            if (total == 0)
                return FINISH_PERCENT;

            return (index + 1) * FINISH_PERCENT / total;
        }

        /// <summary>
        /// Splits on both backslash and slash, keeps the last segment, then keeps the text before
        /// its first dot. For example, C:\dir/run.v2.txt gives "run"; a null path gives "".
        /// </summary>
        public String GetFileNameWithoutPathAndExt(String filePath)
        {
            if (filePath == null)
                return "";

            var path = filePath.Split("\\/".ToCharArray());
            var fileName = path.Last();
            if (fileName == null)
                return filePath;
            return fileName.Contains(".") ? fileName.Split(".".ToCharArray()).First() : fileName;
        }

        private void RunScriptJob(SExecArgs sExecArgs, CancellationToken token)
        {
            // The matching ExecutionStateMessage(false) is sent from OnScriptRunCompleted.
            Messenger.Default.Send(new ExecutionStateMessage(true));
            var execArgs = sExecArgs;
            // Public, and it keeps its value after the run ends.
            CurrentExecutionMode = execArgs.Mode;
            var commands = execArgs.Commands;
            var beginIndex = execArgs.BeginIndex;
            var nbLoop = execArgs.NbLoop;
            switch (CurrentExecutionMode)
            {
                case EExecMode.Loop:

                    OnStartedLoopExecution(new System.EventArgs());
                    // A single args object is reused for every pass; only LoopPosition changes,
                    // counting from 1.
                    var args = new ScriptCommandArgs
                        {
                            ExecMode = EExecMode.Loop,
                            NbLoop = nbLoop
                        };
                    var dt1 = DateTime.Now;
                    for (var i = 0; i < nbLoop; i++)
                    {
                        // Cancellation is checked before each pass, and a pass also stops itself
                        // on cancel. Breaking here skips FinishedLoopExecution.
                        if (token.IsCancellationRequested)
                            break;

                        args.LoopPosition = i + 1;
                        _scriptModel.Engine.LogText.Enqueue(string.Format("Loop {0}", args.LoopPosition));
                        // True means the pass stopped early through cancellation, a breakpoint, a
                        // critical failure, or a failure while StopOnError is set. The loop then
                        // raises FinishedLoopExecution and stops.
                        var loopFailed = RunScript(commands, beginIndex, token, args);
                        // Non-null args route to LoopExecutedChanged, carrying the zero-based pass
                        // index.
                        OnProgressChanged(new CLoopEventArgs(nbLoop, i));

                        if (loopFailed)
                        {
                            OnFinishedLoopExecution(new System.EventArgs());
                            break;
                        }
                        // Only the first pass starts at beginIndex; every later pass starts at 0.
                        beginIndex = 0;
                        if (i == (nbLoop - 1))
                        {
                            OnFinishedLoopExecution(new System.EventArgs());
                        }
                    }

                    var dt2 = DateTime.Now;
                    var totalMsLoop = (dt2 - dt1).TotalMilliseconds;
                    break;
                // Both modes make one pass with no loop args, and the early-stop result is
                // ignored.
                case EExecMode.Single:
                case EExecMode.EntireScript:
                    RunScript(commands, beginIndex, token, null);
                    break;
            }
        }

        public EExecMode CurrentExecutionMode { get; set; }

        private CScriptResult RunCommand(IScriptCommand command, CancellationToken token, ScriptCommandArgs args = null)
        {
            // A commented command, or any command after a cancel, returns a new CScriptResult
            // without calling the engine.
            if (command.Commented || token.IsCancellationRequested)
                return new CScriptResult();

            var result = _scriptModel.Engine.ExecuteCommand(command, args);

            return result;
        }

        /// <summary>
        /// Returns true when the pass stops early and false when it reaches the end of the list.
        /// </summary>
        private Boolean RunScript(List<IScriptCommand> commands, Int32 startIndex,
                               CancellationToken token, ScriptCommandArgs args = null)
        {
            if (commands == null)
                throw new CMPException(EErrorCode.nullValue, "CExecScriptController", "RunScript", null);

            var totalFaild = 0;
            var dt1 = DateTime.Now;
            var dt2 = DateTime.Now;

            for (var index = startIndex; index < commands.Count; index++)
            {
                var command = commands[index];
                // When the run is not paused, the event is set just before waiting, so WaitOne
                // passes immediately. When paused, the worker blocks here until Pause sets the
                // event.
                if (!this._pause) this._pauseSemaphore.Set();
                this._pauseSemaphore.WaitOne();

                if (token.IsCancellationRequested)
                    return true;

                // Only commands after the start index stop on a breakpoint, so resuming at a
                // breakpointed command runs it instead of stopping straight away.
                if ((index > startIndex) && command.Breakpoint)
                {
                    return true;
                }

                // Loop args are present only in loop mode.
                var result = (args != null)
                                 ? this.RunCommand(command, token, args)
                                 : this.RunCommand(command, token);

                this.OnProgressChanged();

                _progressPercent = GetPercent(index, commands.Count);
                // For example, with the last reported value at 10, a new value of 11 is skipped
                // but 12 is recorded; 100 is recorded once.
                if ((_progressPercent - _progressPercentLastReport) > 1 ||
                    (_progressPercent == FINISH_PERCENT && _progressPercent != _progressPercentLastReport))
                {
                    _progressPercentLastReport = _progressPercent;
                }
                // Counts failures that did not stop the pass; the count feeds LoopNbNok.
                if (result.Failed)
                    totalFaild++;

                // A critical failure always stops the pass; an ordinary failure stops it only when
                // StopOnError is set. The log is flushed first, and the pass counters below are
                // not updated.
                if (result.CriticalFailed || (result.Failed && _scriptModel.StopOnError))
                {
                    EngineUpdateLogForced();
                    return true;
                }

                // At indexes 0, 100, 200 and so on, the log is force-flushed if more than a second
                // has passed since the last flush.
                if (index % FINISH_PERCENT == 0)
                {
                    var diff = DateTime.Now - dt1;
                    if (diff.TotalMilliseconds > 1000)
                    {

                        EngineUpdateLogForced();
                        dt1 = DateTime.Now;
                    }
                }
            }

            EngineUpdateLogForced();
            var totalMs = (DateTime.Now - dt2).TotalMilliseconds;
            Console.Out.WriteLine("");
            Console.Out.WriteLine("");
            Console.Out.WriteLine("Lang = " + CPersistentContext.Language);
            Console.Out.WriteLine("TOTAL TIME = " + totalMs.ToString("N0"));
            Console.Out.WriteLine("");
            Console.Out.WriteLine("");

            // Updated only for passes that reach the end of the list. A pass with at least one
            // failure is counted as NOK.
            _scriptModel.LoopNbExec++;
            if (totalFaild > 0)
                _scriptModel.LoopNbNok++;

            
            return false;
        }

        private void EngineUpdateLogForced()
        {
            // The forced form of UpdateLog, as opposed to the no-argument call made after each
            // command.
            _scriptModel.Engine.UpdateLog(true, true);
        }
        #endregion //Methods

        #region Events

        public event EventHandler StartedLoopExecution;

        /// <summary>
        /// Raised from RunScriptJob on the task thread, so handlers that touch the UI must marshal
        /// themselves.
        /// </summary>
        protected void OnStartedLoopExecution(System.EventArgs e)
        {
            EventHandler handler = StartedLoopExecution;
            if (handler != null) handler(this, e);
        }

        public event EventHandler FinishedLoopExecution;

        protected void OnFinishedLoopExecution(System.EventArgs e)
        {
            EventHandler handler = FinishedLoopExecution;
            if (handler != null) handler(this, e);
        }

        public event EventHandler<CLoopEventArgs> LoopExecutedChanged;

        private void OnLoopExecutedChanged(CLoopEventArgs e)
        {
            // Raised on the task thread after every loop pass.
            EventHandler<CLoopEventArgs> handler = LoopExecutedChanged;
            if (handler != null) handler(this, e);
        }

        public event EventHandler<CommandExecutedArgs> CommandExecuted;

        private void OnCommandExecuted(CommandExecutedArgs e)
        {
            // Raised on the task thread after each command, always with null args.
            EventHandler<CommandExecutedArgs> handler = CommandExecuted;
            if (handler != null) handler(this, e);
        }

        public event EventHandler<CommandExecutedArgs> ScriptExecutionFinished;

        private void OnExecutionFinished(CommandExecutedArgs e)
        {
            // Raised from the completion continuation with null args.
            var handler = ScriptExecutionFinished;
            if (handler != null) handler(this, e);
        }

        private void m_bgWorker_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            // Unlike OnScriptRunCompleted, this keeps the previous LastScriptError when
            // StopOnError is off, and it does not clear _executionRunning.
            if (_scriptModel.StopOnError)
                _scriptModel.LastScriptError = _scriptModel.Engine.LastError;
            _scriptModel.Engine.State = EEngineState.Idle;
            LoadGraphes();
            OnExecutionFinished(new CommandExecutedArgs(null));
            Messenger.Default.Send(new ExecutionStateMessage(false));
            ExecutionFinishReset.Set();
        }

        private void LoadGraphes()
        {
            // Builds a chart view model for each stored graph and calls BuildView on it. The
            // static map is then cleared so that the next run does not build the same graphs
            // again.
            var graphes = CStaticGrapheLoad.m_graphes;
            if (graphes != null)
            {
                foreach (var key in graphes.Keys)
                {
                    CGraphe g = graphes[key];
                    var vm = new DynamicMeasureChartViewModel(g.Unit, g.Values);
                    vm.BuildView();
                }
            }
            CStaticGrapheLoad.m_graphes = null;
        }

        private void OnProgressChanged(CLoopEventArgs args)
        {
            // A null argument falls back to the per-command progress path.
            if (args == null)
            {
                OnProgressChanged();
                return;
            }
            OnLoopExecutedChanged(args);
        }

        private void OnProgressChanged()
        {
            // Refreshes the engine log and then notifies CommandExecuted subscribers.
            _scriptModel.Engine.UpdateLog();
            OnCommandExecuted(new CommandExecutedArgs(null));
        }

        public static void Cleanup()
        {
        }

        #endregion //Events
        #endregion //Private
    }
}
