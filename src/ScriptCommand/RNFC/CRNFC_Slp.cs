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
    /// Implenets the NFC_SLP_REQ command
    /// </summary>
    public class CRNFC_Slp : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Menu path. DefaultName takes the SLP_REQ text from inside the parentheses of the last
        /// entry.
        /// </summary>
        [XmlIgnore]
        readonly String[] m_arborescence = new String[] { "NFC", "Passive Initiator 106kbits/s", "Sleep Request (SLP_REQ)" };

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
            // With no coupler, the command is reported as unavailable.
            if (coupler == null)
            {
               return false;
            }
            // Availability depends only on the coupler exposing an IRNfc interface.
            IRNfc prot = coupler.GetProtocolInterface(EProtocolInterface.NFC) as IRNfc;
            return prot != null;
        }

        #endregion

        /// <summary>
        /// The tooltip info dor GUI display
        /// </summary>
        public override string ToolTipText
        {
            get { return "Send a SLP_REQ"; }
        }

        /// <summary>
        /// The description of the command
        /// </summary>
        public override string DescriptionText
        {
            get 
            { 
                return "A target in SELECTED state will enter the sleep state if its receives the SLP_REQ"; 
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
            CRNFC_Slp sc = new CRNFC_Slp() { Name = Name, ExpectedReturnCode = ExpectedReturnCode };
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
            // The base execution runs before the sleep request is sent.
            base.ExecuteNative(coupler, args, parent);

            // A hard cast that throws without IRNfc. Exists is expected to have checked this.
            var nfc = (IRNfc)coupler.GetProtocolInterface(EProtocolInterface.NFC);
            // Nothing from the call is written to Result, so this command produces no output text.
            nfc.SlpReq();
        }
    }
}
