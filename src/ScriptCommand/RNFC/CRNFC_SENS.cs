using System;
using System.Xml.Serialization;

using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;

using MPSDK;
using MPSDK.Protocol;
using MPSDK.MPCom.Enumeration.ContactLess.NFC;

namespace LanraRa.ScriptCommand.RNFC
{
    /// <summary>
    /// Implenets the NFC_SENS command
    /// </summary>
    public class CRNFC_Sens : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Menu path for the command tree. Its third entry holds the parenthesised short name that
        /// DefaultName reads through GetShortStringFromParenthesis.
        /// </summary>
        [XmlIgnore]
        readonly String[] m_arborescence = new String[] { "NFC", "Passive Initiator 106kbits/s", "Sense Request (SENS_REQ)" };

        #region IScriptCommand Members

        /// <summary>
        /// ScriptCommandType: EScriptCommandType.ScriptContactLessCommand
        /// </summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessCommand; }
        }

        /// <summary>
        /// Name of the command
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                // The name is SNfc plus the text inside the parentheses of the menu path, here the
                // SENS_REQ part.
                return SNfc + ":" + GetShortStringFromParenthesis();
            }
        }

        /// <summary>
        /// In parameters used in the command
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Out parameters used in the command
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Provides the status of the command
        /// </summary>
        /// <returns> Returns the status of the command</returns>
        public override bool Exists(ICoupler coupler)
        {
            // A null coupler means the command is unavailable. It is not treated as an error.
            if (coupler == null)
            {
               return false;
            }
            // The command is offered only when the coupler exposes an IRNfc protocol interface.
            // The "as" cast yields null for any other interface type.
            IRNfc prot = coupler.GetProtocolInterface(EProtocolInterface.NFC) as IRNfc;
            return prot != null;
        }

        #endregion

        /// <summary>
        /// The tooltip info dor GUI display
        /// </summary>
        public override string ToolTipText
        {
            get { return "Send a SENS_REQ"; }
        }

        /// <summary>
        /// The description of the command
        /// </summary>
        public override string DescriptionText
        {
            get 
            { 
                return "Used to probe the field for target in passive mode at 106Kbits/s." +
                       "\nTarget in SENSE state shall process this command";
            }
        }
		
		public override String[] Arborescence
        {
            get { return m_arborescence; }
        }	

        /// <summary>
        /// Makes a clone of the IScriptCommand
        /// </summary>
        /// <returns>Returns a copy of the IScriptCommand</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            CRNFC_Sens sc = new CRNFC_Sens() { Name = Name, ExpectedReturnCode = ExpectedReturnCode };
            return sc;
        }

        /// <summary>
        /// Executes the script command
        /// </summary>
        /// <param name="coupler">Coupler to execute the command on</param>
        /// <param name="args">Arguments needed to execute the command</param>
        /// <param name="parent">Parent of the native command is return is executed the another thread</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base call runs before the request, so any shared setup the base performs is done
            // first.
            base.ExecuteNative(coupler, args, parent);

            // This is a hard cast, so it throws if the coupler has no IRNfc. It relies on Exists
            // having filtered the coupler beforehand.
            var nfc = (IRNfc)coupler.GetProtocolInterface(EProtocolInterface.NFC);
            string sensRes = nfc.SensReq();

            // A null reply means no target answered. The command logs that and does not fail.
            if (sensRes != null)
                Result.AppendLine(String.Format("SENS_RES: {0}", sensRes));
            else
                Result.AppendLine("No SENS_REQ received");
        }
    }
}
