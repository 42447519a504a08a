
using MPSDK.Protocol;
using MPSDK;

using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;

using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.R14443.TypeA
{
    /// <summary>
    /// Runs the deselect sequence on a Type A card; it is hidden from the designer and is a typed
    /// form of the generic CR14443_Deselect.
    /// </summary>
    public class CR14443_A_Deselect : CR14443_Deselect, IScriptCommand
    {

        #region PROPERTIES
        /// <summary>Give the command's type.</summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType { get { return EScriptCommandType.ScriptContactLessTypeACommand; } }

        /// <summary>Give a command default name which will appear on designer's tree.</summary>
        [XmlIgnore]
        public override string DefaultName { get { return "ISO14443    ".Trim() + " Type A:Deselect"; } }

        /// <summary>Give the command visibility.</summary>
        [XmlIgnore]
        public override bool Visible { get { return false; } }
        #endregion


        #region METHODS
        /// <summary>Check if the command exists for the current hardware context.</summary>
        /// <returns>True if the command exist else False.</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            return (coupler.GetProtocolInterface(EProtocolInterface.ProtocolR14443_TypeA) as IR14443_TypeA) != null;
        }
        #endregion


        #region HELP
        /// <summary>Give a hierarchical display for the Designer.</summary>
        public override string[] Arborescence { get { return _arborescence; } }
        /// <summary>
        /// The untrimmed first level keeps this command under the shared Type A node.
        /// </summary>
        private readonly string[] _arborescence = new string[] { "ISO14443    ", "Type A", "Deselect" };

        #endregion


        /// <summary>Give a copy of the command with the same parameters.</summary>
        /// <returns>A copy of the command.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            CR14443_A_Deselect clone = new CR14443_A_Deselect();
            clone.Name = this.Name;
            clone.ExpectedReturnCode = this.ExpectedReturnCode;
            return clone;
        }

        /// <summary>Give a copy of the command with same parameters but without the same type.</summary>
        /// <returns>A copy of the command.</returns>
        public override IScriptCommand CloneWithoutType()
        {
            // The generic deselect keeps the Commented flag so a disabled step stays disabled
            // after the conversion.
            CR14443_Deselect clone = new CR14443_Deselect();
            clone.Name = this.Name;
            clone.ExpectedReturnCode = this.ExpectedReturnCode;
            clone.Commented = this.Commented;

            return clone;
        }

        #region Interfaces.IScriptCommand




        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            IR14443_TypeA nativeInterface = coupler.GetProtocolInterface(EProtocolInterface.ProtocolR14443_TypeA) as IR14443_TypeA;

            ((IR14443)nativeInterface).DeselectSequence();
        }
        #endregion


    }
}
