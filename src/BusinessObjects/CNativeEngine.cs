/*
 * Runs script commands as objects directly against an ICoupler, not as text; the string overloads
 * of ExecuteCommand throw NotSupportedException. The engine state follows the coupler:
 * ENGINE_READY when one is set, NO_COUPLER otherwise. StateChanged is raised, carrying the
 * previous state, only on a real change. The engine passes itself to each command's
 * GlobalExecuteNative, and RegisterMessage appends lines to the log queue. When a command throws,
 * selected device errors trigger a communication reset and a broadcast ApplyCurrentConfigMessage,
 * and the command's own Result is returned in every case.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;
using MPModel.Config;
using MPModel.EventsArgs.Plugins;
using MPModel.Exceptions;
using MPModel.Tools;
using MPModel.Enums;
using LanraRa.EventsArgs;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Tools;
using INativeCommandParent = LanraRa.ScriptCommand.Interfaces.INativeCommandParent;
using LanraRa.Enums;


namespace LanraRa.BusinessObjects
{
    public class CNativeEngine : IScriptEngine, ILogTextChanged, INativeCommandParent
    {
        #region Fields

        /// <summary>
        /// This is only the initial capacity. Queue&lt;T&gt; grows past it, so it does not limit
        /// the log size.
        /// </summary>
        private const int DefaultQueueCapacity = 500;
        private readonly Queue<string> _log;
        private readonly CScriptPlugin _plugin;
        private ICoupler _coupler;
        private EEngineState _state;

        #endregion Fields

        #region Constructors

        public CNativeEngine(CScriptPlugin plugin, ICoupler coupler)
        {
            _plugin = plugin;
            _coupler = coupler;
            _log = new Queue<string>(DefaultQueueCapacity);
            // The constructor sets the field directly and bypasses the State setter, so no
            // StateChanged event is raised for the initial state.
            _state = _coupler != null ? EEngineState.ENGINE_READY : EEngineState.NO_COUPLER;
        }

        #endregion Constructors

        #region Properties

        #region IScriptEngine Members

        public ICoupler Coupler
        {
            get { return _coupler; }
            set
            {
                // Assigning the same non-null coupler again is ignored. A different coupler, or
                // null, re-derives the state, and State raises StateChanged only if the value
                // differs. For example, swapping one coupler for another keeps ENGINE_READY and
                // raises nothing.
                if(value != null && value == _coupler)
                    return;
                _coupler = value;
                State = _coupler != null ? EEngineState.ENGINE_READY : EEngineState.NO_COUPLER;
            }
        }

        #endregion IScriptEngine Members

        #region ILogTextChanged Members

        public Queue<string> LogText
        {
            get { return _log; }
        }

        public EEngineState State
        {
            get { return _state; }
            set
            {
                if(_state == value)
                    return;
                var oldstate = _state;
                _state = value;
                OnStateChanged(new CEngineStateEventArgs(oldstate));
            }
        }

        public string LastError { get; set; }

        #endregion ILogTextChanged Members
        #endregion Properties

        #region ILogTextChanged Members

        public event EventHandler<CStringEventArgs> LogTextChanged;

        public event EventHandler LogClear;

        public event EventHandler<CEngineStateEventArgs> StateChanged;

        #endregion ILogTextChanged Members

        #region Methods

        protected virtual void OnLogTextChanged(CStringEventArgs e)
        {
            var handler = LogTextChanged;
            if(handler != null)
                handler(this, e);
        }

        protected virtual void OnLogCleared(EventArgs e)
        {
            var handler = LogClear;
            if(handler != null)
                handler(this, e);
        }

        protected virtual void OnStateChanged(CEngineStateEventArgs e)
        {
            var handler = StateChanged;
            if(handler != null)
                handler(this, e);
        }
        #endregion Methods
        #region IScriptEngine Members

        public void ResetEngine()
        {
        }

        public CScriptResult ExecuteCommand(string command)
        {
            throw new NotSupportedException();
        }

        public CScriptResult ExecuteCommand(string command, ScriptCommandArgs args)
        {
            throw new NotSupportedException();
        }

        public void UpdateLog()
        {
            UpdateLog(true, false);
        }

        public void UpdateLog(bool updateLog, bool clearLog)
        {
            if(_log == null)
                return;

            // The clear signal comes before the update. The update's text argument is empty: the
            // lines stay in LogText, which this method does not dequeue.
            if(clearLog)
                OnLogCleared(EventArgs.Empty);
            if(updateLog)
                OnLogTextChanged(new CStringEventArgs(string.Empty));
        }

        public CScriptResult ExecuteCommand(IScriptCommand command, ScriptCommandArgs args)
        {
            var scriptCommand = command as CAbstractCommand;
            // Only CAbstractCommand instances can run. Anything else gets a result built with
            // (false, false), and the coupler is not touched.
            if(scriptCommand == null)
                return new CScriptResult(false, false);

            try
            {
                // Every exception from the command is caught here and not rethrown; the outcome is
                // read from scriptCommand.Result afterwards.
                scriptCommand.GlobalExecuteNative(_coupler, args, this);
            }
            catch(Exception e)
            {
                var exception = e as CMP300Exception;
                if(exception != null)
                {
                    // For this error code the link is reset and the current configuration is
                    // broadcast again. If that recovery fails, the error is only traced.
                    if(exception.ErrorCode == 3901)
                    {
                        try
                        {
                            Coupler.ResetCommunication();
                            Messenger.Default.Send(new ApplyCurrentConfigMessage());
                        }
                        catch(Exception ex)
                        {
                            CFileTools.TraceError(ex);
                        }
                    }
                }
                else
                {
                   
                    var mpmException = e as CMPException;
                    if (mpmException != null)
                    {
                       // For these three description codes the plugin is told a retry is under
                       // way, the link is reset and the configuration is re-sent. If any of that
                       // throws, the result is flagged CriticalFailed and the plugin is told the
                       // connection is lost.
                       if (mpmException.DescriptionCode == EErrorCode.INTERNAL_ERROR.ToString()
                            || mpmException.DescriptionCode == EErrorCode.CARD_LOST.ToString()
                            || mpmException.DescriptionCode == EErrorCode.CAPTURE_LOST.ToString())
                            {

                           
                            try
                            {
                                _plugin.OnPluginStateChanged(new PluginEventArgs("Retry connection"));
                                Coupler.ResetCommunication();
                                Messenger.Default.Send(new ApplyCurrentConfigMessage());
                            }
                            catch (Exception)
                            {
                                scriptCommand.Result.CriticalFailed = true;
                                _plugin.OnPluginStateChanged(new PluginEventArgs("Connection lost"));
                            }
                        }

                       // This check is independent of the one above, so one exception can trigger
                       // both; here the configuration is re-sent without a reset.
                       if (mpmException.ErrorCode == 0xDB)
                       {
                               Messenger.Default.Send(new ApplyCurrentConfigMessage());
                           
                       }
                    }                  
                }
            }
            
            // LastError is overwritten only when the command reports an error, so a successful
            // command keeps the previous message. For example, a command whose DefaultName is
            // "Power On" and whose error is "timeout" sets "Power On: timeout".
            if(!string.IsNullOrEmpty(scriptCommand.Result.LastError))
                LastError = scriptCommand.DefaultName + ": " + scriptCommand.Result.LastError;

            return scriptCommand.Result;
        }

        public void RegisterMessage(string msg)
        {
            // Lines are only enqueued here. Nothing in this class removes them, so they stay
            // queued until a reader of LogText takes them out.
            _log.Enqueue(msg);
        }
        #endregion IScriptEngine Members
    }
}
