/*
 * Shows script log text in a virtualized list and mirrors it to a file when the persistent
 * settings enable it. Messages arrive through the messenger: script loading errors go to
 * AddLogLine, while clear requests are received and ignored, and Cleanup unregisters both.
 * AddLogLine splits a text into log entries, turns each into a numbered UI line, queues them onto
 * the UI dispatcher and writes the raw text to the log file.
 */
using System.Linq;
using GalaSoft.MvvmLight.Threading;
using LanraRa.Converter;
using LanraRa.Logs;
using LanraRa.Messages;
using WPFControls.logs;
using WPFControls.logs.ViewModels;

namespace LanraRa.ViewModels
{
    public class ScriptLogViewModel : VirtualizedLogViewModel
    {
        private readonly ScriptLogManager _logManager;

        public ScriptLogViewModel()
        {
            _logManager = new ScriptLogManager();

            Subscribe();
        }

        private void Subscribe()
        {
            MessengerInstance.Register<ClearScriptLogMessage>(this, TreatReceivedMessage);
            MessengerInstance.Register<ScriptErrorLoadingMessage>(this, TreatReceivedMessage);
        }

        private void TreatReceivedMessage(ClearScriptLogMessage message) { }

        private void TreatReceivedMessage(ScriptErrorLoadingMessage message)
        {
            if (message == null || string.IsNullOrWhiteSpace(message.Content)) return;

            AddLogLine(message.Content);
        }

        public override void Cleanup()
        {
            base.Cleanup();
            MessengerInstance.Unregister<ClearScriptLogMessage>(this, TreatReceivedMessage);
            MessengerInstance.Unregister<ScriptErrorLoadingMessage>(this, TreatReceivedMessage);
        }

        public override void AddLogLine<T>( T log)
        {
            string scriptLog = log as string;
            // Non-string arguments become null through the as-cast and are dropped, as are blank
            // strings.
            if (string.IsNullOrWhiteSpace(scriptLog)) return;

            // Lines are built and numbered from 1 before dispatch, and ToArray forces that work to
            // run now, so the UI thread only adds them.
            ILogLine[] loglines = _logManager.GetLogs(scriptLog).Select((l, i) =>  _logManager.RetrieveUiObject(l, i + 1)).ToArray();

            DispatcherHelper.RunAsync(() =>
            {
                foreach (ILogLine line in loglines) VirtualLogsCollection.Add(line);
            }
            );
            LogScriptInFile(scriptLog);
        }

        private static void LogScriptInFile(string log)
        {
            if (!CPersistentContext.LogScriptEnabledSetting) return;

            // With a size limit enabled, the configured maximum is passed to AppendLog; otherwise
            // the text is appended without one.
            if (!CPersistentContext.MaxLogSizeEnabledSetting)
                CScriptConverter.AppendLog(CPersistentContext.LogScriptFileNameSetting, log);
            else
                CScriptConverter.AppendLog(CPersistentContext.LogScriptFileNameSetting, log, CPersistentContext.MaxLogSizeSetting);
        }
    }
}
