/*
 * Presents the ISO 14443 Type A anticollision under the MIFARE Ultralight branch of the designer
 * tree. It derives from CR14443_A_Anticollision and overrides the naming, Exists check, cloning
 * and execution on the IR14443_TypeA interface. It keeps no settings, so a clone carries only the
 * common fields.
 */
using MPSDK.Protocol;
using MPSDK;

using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.R14443.TypeA;

using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.R14443.Mifare.Ultralight
{
    public class CR14443_MifareUL_Anticollision : CR14443_A_Anticollision, IScriptCommand
    {


        #region :Interfaces.ICommand
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType { get { return EScriptCommandType.ScriptContactLessTypeACommand; } }

        [XmlIgnore]
        public override string DefaultName { get { return "Ultralight:Anticollision"; } }


        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return string.Empty;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }
        /// <summary>Check if the command exists for the current hardware context.</summary>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            // Null coupler returns false; otherwise existence depends only on the lookup casting
            // to IR14443_TypeA.
            return (coupler.GetProtocolInterface(EProtocolInterface.ProtocolR14443_TypeA) as IR14443_TypeA) != null;
        }
        #endregion

        public override string ToolTipText { get { return "MIFARE Ultralight Anticollision"; } }
        public override string DescriptionText { get { return "The aim of this function is to select one card between several ones.\r\nPerform the complete anticollision sequence and get the final SAK byte."; } }

        public override string[] Arborescence { get { return m_arborescence; } }
        private readonly string[] m_arborescence = new string[] { "MIFARE", "Ultralight", "Anticollision" };


        public override IScriptCommand CloneWithSameArgs()
        {
            // Only Name and ExpectedReturnCode exist to copy, as this command has no parameters of
            // its own.
            CR14443_MifareUL_Anticollision clone = new CR14443_MifareUL_Anticollision();
            clone.Name = this.Name;
            clone.ExpectedReturnCode = this.ExpectedReturnCode;
            return clone;
        }
        #region :Interfaces.ICommand
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // Assumes Exists succeeded for this coupler; otherwise nativeInterface is null and
            // AntiCollision throws NullReferenceException.
            IR14443_TypeA nativeInterface = coupler.GetProtocolInterface(EProtocolInterface.ProtocolR14443_TypeA) as MPSDK.Protocol.IR14443_TypeA;

            // Reads elements 1 and 2 as UID and SAK, so the reply needs at least three entries.
            // Element 0 is not inspected and no error is raised from the reply content.
            string[] response = nativeInterface.AntiCollision();
            Result.AppendLine(string.Format(" UID: {0}", response[1]));
            Result.AppendLine(string.Format(" SAK: {0}", response[2]));
        }
        #endregion
    }
}
