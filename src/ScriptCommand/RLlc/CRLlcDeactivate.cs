/*
 * Deactivates LLC by fetching the coupler's RLLC protocol interface and calling Deactivate, after
 * the base execution step has run. It has no parameters, so both summaries are empty, and cloning
 * copies only Name and ExpectedReturnCode.
 */
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ViewModels;

using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.RLlc
{
    /// <summary>
    /// Class used to deactivate LLC.
    /// </summary>
    public class CRLlcDeactivate : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Grouping path for the command, returned unchanged by Arborescence.
        /// </summary>
        private readonly string[] _arborescence = { "LLC", "Deactivate" };


        #region Override properties from CAbstractCommand

        [XmlIgnore]
        public override string DefaultName
        {
            get { return (EProtocolName.RLlc + ":" + "Deactivate").Trim(); }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return string.Empty; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The command is available only when the coupler is non-null and its PROT_RLLC interface
        /// implements IRLlc.
        /// </summary>
        public override bool Exists(MPSDK.ICoupler coupler)
        {
            if (coupler == null)
                return false;
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.PROT_RLLC) as IRLlc;
            return protocol != null;
        }

        public override string ToolTipText
        {
            get { return  "Deactivate LLC communication protocol."; }
        }

        public override string DescriptionText
        {
            get
            {
                return
                    "Deactivate LLC communication protocol.";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        [XmlIgnore]
        public override int ImageIndex
        {
            get { return 2; }
        }

        #endregion
        
        

        #region Override methods from CAbstractCommand

        /// <summary>
        /// There are no command-specific settings, so only the base identity fields are copied.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var result = new CRLlcDeactivate
                             {
                                 Name = Name,
                                 ExpectedReturnCode = ExpectedReturnCode
                             };


            return result;
        }

        public override void ExecuteNative(MPSDK.ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // A direct cast, so an interface that is not IRLlc throws InvalidCastException instead
            // of the false result Exists would give.
            var prot = (IRLlc) coupler.GetProtocolInterface(EProtocolInterface.PROT_RLLC);

            prot.Deactivate();
        }

        #endregion
    }
}
