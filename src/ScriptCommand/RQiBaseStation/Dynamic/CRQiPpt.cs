
using MPModel.Tools.Enums;

using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;

using MPSDK;
using MPSDK.Protocol.RQiBaseStation;

namespace LanraRa.ScriptCommand.RQiBaseStation.Dynamic
{
    /// <summary>
    /// Measure transmitted power
    /// </summary>
    /// <CreationDate>2014-06-29</CreationDate>
    public class CRQiPpt : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Gets the default name
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            // The name resolves to "Qi Power Transmitter Emulation:Measure Ppt".
            get { return "Qi".Trim() + " Power Transmitter Emulation:Measure Ppt"; }
        }

        /// <summary>
        /// Gets the input parameter
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the output parameter
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Indicates whether the specified coupler is suitable for the current command
        /// </summary>
        /// <param name="coupler">Coupler to evaluate</param>
        /// <returns>True if coupler is suitable; otherwise false</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            var test = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.RQIBASESTATION) as IRQiBaseStation;
            return test != null;
        }

        /// <summary>
        ///     Gets the tooltip text
        /// </summary>
        public override string ToolTipText
        {
            get { return "Perform a transmitted power measurement"; }
        }

        /// <summary>
        ///     Gets the description of this script command
        /// </summary>
        public override string DescriptionText
        {
            get {return "Perform an immediate transmitted power measurement";}
        }

        /// <summary>
        ///     Gets the arborescence
        /// </summary>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CRQiPpt class
        /// </summary>
        public CRQiPpt()
        {
        }


        #endregion

        /// <summary>
        /// deferred cloning
        /// </summary>
        /// <returns>Command Clone</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Only the name and expected return code are cloned, since the command has no
            // parameters.
            var retCmd = new CRQiPpt(){Name = Name, ExpectedReturnCode = ExpectedReturnCode};
            return retCmd;
        }

        /// <summary>
        /// Implements the command processing
        /// </summary>
        /// <param name="coupler">Coupler that will be used for the command processing</param>
        /// <param name="args">Argument(s) that will be used for the command processing</param>
        /// <param name="parent">Native command parent</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base processing runs before the measurement is requested.
            base.ExecuteNative(coupler, args, parent);

            // This assumes the coupler passed Exists, otherwise ifc is null here.
            var ifc = coupler.GetProtocolInterface (MPSDK.Protocol.EProtocolInterface.RQIBASESTATION) as MPSDK.Protocol.RQiBaseStation.IRQiBaseStation;
            // Ppt is read once per execution, so each run reports a fresh value from the
            // interface.
            var ppt = ifc.Ppt;
            // In the custom format "# ##0" the space is a literal group separator and no decimals
            // are kept, e.g. 1234 prints "1 234 mW" and 56 prints "56 mW".
            Result.AppendLine(string.Format("PPT measured: {0} mW", ppt.ToString("# ##0")));
        }

        /// <summary>
        /// Command arborescence
        /// </summary>
        private readonly string[] _arborescence = new string[] { "Qi", "Power Transmitter Emulation", "Dynamic Parameters", "Measure Ppt" };
    }
}
