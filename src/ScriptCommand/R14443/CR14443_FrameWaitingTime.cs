namespace LanraRa.ScriptCommand.R14443
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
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
    public class CR14443_FrameWaitingTime : CAbstractCommand
    {
        #region Properties

        /// <summary>
        /// Number of ETU to wait
        /// </summary>
        [XmlElement]
        public int NbETU
        {
            get
            {
                return this.m_nbETU;
            }

            set
            {
                // Only a real change raises the description event, which keeps repeated bindings
                // of the same value quiet.
                if (this.m_nbETU != value)
                {
                    this.m_nbETU = value;
                    this.OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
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

        /// <summary>
        /// CommandType
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override LanraRa.ScriptCommand.Bases.EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessCommand;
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
                return CR14443_Common.InterfaceName.Trim() + ":Frame Waiting Time";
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
                // Formats the stored count with invariant grouping, so 1000000 shows as
                // "1,000,000" plus the ETU unit.
                return this.m_nbETU.ToString("N0", CultureInfo.InvariantCulture) + LanraRa.Resources.Collections.CMeasureUnitValues.Etu;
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

        #endregion
        

		#region Methods

        /// <summary>
        /// Collects and returns the properties of this instance.
        /// </summary>
        /// <returns>The properties of this instance.</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var properties = new List<PropertyField>();

            // The editor limits input to 0 through 1000000 ETU; with one ETU at about 9.44 µs, the
            // top value is roughly 9.44 s.
            var nbETU = new NumericUpDownField("Waiting Time",
                                                            "FWT in ETU.",
                                                            PropertyHelper<CR14443_FrameWaitingTime>.GetProperty(t => t.NbETU),
                                                            FieldType.NumericUpDown, 0, 1000000, this)
                            {
                                Unit = "x 128/fc (about 9.44µs)"
                            };

            properties.Add(nbETU);
            return properties;
        }

        /// <summary>
        /// Returns if the command exists with the coupler
        /// </summary>
        /// <param name="coupler">ICoupler field</param>
        /// <returns>command availability</returns>
        public override bool Exists(ICoupler coupler)
        {
            // A null coupler is treated as "not available" instead of throwing.
            if (coupler == null)
            {
                return false;
            }

            IR14443_TypeA protoTypeA = coupler.GetProtocolInterface(EProtocolInterface.ProtocolR14443TypeA) as IR14443_TypeA;

            // The command is offered only if Type A is present, since ExecuteNative only
            // uses Type A.
            return protoTypeA != null;
        }

        /// <summary>
        /// MouseOver name on editor
        /// </summary>
        public override string ToolTipText
        {
            get { return "Frame Waiting Time"; }
        }

        /// <summary>
        /// Long description
        /// </summary>
        public override string DescriptionText
        {
            get 
            { 
                return "The Frame Waiting Time (FWT) defines the time within a contactless card must start its response frame after it received a command from the PCD.";
            }
        }

        /// <summary>
        /// Nodes to add in treeview
        /// </summary>
        public override string[] Arborescence { get { return this.m_arborescence; } }

        /// <summary>
        /// CloneWithSameArgs of the command to make a same command
        /// </summary>
        /// <returns>The cloned command</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var result = new CR14443_FrameWaitingTime
                             {
                                 Name = this.Name,
                                 ExpectedReturnCode = this.ExpectedReturnCode,
                                 NbETU = this.m_nbETU
                             };
            return result;
        }

        /// <summary>
        /// Execute the native command
        /// </summary>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // A direct cast: Exists offers the command only with the Type A interface.
            IR14443_TypeA protoTypeA = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.ProtocolR14443TypeA);
            
            // The ETU count goes to the device unchanged; the default set below is 10 ETU.
            protoTypeA.SetFrameWaitingTime(this.m_nbETU);
        }

        #endregion

      
		#region Fields

        /// <summary>
        /// Fennovel library arborescence
        /// </summary>
        private readonly string[] m_arborescence = { "Contactless Common", "Frame Waiting Time" };

        /// <summary>
        /// value of FWT
        /// </summary>
        private int m_nbETU = 10;

        #endregion
    }
}
