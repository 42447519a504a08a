/*
 * Sends a user-entered hex data frame through the coupler's IRNfc interface and appends the
 * returned byte count and data to Result. Setting HexFrame derives Size from the string length,
 * while Size can still be set on its own afterwards. Only HexFrame is editable in the property
 * grid; Size follows from it.
 */
using System.Collections.Generic;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK.Protocol;
using System;
using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.RNFC
{
    public class CRNFC_ExchangeNfcData : CAbstractCommand
    {
        private readonly string[] m_arborescence = new[] { "NFC", "Protocol", "Exchange Data" };

        /// <summary>
        /// Hex text of the frame and its byte count; both go unchanged to ExchangeNfcData.
        /// </summary>
        private string m_Data;
        private int m_size;

        public CRNFC_ExchangeNfcData()
        {
        }

        [XmlElement]
        public string HexFrame
        {
            get { return m_Data; }
            set
            {
                if (m_Data != value)
                {
                    m_Data = value;
                    if (m_Data != null)
                    {
                        // Two hex characters per byte: "A0B1C2" gives 3. An odd length truncates,
                        // so "ABC" gives 1.
                        m_size = m_Data.Length / 2;
                    }
                    else
                    {
                        // A null frame resets the byte count to zero.
                        m_size = 0;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public int Size
        {
            get { return m_size; }
            // A later assignment overrides the count derived from HexFrame, so the count and the
            // text are not forced to agree.
            set
            {
                if (m_size != value)
                {
                    m_size = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        #region Miscellaneous

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessCommand; }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "NFC".Trim() + ":Exchange Data"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return "Bytes Nb: " + m_size + " - Send data: " + m_Data; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The hex text box shows a byte count; HexFrame is the only bound property, and its
            // setter keeps Size in step.
            var properties = new List<PropertyField>
                                 {
                                     new StringTextBoxPropertyField("Frame", "This function allows to exchange frame according to the half duplex block transmission protocol.",
                                    PropertyHelper<CRNFC_ExchangeNfcData>.GetProperty(t => t.HexFrame),
                                    FieldType.HexaStringTextBoxWithByteCount,
                                    255, 0, this)
                                 };
            return properties;
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            if (coupler == null)
                return false;
            var coupler2 = coupler.GetProtocolInterface(EProtocolInterface.NfcProtocol) as IRNfc;
            return coupler2 != null;
        }

        #endregion

        #region Override CCommand

        public override string ToolTipText
        {
            get { return "Exchange Data"; }
        }

        public override string DescriptionText
        {
            get { return "This function allows to send and receive data according to the ISO 18092 frame format.\nThe tool must be configured as an initiator in passive or active mode.\nThe synchro bytes B2, 4D or the start byte F0, the LEN byte as well as the two CRC bytes are added to the data."; }
        }

        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Initializer assignments run in written order, so Size is copied after HexFrame and
            // keeps the source's count even if it differs from the derived one.
            var command = new CRNFC_ExchangeNfcData
                              {
                                  Name = Name,
                                  HexFrame = HexFrame,
                                  Size = Size,
                                  ExpectedReturnCode = ExpectedReturnCode
                              };
            return command;
        }

        public override void ExecuteNative(MPSDK.ICoupler coupler, LanraRa.BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            var nfcContactless = (IRNfc)coupler.GetProtocolInterface(EProtocolInterface.NfcProtocol);

            // Returns the received byte count at index 0 and the received data at index 1, as
            // logged below.
            var res = nfcContactless.ExchangeNfcData(m_Data, m_size);

            // The response is only logged; unlike DEP_REQ, there is no comparison with an expected
            // frame.
            Result.AppendLine(string.Format(" Nb Byte: {0}", res[0]));
            Result.AppendLine(string.Format(" Data: {0}", res[1]));
        }
        #endregion
    }
}
