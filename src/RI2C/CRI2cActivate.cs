namespace LanraRa.RI2C
{
    using System.Xml.Serialization;

    using LanraRa.BusinessObjects;
    using LanraRa.ScriptCommand.Bases;
    using LanraRa.ScriptCommand.Interfaces;
    using MPSDK;
    using MPSDK.MPCom.Enumeration;
    using MPSDK.Protocol;

    /// <summary>
    /// Activates I²C interface
    /// </summary>
    public class CRI2cActivate : CAbstractCommand
    {
        /// <summary>
        /// Command short string identifier
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return LanraRa.ScriptCommand.RI2C.CRI2cCommon.InterfaceName.Trim() + ":Activate";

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
                return string.Empty;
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

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            IRI2c iri2c = coupler.GetProtocolInterface(EProtocolInterface.ProtocolI2c) as IRI2c;

            return !(iri2c == null);
        }

        /// <summary>
        /// MouseOver name on editor
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                return "Activate I²C interface";
            }
        }

        /// <summary>
        /// Nodes to add in treeview
        /// </summary>
        public override string[] Arborescence
        {
            get
            {
                return this.m_arborescence;
            }
        }

        /// <summary>
        /// Long description
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return "Set SDA and SCL to pullup state.";
            }
        }

        /// <summary>
        /// Image Index
        /// </summary>
        [XmlIgnore]
        public override int ImageIndex
        {
            get { return 1; }
        }

        /// <summary>
        /// Fennovel library arborescence
        /// </summary>
        private readonly string[] m_arborescence = { "I²C", "Activate" };

        /// <summary>
        /// CloneWithSameArgs of the command to make a same command
        /// </summary>
        /// <returns>The cloned command</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var csc = new CRI2cActivate { ExpectedReturnCode = this.ExpectedReturnCode, Name = this.Name };

            return csc;
        }

        /// <summary>
        /// Execute the native command
        /// </summary>  
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            IRI2c iri2c = (IRI2c)coupler.GetProtocolInterface(EProtocolInterface.ProtocolI2c);

            // Both buffers are flushed first, and the finally block makes sure Activate still runs
            // if the flush throws.
            try
            {
                iri2c.Flush(EI2cFlushFlag.BothFlush);
            }
            finally
            {
                iri2c.Activate();
            }
        }
    }
}
