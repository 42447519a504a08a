namespace LanraRa.ScriptCommand.R14443
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Xml.Serialization;

    using LanraRa.BusinessObjects;
    using LanraRa.ScriptCommand.Bases;
    using LanraRa.ScriptCommand.Interfaces;
    using LanraRa.ScriptCommand.PropertyParameters;
    using MPSDK;
    using MPSDK.Protocol;

    /// <summary>
    /// Allows to change some parameters of the R14443 - 4 management
    /// </summary>
    public class CR14443_ProtocolErrorsMgt : CAbstractCommand
    {
		#region Fields

        /// <summary>
        /// Fennovel library arborescence
        /// </summary>
        private readonly string[] _arborescence = new[] { "Contactless Common", "Protocol Errors Management" };
 
        /// <summary>
        /// description of ON/OFF
        /// </summary>
        private readonly Dictionary<string, object> _sources = new Dictionary<string, object>{{"OFF", 2},
                                                                                                  {"ON", 1}};

      
        /// <summary>
        /// 0 = OFF / 1 = ON
        /// </summary>
        [XmlElement]
        private int _param = 1;

        #endregion


        #region Properties

        /// <summary>
        /// parameter value
        /// </summary>
        public int Param
        {
            get { return this._param; }

            set
            {
                this._param = value;
                this.OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Command short string identifier
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return CR14443_Common.InterfaceName.Trim() + ":Protocol Errors Management";
            }
        }

        /// <summary>
        /// Command  general description
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Only 0 shows as OFF; any other stored value, including 2, shows as ON.
                return "Protocol Errors Management: " + (this.Param == 0 ? "OFF" : "ON");
            }
        }

        /// <summary>
        /// OutParameter is not used by the QuateRel commands
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Used to hide the scriptcommand and only display its variables
        /// </summary>
        [XmlIgnore]
        public override bool Visible
        {
            get
            {
                return true;
            }
        }

        #endregion
        

		#region Methods

        /// <summary>
        /// Collects and returns the properties of this instance.
        /// </summary>
        /// <returns>The properties of this instance.</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var properties = new List<PropertyField>();

            var errMgt = new RadioButtonPropertyField("Protocol Errors Management",
                                                           "This parameter is used to enable (ON) or disable (OFF) the transmission of R(NAK) block in case of detection of an error in a received block during the management of the half duplex 14443-4 protocol.",
                                                           PropertyHelper<CR14443_ProtocolErrorsMgt>.GetProperty(t => t.Param), true, this)
                                                           {
                                                               ValueMapping = this._sources
                                                           };
            // The mapping set in the initializer is replaced here, so at run time the choices are
            // On = 1 and Off = 0.
            errMgt.ValueMapping = new Dictionary<string, object>();
            errMgt.ValueMapping["On"] = 1;
            errMgt.ValueMapping["Off"] = 0;

            properties.Add(errMgt);
            return properties;
        }

        /// <summary>
        /// Returns if the command exists with the coupler
        /// </summary>
        /// <param name="coupler">ICoupler field</param>
        /// <returns>command availability</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            IR14443_TypeA protoTypeA = coupler.GetProtocolInterface(EProtocolInterface.ProtocolR14443TypeA) as IR14443_TypeA;

            // Only the Type A interface is required, matching the cast in ExecuteNative.
            return !(protoTypeA == null);
        }

        /// <summary>
        /// MouseOver name on editor
        /// </summary>
        public override string ToolTipText
        {
            get { return "Protocol Errors Management"; }
        }

        /// <summary>
        /// Long description
        /// </summary>
        public override string DescriptionText
        {
            get 
            { 
                return "Manages protocols errors."; 
            }
        }

        /// <summary>
        /// Nodes to add in treeview
        /// </summary>
        public override string[] Arborescence { get { return this._arborescence; } }

        /// <summary>
        /// CloneWithSameArgs of the command to make a same command
        /// </summary>
        /// <returns>The cloned command</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Param is copied through the setter, which always raises the description event
            // because it has no equality check.
            var result = new CR14443_ProtocolErrorsMgt
                             {
                                 Name = this.Name,
                                 ExpectedReturnCode = this.ExpectedReturnCode,
                                 Param = this._param,
                             };
            return result;
        }

        /// <summary>
        /// Execute the native command
        /// </summary>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            IR14443_TypeA protoTypeA = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.ProtocolR14443TypeA);
            
            // The stored integer goes to the device unchanged, so the value chosen in the editor
            // is the value sent.
            protoTypeA.ProtocolErrorManagement = this._param;
        }

        #endregion
    }
}
