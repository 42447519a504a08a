using System;
using System.Collections.Generic;
using MPSDK;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.RNFC
{
    /// <summary>
    /// Describes the CRNFC_AtrReq command.
    /// </summary>
    public class CRNFC_AtrReq : CAbstractCommand, IScriptCommand
    {
        #region Private Attributes

        /// <summary>
        /// Define the arborescence : tree.
        /// </summary>
        private readonly string[] m_arborescence =
        {
            "NFC", "Protocol", "Attribute Request (ATR_REQ)"
        };


        private StringTextBoxPropertyField _attribCommandField;
        private string _attribCommand = "";

        private PropertyField _byteField;
        /// <summary>
        /// Display prefix for CompleteCommand. The literal frame actually sent is built in
        /// ExecuteNative from the stored NFCID2 followed by "0000".
        /// </summary>
        private String _completeCommand = "NFCID2 + 0000 + ";
        private PropertyField _completeCommandField;
        /// <summary>
        /// Starts at 10 so that an empty command gives the same count the AttribCommand setter
        /// would compute: 0 / 2 + 10 = 10.
        /// </summary>
        private int _nbBytes = 10;

        #endregion


        /// <summary/>
        public CRNFC_AtrReq()
        {
        }


        #region Public Attributes

        /// <summary>
        /// Gets complete command.
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public string CompleteCommand
        {
            // Shown read-only in the "Full Command" field. It is rebuilt on every read, so it
            // follows AttribCommand changes without being stored.
            get { return _completeCommand + _attribCommand; }
        }

        /// <summary>
        /// Gets or sets the attribute command.
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public string AttribCommand
        {
            get { return _attribCommand; }
            set
            {
                if (_attribCommand != value)
                {
                    _attribCommand = value;

                    // Two hex characters make one byte, and the ATR adds a fixed 10 bytes. For
                    // example, "00000032" (8 characters) gives 8 / 2 + 10 = 14. An odd length
                    // rounds down through integer division.
                    NbBytes = (_attribCommand.Length/2) + 10;

                    // The field references are null until GetProperties has run. They are
                    // refreshed here so the read-only count and full command follow the typed
                    // command.
                    if (_byteField != null)
                        _byteField.OnRaisePropertyChanged();
                    if (_completeCommandField != null)
                        _completeCommandField.OnRaisePropertyChanged();

                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Get or sets the number of bytes.
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public int NbBytes
        {
            get { return _nbBytes; }
            // The setter raises no change notification and does no recalculation. A later
            // AttribCommand change overwrites any value set here.
            set { _nbBytes = value; }
        }

        /// <summary>
        /// Gets the type of command.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessCommand; }
        }

        /// <summary>
        /// Gets the default name of the command. Is written in the design panel.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get
            {
                const string protocolName = "Attribute Request (ATR_REQ)";
                // Takes the text between the first '(' and the last ')' of the fixed label, so the
                // name reads "NFC:ATR_REQ".
                var protocolNameBeginIndex = protocolName.IndexOf('(');
                var protocolNameEndIndex = protocolName.LastIndexOf(')');

                return "NFC".Trim() + ":" +
                       protocolName.Substring(protocolNameBeginIndex + 1,
                           protocolNameEndIndex - protocolNameBeginIndex - 1);
            }
        }

        /// <summary>
        /// Gets defining string for in parameter.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get
            {
                var inParameters = string.Empty;
                inParameters += "Bytes Nb: " + _nbBytes + " - Command: " + _attribCommand;

                return inParameters;
            }
        }

        /// <summary>
        /// Gets defining string for out parameter.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        #endregion

        #region Interfaces

        #region IScriptCommand

        /// <summary>
        /// Returns the list of the parameters.
        /// </summary>
        /// <returns>a IEnumerable describing the fields parameters.</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The fields are rebuilt on each call and kept in members so the AttribCommand setter
            // can notify them.
            _byteField = new PropertyField("Nb Bytes : ", "Specify the number of characters for the ATR (for out-of standard smart cards)",
                PropertyHelper<CRNFC_AtrReq>.GetProperty(t => t.NbBytes),
                FieldType.UnmodifiableTextBlock, true, this);
            _completeCommandField = new PropertyField("Full Command : ", "",
                PropertyHelper<CRNFC_AtrReq>.GetProperty(t => t.CompleteCommand),
                FieldType.UnmodifiableTextBlock, true, this);
            var dynamicControlList = new List<PropertyField>
            {
                new StringTextBoxPropertyField("Command", "The ATR_REQ must not include the CMD0 and CMD1 bytes (D4-00) nor the CRC",
                                               PropertyHelper<CRNFC_AtrReq>.GetProperty(t => t.AttribCommand), FieldType.HexaStringTextBox,
                                               255, 0, this),
                _byteField,
                _completeCommandField
            };
            return dynamicControlList;
        }

        /// <summary>
        /// Tells if the current coupler has the RNFC protocol interface.
        /// </summary>
        /// <returns>True if the coupler has the protocol interface, else false.</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;

            var rN = coupler.GetProtocolInterface(EProtocolInterface.RNfc) as IRNfc;
            return rN != null;
        }

        /// <summary>
        /// Gets the text that must be displayed in tool tip.
        /// </summary>
        public override string ToolTipText
        {
            get { return "Send an ATR_REQ."; }
        }

        /// <summary>
        /// Gets the text that is displayed in the descriptions field.
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return "ATR_REQ is used by the initiator to activate a target. " +
                       "The command field must only include the bytes DIDi BSi BRi PPi and optionally the general bytes.\r\n"
                       +
                       "Note: NFC Configure shall have been called before.";
            }
        }

        /// <summary/>
        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }

        /// <summary>
        /// Clone the curent command with the same args.
        /// </summary>
        /// <returns>A clone of the current Command with the same properties.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // NbBytes is assigned before AttribCommand. When the command is not empty, the
            // AttribCommand setter then recomputes NbBytes from the command length.
            return new CRNFC_AtrReq
            {
                Name = Name,
                NbBytes = _nbBytes,
                AttribCommand = _attribCommand,
                ExpectedReturnCode = ExpectedReturnCode
            };
        }

        /// <summary>
        /// Executes the current command.
        /// </summary>
        /// <param name="coupler">The coupler.</param>
        /// <param name="args">The script command arguments.</param>
        /// <param name="parent">The command parent.</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            string atrRes = null;

            // This is a direct cast with no null check. It relies on Exists having confirmed the
            // RNfc interface for this coupler.
            var rn = (IRNfc)coupler.GetProtocolInterface(EProtocolInterface.RNfc);

            // The frame is NFCID2, then "0000", then the user bytes. NFCID2 comes from the
            // persistent context, so an earlier command must have stored it.
            var results = rn.AtrReq(_nbBytes, String.Format("{0}0000{1}",
                CPersistentContext.NativeNfcId2, _attribCommand));

            // results[0] holds the byte count and results[1] holds the ATR_RES as a hex string.
            atrRes = results[1];
            // The first 20 hex characters (10 bytes) are kept as NFCID3 for later commands in the
            // script. This is stored before the decoding below.
            CPersistentContext.NativeNfcId3 = atrRes.Substring(0, 20);

            Result.AppendLine(String.Format(" Nb byte: {0}", results[0]));
            Result.AppendLine(String.Format(" ATR_RES: {0}", results[1]));

            Result.AppendLineResDecod(String.Format(" NFCID3: {0}",
                                                atrRes.Substring(0, 20)));
            // Each following field is one byte (2 hex characters) at a fixed offset after NFCID3.
            // A reply shorter than 30 characters makes Substring throw.
            Result.AppendLineResDecod(String.Format(" DIDt: {0}",
                atrRes.Substring(20, 2)));
            Result.AppendLineResDecod(String.Format(" BSt: {0}",
                atrRes.Substring(22, 2)));
            Result.AppendLineResDecod(String.Format(" BRt: {0}",
                atrRes.Substring(24, 2)));
            Result.AppendLineResDecod(String.Format(" TO: {0}",
                atrRes.Substring(26, 2)));
            Result.AppendLineResDecod(String.Format(" PPt: {0}",
                atrRes.Substring(28, 2)));
        }

        #endregion

        #endregion
    }
}
