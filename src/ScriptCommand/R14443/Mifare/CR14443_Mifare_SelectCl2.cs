/*
 * Selects a MIFARE Classic card at cascade level 2 and reports the SAK it returns. ExecuteNative
 * sends the UID held in CPersistentContext.NativeUIDMiFareCl2, which the cascade level 2
 * anticollision command stores on success, so that command must run first in the same context. A
 * status other than "00000001" throws with the interface's last error text; otherwise the SAK is
 * appended to the result. SerialNumber is XML-serialized, raises a UI change event when it changes
 * and is carried over by CloneWithSameArgs.
 */
using System;
using System.Xml.Serialization;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RMifare;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPModel.Exceptions;

namespace LanraRa.ScriptCommand.R14443.Mifare
{
    public class CR14443_Mifare_SelectCl2 : CAbstractCommand, IScriptCommand
    {

        private readonly string[] _arborescence = new[]
        {
            "MIFARE",
            "Classic",
            "Select Cascade level 2"
        };


        /// <summary>
        /// Backing field for SerialNumber.
        /// </summary>
        private string m_SerialNumber;

        public CR14443_Mifare_SelectCl2()
        {
        }

        #region Properties

        [System.Xml.Serialization.XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessTypeMifareCommand; }
        }

        [XmlElement]
        public string SerialNumber
        {
            get { return m_SerialNumber; }
            set
            {
                // Only a differing value is stored and announced to the UI.
                if (m_SerialNumber != value)
                {
                    m_SerialNumber = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "MIFARE".Trim() + " Classic:Select Cascade level 2";
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get
            {
                string inpara = string.Empty;


                return inpara;
            }
        }



        [System.Xml.Serialization.XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        #endregion


        /// <summary>
        /// Copies Name, ExpectedReturnCode and SerialNumber. At run time the clone still sends
        /// whichever UID CPersistentContext holds at that moment.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var newSend = new CR14443_Mifare_SelectCl2
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                SerialNumber = m_SerialNumber
            };
            return newSend;
        }


        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            var iintf = coupler.GetProtocolInterface(EProtocolInterface.RF_MIFARE_CLASSIC) as IRMifare;


            return iintf != null;
        }
        public override string ToolTipText
        {
            get
            {
                return "MIFARE Classic Select Cascade level 2";
            }

        }
        public override string DescriptionText
        {
            get
            {
                return "This function selects the card with the specified serial number. It returns one byte information about the card selected (for more information, see MIFARE documentation) (Cascade level 2).";
            }
        }
        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {

            base.ExecuteNative(coupler, args, parent);
            var iIntf = (IRMifare)coupler.GetProtocolInterface(EProtocolInterface.RF_MIFARE_CLASSIC);

            // If the level 2 anticollision has not succeeded yet, this sends whatever
            // NativeUIDMiFareCl2 currently holds, possibly a UID left by an earlier run.
            string[] iResult = iIntf.MifareSelectCl2(CPersistentContext.NativeUIDMiFareCl2);

            // [0] is the status code and [1] the SAK as text.
            if (iResult[0] != "00000001")
                throw new Exception(iIntf.MifareGetLastErrorCode());

            // The output line is " SAK: " followed by the returned text, with a leading space.
            Result.AppendLine(string.Format(" SAK: {0}", iResult[1]));


        }
    }
}
