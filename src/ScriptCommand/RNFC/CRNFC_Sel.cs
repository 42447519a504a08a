using System.Collections.Generic;
using System.Xml.Serialization;
using MPSDK;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.RNFC
{
    /// <summary>
    /// <para>The aim of this function is to send a single SEL_REQ</para>
    /// Sends SEL_REQ frame (it is not required to call API SEL_REQ if single device detection command is sent)
    /// </summary>
    public class CRNFC_Sel : CAbstractCommand, IScriptCommand
    {
        private const string ArborescenceNfc = "NFC";
        private const string ArborescenceSelReq = "Select Request (SEL_REQ)";

        /// <summary>
        /// Tree path for the available commands panel, under the same passive initiator 106 kbit/s
        /// group as SDD_REQ.
        /// </summary>
        private readonly string[] m_arborescence = new string[] { ArborescenceNfc, "Passive Initiator 106kbits/s", ArborescenceSelReq };

        private string m_Nfcid1;
        private int m_size;

        /// <summary>
        /// Defines the NFCID1, sent by the Initiator in SEL_REQ frame
        /// </summary>
        [XmlElement]
        public string HexFrame
        {
            get
            {
                return m_Nfcid1;
            }
            
            set
            {
                // Only a real change updates the size and raises the description event, so
                // reassigning the same string has no side effects.
                if (m_Nfcid1 != value)
                {
                    m_Nfcid1 = value;
                    // The size is two hex characters per byte, so "08A1B2C3" gives 4. An odd
                    // length rounds down, for example 7 characters give 3. A null string gives 0.
                    if (m_Nfcid1 != null)
                        m_size = m_Nfcid1.Length / 2;
                    else
                        m_size = 0;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Holds the size of the entrie frame in bytes.
        /// </summary>
        [XmlElement]
        public int Size
        {
            get
            {
                return m_size;
            }
            
            set
            {
                // Size can also be set on its own, for example from the XML element, and the byte
                // count sent is whatever was assigned last.
                if (m_size != value)
                {
                    m_size = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }



        /// <summary>
        /// Gets the ScriptCommandType
        /// </summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessCommand; }
        }

        /// <summary>
        /// Get the Default Name
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return ArborescenceNfc.Trim() + ":" + ArborescenceSelReq.Substring(ArborescenceSelReq.IndexOf('(') + 1, ArborescenceSelReq.LastIndexOf(')') - ArborescenceSelReq.IndexOf('(') - 1); }
        }

        /// <summary>
        /// Get the InParameter
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            // Text shown in the script view, for example "Bytes Nb: 4 - NFCID1: 08A1B2C3".
            get { return "Bytes Nb: " + m_size + " - " + "NFCID1: " + m_Nfcid1; }
        }
        /// <summary>
        /// Get the OutParameter
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the IEnumerable list of all properties of current Control's Selected Command.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // A single editable field bound to HexFrame. Editing it goes through the HexFrame
            // setter, which also refreshes Size.
            List<PropertyField> propertyFields = new List<PropertyField>
            {
                #region NFCID1
                new StringTextBoxPropertyField("NFCID1", "Defines the NFCID1 sent by the device in SDD_RES response.", PropertyHelper<CRNFC_Sel>.GetProperty(t => t.HexFrame), FieldType.HexaStringTextBoxWithByteCount, int.MaxValue, 0, this)
                #endregion
            };
            return propertyFields;
        }

       

        /// <summary>
        /// Determines wether this command exists for the given specific Coupler and DUT
        /// </summary>
        /// <param name="coupler">The Coupler</param>
        /// <returns>True if the command exists, false otherwise</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (null == coupler)
            {
                return false;
            }
            // The command is available only when the NFC interface is an IRNfc. ExecuteNative
            // casts on that basis.
            IRNfc protocol = coupler.GetProtocolInterface(EProtocolInterface.NFC) as IRNfc;
            return null != protocol;
        }

        /// <summary>
        /// Gets the ToolTip for the "NFC SEL" Script Command
        /// </summary>
        public override string ToolTipText
        {
            get { return "Send a SEL_REQ"; }
        }

        /// <summary>
        /// Gets the description for the "NFC SEL" Script Command
        /// </summary>
        public override string DescriptionText
        {
            get { return "Use the SEL_REQ Command to select the NFC Forum Device in Listen (Target) Mode by means of its NFCID1. \nIf the single device detection command has been sent previously with success, do not call the API SEL_REQ"; }
        }

        /// <summary>
        /// Gets the Arborescence for the command in the Available Script commands Panel
        ///  </summary>
        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }

        /// <summary>
        /// Create a copy of the ScriptCommand
        /// </summary>
        /// <returns>A cloned copy of the command</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // HexFrame is assigned before Size, so the source's stored Size overrides the one
            // derived from the string.
            CRNFC_Sel cmd = new CRNFC_Sel()
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                HexFrame = HexFrame,
                Size = Size,
                ScriptCommandType = ScriptCommandType,
                
                m_Nfcid1 = m_Nfcid1
                
            };
            return cmd;
        }

        /// <summary>
        /// Executes the native command
        /// </summary>
        /// <param name="coupler">Coupler instance to use for command execution</param>
        /// <param name="args">The command arguments.</param>
        /// <param name="parent">The native command parent interface implementation</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Direct cast, relying on the IRNfc check made in Exists.
            IRNfc nfcInter = (IRNfc)coupler.GetProtocolInterface(EProtocolInterface.NFC);
            int result;
            // The NFCID1 string and the byte count are passed exactly as stored. The integer
            // returned is logged as SEL_RES.
            result = nfcInter.SelReq(m_Nfcid1, m_size);
            Result.AppendLine(string.Format(" SEL_RES: {0}", result));

        }


    }
}
