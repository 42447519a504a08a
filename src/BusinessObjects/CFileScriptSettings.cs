/*
 * Supplies file-dialog settings for script files by reading the state of a CScriptModel's active
 * file. Loading and saving share one extension table that maps "MPScr" and "lanrara" to the
 * "Script" type name. The initial folder comes from CPersistentContext.ScriptDirectory.
 */
using System.Collections.Generic;
using MPModel.Interfaces.Plugins;
using MPModel.Resources;
using MPModel.Tools;

namespace LanraRa.BusinessObjects
{
    /// <summary>
    /// Settings to save the context of a file  script
    /// </summary>
    public class CFileScriptSettings : IFileSettings
    {
        #region Constants

        internal const string FILE_TYPE_NAME = "Script";
        /// <summary>
        /// Both FileExtensionLoad and FileExtensionSave return this same dictionary instance, so a
        /// change to it affects both.
        /// </summary>
        internal static Dictionary<string, string> SCRIPT_EXTENSION = new Dictionary<string, string>()
                                                                                       {
                                                                                           {"MPScr", "Script"},
                                                                                           {"lanrara", "Script"},
                                                                                       };

        #endregion Constants

        #region Constructors

        public CFileScriptSettings(CScriptModel model)
        {
            m_model = model;
        }

        #endregion Constructors
        #region Fields

        private readonly CScriptModel m_model;

        #endregion Fields

        #region Properties

        #region IFileSettings Members

        public string FileTypeName
        {
            get { return FILE_TYPE_NAME; }
        }

        public bool CurrentFileSaved
        {
            // Reports saved when there is no model or no active file, so having nothing open
            // counts as having no unsaved changes.
            get { return m_model == null || m_model.ActiveFile == null || m_model.ActiveFile.Saved; }
        }

        public string InitialDirectory
        {
            get { return CPersistentContext.ScriptDirectory; }
        }

        public string Filename
        {
            get { return m_model != null && m_model.ActiveFile != null ? m_model.ActiveFile.Filename : null; }
            // Assignments are ignored; the getter reads the name only from the model's active
            // file.
            set
            {
                //do nothing since it's calcul by the script model
            }
        }

        public HistoricalList<string> RecentFiles
        {
            // Unlike the members above, this property and IsFilenameDefined read m_model with no
            // null check, so they need a model.
            get { return m_model.RecentFiles; }
        }

        public Dictionary<string, string> FileExtensionLoad
        {
            get { return SCRIPT_EXTENSION; }
        }

        public Dictionary<string, string> FileExtensionSave
        {
            get { return SCRIPT_EXTENSION; }
        }

        public bool IsFilenameDefined
        {
            // A model with no active file reports no defined filename.
            get { return (m_model.ActiveFile != null) ? (m_model.ActiveFile.IsFilenameDefined) : false; }
        }

        #endregion IFileSettings Members

        #endregion Properties
    }
}
