using System;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;

namespace LanraRa.ScriptCommand.Miscellaneous
{
    /// <summary>
    /// CError command is part of Miscellaneous list. This command shouldn't be use by the user in a script!
    /// It will be inserted in the command list if the downloaded script contains an error.
    /// </summary>
    public class CError : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// An empty path keeps this entry out of the command tree; it only stands in for a script
        /// entry that failed to load.
        /// </summary>
        private readonly string[] _arborescence = new string[] { };
        /// <summary>
        /// Starts empty rather than null so InParameter always has a string to show before the
        /// message is set.
        /// </summary>
        private string _error = "";

        [XmlElement()]
        /// <value>
        /// Gets and sets the error message
        /// </value>
        public string error
        {
            get
            {
                return _error;
            }
            set
            {
                // The UI event is raised on every assignment, even for the same message.
                _error = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore()]
        /// <summary>
        /// Gets the default name of the command.
        /// </summary>
        /// <value>
        /// The default name.
        /// </value>
        public override string DefaultName
        {
            get { return string.Empty; }
        }

        [XmlIgnore()]
        public override string InParameter
        {
            get { return _error; }
        }

        [XmlIgnore()]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Always true, so a loaded error entry can be told apart from normal commands.
        /// </summary>
        public bool errored
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// A null coupler is treated as not available, as in the other commands.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            return coupler != null;
        }

        public override string ToolTipText
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the description for this script command.
        /// </summary>
        /// <value>
        /// The tool tip.
        /// </value>
        public override string DescriptionText
        {
            get
            {
                return string.Empty;
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Clone this instance into a new script command with the same properties.
        /// </summary>
        /// <returns>
        /// The cloned script command.
        /// </returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var cmd = new CError { Name = Name, ExpectedReturnCode = ExpectedReturnCode, error = error };
            return cmd;
        }
    }
}
