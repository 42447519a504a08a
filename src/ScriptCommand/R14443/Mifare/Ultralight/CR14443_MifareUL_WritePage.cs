/*
 * A script command that writes one 4-byte page to a card through the coupler's IRMifare interface.
 * The page number and hex data are edited through two bound property fields and shown in
 * InParameter. CloneWithSameArgs copies them, and ExecuteNative sends them. Exists offers the
 * command only for a coupler exposing that interface.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK.Protocol.RMifare;

namespace LanraRa.ScriptCommand.R14443.Mifare.Ultralight
{
    public class CR14443_MifareUL_WritePage : CAbstractCommand
    {
        #region Properties
        /// <summary>
        /// Starts at 4, the lowest page the editor below accepts. m_Data starts null, so
        /// InParameter then prints nothing after "Data: ".
        /// </summary>
        private int m_PageNumber = 4;
        private string m_Data;

        [XmlElement]
        public int PageNumber
        {
            get { return m_PageNumber; }
            set
            {
                // The description-changed event fires only on a real change, so assigning the same
                // page number leaves the displayed description alone. Data below follows the same
                // rule.
                if (m_PageNumber != value)
                {
                    m_PageNumber = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }

        }

        [XmlElement]
        public string Data
        {
            get { return m_Data; }
            set
            {
                if (m_Data != value)
                {
                    m_Data = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }

        }

        /// <summary>
        /// Returns the command type
        /// </summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType => EScriptCommandType.ScriptContactLessTypeACommand;

        #endregion

        #region IScriptCommand Members

        [XmlIgnore]
        public override string DefaultName => "Ultralight".Trim() + ":Write Page";

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                var ret = string.Empty;
                // For example, page 5 with data "01020304" gives "Page Number: 5 - Data:
                // 01020304".
                ret += "Page Number: " + m_PageNumber + " - " + "Data: " + m_Data;
                return ret;
            }
        }

        [XmlIgnore]
        public override string OutParameter => string.Empty;

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Each field is bound to its property through the lambda, so edits come back through
            // the setters above. The page is limited to 4 through 47, and the data box takes 8 hex
            // characters for the 4 bytes.
            var ret = new List<PropertyField>
                {
                    new NumericUpDownField("Page Number",
                                           "Page number where to write (4 to 47).",
                                           PropertyHelper<CR14443_MifareUL_WritePage>.GetProperty(t => t.PageNumber),
                                           FieldType.NumericUpDown, 4, 47, this),
                    new StringTextBoxPropertyField("Data to Write",
                                                   "ASCII-hex string of 8 characters representing the 4 bytes to write.",
                                                   PropertyHelper<CR14443_MifareUL_WritePage>.GetProperty(t => t.Data),
                                                   FieldType.HexaStringTextBox, 8, 0, this)
                }; 
            return ret;
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            // A null coupler is reported as not supported rather than throwing.
            if (coupler == null)
            {
                return false;
            }
            var ret = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.EInterfaceRMifare) as IRMifare;
            return ret != null;
        }

        public override string ToolTipText => "MIFARE Ultralight Write Page";

        public override string DescriptionText =>
"This function writes one page of 4 bytes to an Ultralight card.";

        readonly string[] m_arborescence = { "MIFARE", "Ultralight", "Write Page" };
        public override string[] Arborescence => m_arborescence;

        public override IScriptCommand CloneWithSameArgs()
        {
            // Values go through the property setters, and ExpectedReturnCode is carried over along
            // with the name, page and data.
            var el = new CR14443_MifareUL_WritePage
                {
                    Name = Name,
                    PageNumber = m_PageNumber,
                    Data = m_Data,
                    ExpectedReturnCode = ExpectedReturnCode
                };
            return el;
        }

        #endregion

        #region INativeScriptCommand Members

        public override void ExecuteNative(MPSDK.ICoupler coupler, ScriptCommandArgs args,
                                           INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Unlike Exists, the result is cast directly and not checked, so a coupler without
            // this interface makes this line or the next throw.
            var rmifareprotocol = (IRMifare)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.EInterfaceRMifare);
            // The page number goes to the protocol as hex text, as for the read.
            rmifareprotocol.MifareULWritePage(m_PageNumber.ToString("X2"), m_Data);

        }

        #endregion
    }
}
