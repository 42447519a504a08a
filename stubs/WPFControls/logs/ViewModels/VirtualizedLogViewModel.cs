// Stand-in for the control library's log view model (WPFControls.logs.ViewModels.VirtualizedLogViewModel):
// the lines the log view shows.
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;

namespace WPFControls.logs.ViewModels
{
    public class VirtualizedLogViewModel : ViewModelBase
    {
        public VirtualizedLogViewModel()
        {
            VirtualLogsCollection = new ObservableCollection<ILogLine>();
        }

        public ObservableCollection<ILogLine> VirtualLogsCollection { get; private set; }

        /// <summary>
        /// Adds a line; the derived log decides how a T becomes lines.
        /// </summary>
        public virtual void AddLogLine<T>(T log)
        {
            var line = log as ILogLine;
            if (line != null)
                VirtualLogsCollection.Add(line);
        }

        public void EraseLogs()
        {
            VirtualLogsCollection.Clear();
        }
    }
}
