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
    /// Implenets the NFC_WUP_REQ command
    /// </summary>
    public class CRNFC_WakeUpReq : CAbstractCommand, IScriptCommand 
    {
        /// <summary>
        /// Menu path. DefaultName uses the WUP_REQ text from inside the parentheses of the last
        /// entry.
        /// </summary>
        [XmlIgnore]
        readonly String[] m_arborescence = new String[] { "NFC", "Protocol", "WakeUp Request (WUP_REQ)" };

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
            // With no coupler, the command is unavailable.
            if (coupler == null)
            {
                return false;
            }
            IRNfc prot = coupler.GetProtocolInterface(EProtocolInterface.NFC) as IRNfc;
            // Besides needing IRNfc, the command is hidden for a coupler whose Name is exactly
            // "CL3". The comparison is case-sensitive, and a null Name would throw.
            return prot != null && (!coupler.Name.Equals("CL3"));
        }

        #endregion

        /// <summary>
        /// The tooltip info dor GUI display
        /// </summary>
        public override string ToolTipText
        {
            get { return "Send a WUP_REQ"; }
        }

        /// <summary>
        /// The description of the command
        /// </summary>
        public override string DescriptionText
        {
            get { return "Used by the initiator in active communication mode to reactivate a target"; }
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
            CRNFC_WakeUpReq sc = new CRNFC_WakeUpReq() { Name = Name, ExpectedReturnCode = ExpectedReturnCode };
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
            // The base execution runs before the wake-up request is built.
            base.ExecuteNative(coupler, args, parent);

            var nfc = (IRNfc)coupler.GetProtocolInterface(EProtocolInterface.NFC);
            // The target identifier comes from the persisted context rather than from a command
            // parameter, so it must be set before this command runs.
            string nfcId3 = CPersistentContext.NativeNfcId3;
            nfc.WakeUpReq(nfcId3);
        }
    }
}
