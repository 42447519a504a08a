/*
 * Runs the whole MIFARE Classic anticollision sequence in one call and reports the UID and the
 * final SAK. The command has no settings of its own: ExecuteNative calls
 * MifareCompleteAnticollision on the coupler's MIFARE Classic interface and appends both values to
 * the result. Unlike the per-level anticollision commands, it writes nothing to
 * CPersistentContext, so the cascade select commands do not receive the UID found here.
 */
using System;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RMifare;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.ScriptCommand.R14443.Mifare
{
    public class CR14443_Mifare_CompleteAnticollision : CAbstractCommand,IScriptCommand
    {
        private readonly string[] m_arborescence = new[]
        {
            "MIFARE",
            "Classic",
            "Complete anticollision sequence"
        };
        public CR14443_Mifare_CompleteAnticollision()
        {
        }

        #region Properties

         [System.Xml.Serialization.XmlIgnore]
        public override EScriptCommandType  ScriptCommandType
          {
              get { return EScriptCommandType. ScriptContactLessTypeMifareCommand; }
          }

        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "MIFARE:Complete anticollision sequence";
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get
            {
                // The command takes no parameters, so the summary stays empty.
                string inpara = string.Empty;
              

                return inpara;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            // Offered when the MIFARE Classic interface used by ExecuteNative exists.
            var iintf = coupler.GetProtocolInterface(EProtocolInterface.RF_MIFARE_CLASSIC) as IRMifare;


            return iintf != null;
        }
        public override string ToolTipText
        {
            get
            {
                return "MIFARE Complete anticollision sequence";
            }

        }
        public override string DescriptionText
        {
            get
            {
                return "The aim of this function is to select one card between several ones.\r\nPerform the complete anticollision sequence and get the final SAK byte.";
            }
        }
        public override string[] Arborescence
        {
            get
            {
                return m_arborescence;
            }
        }
        #endregion



        /// <summary>
        /// Only Name and ExpectedReturnCode are carried over, since the command has no other
        /// settings.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            return new CR14443_Mifare_CompleteAnticollision
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode
            };
        }


        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {

            // The base ExecuteNative runs before the interface is fetched. The cast expects Exists
            // to have returned true for this coupler.
            base.ExecuteNative(coupler, args, parent);
            var iIntf = (IRMifare)coupler.GetProtocolInterface(EProtocolInterface.RF_MIFARE_CLASSIC);

            // "00000001" in [0] is the only success code, as in the per-level commands; any other
            // code throws with the interface's last error text. [1] is the UID and [2] the SAK.
            string[] iResult = iIntf.MifareCompleteAnticollision();
            if (iResult[0] != "00000001")
                throw new Exception(iIntf.MifareGetLastErrorCode());
            // Both lines start with a space, giving " UID: ..." followed by " SAK: ...". Nothing
            // is appended when the status check throws.
            Result.AppendLine(string.Format(" UID: {0}", iResult[1]));
            Result.AppendLine(string.Format(" SAK: {0}", iResult[2]));

        }
    }
}
