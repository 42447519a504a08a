using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Config;

namespace LanraRa.ScriptCommand
{
	/// <summary>
    /// CLoadConfigCommand script command. This command load a configuration file into the coupler and/or scope.
	/// </summary>
	public class CLoadConfigCommand : CAbstractCommand, IScriptCommand
	{
		private readonly string[] m_arborescence = { "Miscellaneous", "Load config" };
		private string m_configFilename = string.Empty;

        /// <value>
        /// Gets and sets the m_configFilename property
        /// </value>
        public string ConfigFilename
        {
            get
            {
                return m_configFilename;
            }
            set
            {
                if (m_configFilename != value)
                {
                    m_configFilename = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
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
            get { return "Load config"; }
        }

        [XmlIgnore()]
        public override string InParameter
		{
			get { return m_configFilename; }
		}

        [XmlIgnore()]
        public override string OutParameter
		{
			get { return string.Empty; }
		}


		public override IEnumerable<PropertyField> GetProperties()
		{
            StringTextBoxPropertyField configFile = new StringTextBoxPropertyField("Config File",
                                                        "Defines the path of the configuration file to execute.",
                                                            PropertyHelper<CLoadConfigCommand>.GetProperty(t => t.ConfigFilename),
                                                            FieldType.FileTextBox,  
                                                            this);

            configFile.ExtensionFilter = "MPManager config file (*.cfg)|*.cfg";

            List<PropertyField> fields = new List<PropertyField>();
            fields.Add(configFile);
			return fields;
		}
	

        /// <summary>
        /// Config command is not available on MP007 coupler
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            // Reads the plugin's global coupler, not the argument, so a null global coupler throws
            // here even when the argument is not null.
            return coupler != null && CScriptPlugin.Coupler.Name != "MP007";
        }



		public override string ToolTipText
		{
			get { return "Load a configuration file"; }
		}

		/// <summary>
		/// Gets the description for this script command.
		/// </summary>
		/// <value>
		/// The tool tip.
		/// </value>
		public override string DescriptionText
		{
			get { return "Load a configuration file"; }
		}

		public override string[] Arborescence
		{
			get { return m_arborescence; }
		}




		/// <summary>
		/// Clone this instance into a new script command with the same properties.
		/// </summary>
		/// <returns>
		/// The cloned script command.
		/// </returns>
		public override IScriptCommand CloneWithSameArgs()
		{
			var cmd = new CLoadConfigCommand { Name = Name, ExpectedReturnCode = ExpectedReturnCode, ConfigFilename = ConfigFilename };
			return cmd;
		}


		public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
		{
			base.ExecuteNative(coupler, args, parent);
			// The file is read when the command runs, not when the path is set, so a missing or
			// bad path fails only at execution.
			CConfig cfg = CConfig.CreateConfigFromXml(ConfigFilename);
			cfg.Apply(coupler);
		}		
	}
}
