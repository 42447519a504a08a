namespace LanraRa.BusinessObjects
{
    /// <summary>
    /// One script file of the plug-in: its name, whether it has been named and saved, and its
    /// commands.
    /// </summary>
    public class CScriptFile
    {
        #region Constructors

        public CScriptFile(string filename)
        {
            Filename = filename;
            Script = new CScript();
        }

        #endregion Constructors

        #region Properties

        public string Filename { get; set; }

        /// <summary>
        /// False until the user has given the file a name of his own.
        /// </summary>
        public bool IsFilenameDefined { get; set; }

        public bool Saved { get; set; }

        public CScript Script { get; set; }

        #endregion Properties
    }
}
