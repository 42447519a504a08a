using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MPModel.Tools;
using LanraRa.Interfaces;

namespace LanraRa.BusinessObjects
{
    /// <summary>
    /// State of the plug-in: the open script files and the active one, the engine, the commands
    /// the connected coupler offers, the loop and stop-on-error settings with their counters, and
    /// the recent files. Only the project part (file paths, active index, loop settings) is
    /// written when the model is serialised.
    /// </summary>
    public class CScriptModel
    {
        #region Fields

        private List<CCommandID> _availableCommandList;

        #endregion Fields

        #region Constructors

        public CScriptModel()
            : this(new List<CScriptFile>(), null, null, new HistoricalList<string>(CScriptPlugin.RECENT_FILES_CAPACITY))
        {
        }

        public CScriptModel(List<CScriptFile> fileList, List<CCommandID> availableCommandList, IScriptEngine engine, HistoricalList<string> recentFiles)
        {
            FileList = fileList;
            _availableCommandList = availableCommandList ?? new List<CCommandID>();
            Engine = engine;
            RecentFiles = recentFiles;
            RelativeFileList = new List<string>();
        }

        #endregion Constructors

        #region Properties

        [XmlIgnore]
        public List<CScriptFile> FileList { get; set; }

        /// <summary>
        /// Paths of the script files, relative to the project, as written in a project.
        /// </summary>
        public List<string> RelativeFileList { get; set; }

        public int ActiveFileIndex { get; set; }

        [XmlIgnore]
        public CScriptFile ActiveFile
        {
            get { return IsValid(ActiveFileIndex) ? FileList[ActiveFileIndex] : null; }
        }

        [XmlIgnore]
        public IScriptEngine Engine { get; private set; }

        [XmlIgnore]
        public HistoricalList<string> RecentFiles { get; private set; }

        /// <summary>
        /// Commands the connected coupler offers; setting it raises AvailableCommandListChanged.
        /// </summary>
        [XmlIgnore]
        public List<CCommandID> AvailableCommandList
        {
            get { return _availableCommandList; }
            set
            {
                _availableCommandList = value;
                OnAvailableCommandListChanged(EventArgs.Empty);
            }
        }

        public int LoopNb { get; set; }

        public bool StopOnError { get; set; }

        [XmlIgnore]
        public bool IsLoop
        {
            get { return LoopNb > 1; }
        }

        [XmlIgnore]
        public string LastScriptError { get; set; }

        /// <summary>
        /// Passes run to their end, and among them those with a failed command.
        /// </summary>
        [XmlIgnore]
        public int LoopNbExec { get; set; }

        [XmlIgnore]
        public int LoopNbNok { get; set; }

        #endregion Properties

        #region Methods

        public bool IsValid(int index)
        {
            return FileList != null && index >= 0 && index < FileList.Count;
        }

        #endregion Methods

        #region Events

        public event EventHandler FileListChanged;

        public void OnFileListChanged(EventArgs e)
        {
            EventHandler handler = FileListChanged;
            if (handler != null)
                handler(this, e);
        }

        public event EventHandler AvailableCommandListChanged;

        protected void OnAvailableCommandListChanged(EventArgs e)
        {
            EventHandler handler = AvailableCommandListChanged;
            if (handler != null)
                handler(this, e);
        }

        #endregion Events
    }
}
