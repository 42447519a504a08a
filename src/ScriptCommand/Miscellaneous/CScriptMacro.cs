using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Alphaleonis.Win32.Filesystem;
using MPModel.Enums;
using MPModel.Exceptions;
using LanraRa.BusinessObjects;
using LanraRa.Controllers;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;

namespace LanraRa.ScriptCommand.Miscellaneous
{
    /// <summary>
    /// Runs another script file, with the same coupler, arguments and parent, as one command.
    /// </summary>
    public class CScriptMacro : CAbstractCommand, IScriptCommand
    {
        #region Fields

        private string m_scriptFilename = string.Empty;


        private readonly string[] m_arborescence = { "Miscellaneous", "Execute script" };

        #endregion

        #region Constructors

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name of the script file to run.
        /// </summary>
        /// <value>The name of the script file to run.</value>
        public string ScriptFilename
        {
            get { return m_scriptFilename; }
            set
            {
                if (m_scriptFilename != value)
                {
                    m_scriptFilename = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        #region Properties substitution

        /// <summary>
        /// Get Name of the command
        /// </summary>
        /// <value>The default name.</value>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Execute script"; }
        }

        /// <summary>
        /// Gets In parameters
        /// </summary>
        /// <value>The in parameter.</value>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(m_scriptFilename))
                {
                    return Path.GetFileNameWithoutExtension(m_scriptFilename);
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets  Out Parameter
        /// </summary>
        /// <value>The out parameter.</value>
        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        public override IEnumerable<PropertyParameters.PropertyField> GetProperties()
        {
            var scriptFileNameField = new PropertyParameters.StringTextBoxPropertyField("Script File to run", "Defines the path of the script file  to execute.",
                                                                                PropertyParameters.PropertyHelper<CScriptMacro>.GetProperty(t => t.ScriptFilename),
                                                                                PropertyParameters.FieldType.FileTextBox, this)
                                      {
                                          ExtensionFilter = "MPM3 script file (*.lanrara)|*.lanrara"
                                      };

            return new List<PropertyParameters.PropertyField>
                {
                    scriptFileNameField
                };
        }

        public override bool Exists(ICoupler coupler)
        {
            // Same coupler name test as ExternalCall, made on the static plugin coupler.
            return coupler != null && CScriptPlugin.Coupler.Name != "MP007";
        }

        /// <summary>
        /// Gets tool tip
        /// </summary>
        /// <value>ToolTipText</value>
        public override string ToolTipText
        {
            get { return "Execute a script file"; }
        }

        /// <summary>
        /// Gets description
        /// </summary>
        /// <value>DescriptionText</value>
        public override string DescriptionText
        {
            get { return "Execute a script file"; }
        }

        /// <summary>
        /// Gets tree display map for the menu
        /// </summary>
        /// <value>Arborescence member </value>
        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Replication of the current command with esentially the same arguments
        /// </summary>
        /// <returns>IScriptCommand</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Only the file name is copied; Name and ExpectedReturnCode keep their defaults on the
            // clone.
            var clone = new CScriptMacro { ScriptFilename = m_scriptFilename };


            return clone;
        }

        /// <summary>
        /// Executes current command
        /// </summary>
        /// <param name="coupler">coupler used to communicate with the terminal</param>
        /// <param name="args">Arguments used to perform the methods</param>
        /// <param name="parent"> </param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // by forward instruction base class
            base.ExecuteNative(coupler, args, parent);

            // An empty name and a missing file raise the same error code; only the empty case
            // carries a message.
            if (string.IsNullOrWhiteSpace(m_scriptFilename))
                throw new CMPException(EErrorCode.FileIsEmpty, "_scriptFilename", "ExecuteNative", null, "File name is empty");

            if (File.Exists(m_scriptFilename))
                CFileController.ExcecuteScript(m_scriptFilename, coupler, args, parent);
            else
                throw new CMPException(EErrorCode.FileIsEmpty, "_scriptFilename", "ExecuteNative", null);
        }

        #endregion
    }
}
