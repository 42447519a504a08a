/*
 * Runs an ISO15693 Inventory request with a chosen slot count, an optional AFI byte and an
 * optional UID mask, and checks the returned UID against an expected value when one is given. Each
 * setting is a serialized property whose setter raises OnUserInterfaceDescriptionChanged only when
 * the value actually changes. GetProperties builds the editor fields and keeps references to
 * several of them. Later changes to NbSlot, MaskLen or SendAfi then adjust the mask length limit
 * and enable or disable the AFI and mask value fields through UpdateMaskLen and UpdateAfi. Execute
 * passes the settings to the coupler's Inventory call and logs the response.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPModel.Conversions;
using MPSDK.MPCom.Enumeration.ContactLess.Vicinity;
using MPSDK;
using MPModel.Enums;
using MPModel.Exceptions;
using MPSDK.Tools;

namespace LanraRa.ScriptCommand.R15693
{
    public class CR15693_Inventory : AbstractVicinityCommand
    {
        /// <summary>
        /// Editor fields are kept after GetProperties so the Update methods can change their limits
        /// and enabled state; they stay null until GetProperties runs.
        /// </summary>
        private ComboBoxPropertyField _modeField;
        private CheckBoxPropertyField _selectAfiField;
        private StringTextBoxPropertyField _afiValueField;
        private EVicinityNumberOfSlots _nbSlot; // Nb of slots
        private bool _sendAfi;
        private string _afi; // Application Family Identifier
        private ByteNumericUpDownField _maskLengthField;
        /// <summary>
        /// Upper bounds for MaskLen in bits: 64 with one slot and 60 with sixteen slots, matching
        /// the Mask Length help text.
        /// </summary>
        private const byte MaxNbBitsMask1Slot = 64;
        private const byte MaxNbBitsMask16Slot = 60;

        // Mask
        private byte _maskLen; // Nb of bits of the mask value
        private string _maskValue; // Mask Value : it's the value in the UID the VCD can apply as a "mask"
        private string _expectedUid; // Expected UID returned by the VICC
        private StringTextBoxPropertyField _maskValueField;
        private readonly string[] _arborescence = { "ISO15693", "Procotol", "Inventory" };

        public CR15693_Inventory()
        {
            // Defaults are one slot, no AFI sent (with the AFI value 00 kept for when it is
            // enabled), an empty mask and no VICC error code expectation shown.
            NbSlot = EVicinityNumberOfSlots.One;
            SendAfi = false;
            MaskLen = 0;
            MaskValue = "";
            Afi = "00";
            ExpectedViccErrorCodeVisible = false;
        }

        /// <summary>
        /// Copy constructor used by CloneWithSameArgs. The base copies its own state, then every
        /// Inventory setting is copied, and the VICC error code expectation stays hidden as in the
        /// public constructor.
        /// </summary>
        private CR15693_Inventory(CR15693_Inventory toClone)
            : base(toClone)
        {
            if (toClone == null)
                return;

            NbSlot = toClone.NbSlot;
            SendAfi = toClone.SendAfi;
            Afi = toClone.Afi;
            MaskLen = toClone.MaskLen;
            MaskValue = toClone.MaskValue;
            ExpectedUid = toClone.ExpectedUid;
            ExpectedViccErrorCodeVisible = false;
        }

        #region Properties
        [XmlElement]
        public EVicinityNumberOfSlots NbSlot
        {
            get { return _nbSlot; }
            set
            {
                if (_nbSlot != value)
                {
                    _nbSlot = value;
                    // Changing the slot count can lower the allowed mask length, so the limit is
                    // reapplied before the UI is notified.
                    UpdateMaskLen();
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public bool SendAfi
        {
            get { return _sendAfi; }
            set
            {
                if (_sendAfi != value)
                {
                    _sendAfi = value;
                    // Keeps the AFI value field enabled only while the AFI byte is to be sent.
                    UpdateAfi();
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public string Afi
        {
            get { return _afi; }
            set
            {
                if (_afi != value)
                {
                    _afi = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public byte MaskLen
        {
            get { return _maskLen; }
            set
            {
                if (_maskLen != value)
                {
                    // Assigning the field first lets UpdateMaskLen clamp the new value. If it
                    // clamps, it re-enters this setter with the maximum, which then passes the
                    // range check and stops.
                    _maskLen = value;
                    UpdateMaskLen();
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        [XmlElement]
        public string MaskValue
        {
            get { return _maskValue; }
            set
            {
                if (_maskValue != value)
                {
                    _maskValue = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public string ExpectedUid
        {
            get { return _expectedUid; }
            set
            {
                if (_expectedUid != value)
                {
                    _expectedUid = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        #endregion
        [XmlIgnore]
        public override string OptionFlagDescription
        {
            get { return ""; }
        }

        #region ScriptCommand members

        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessCommand; }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "ISO15693" + ":" + "Inventory"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Builds a multi-line summary whose mask line appears only when MaskLen is above
                // 0. For example, no AFI with MaskLen 8 and MaskValue A5 gives the slot name line,
                // then "AFI =  no AFI", then "Mask = A5 (8 bits)".
                var results = "Nb Slots = " + VicinityNbSlotsExtension.Name(NbSlot) + "\r\nAFI = " + (SendAfi ? Afi : " no AFI");
                if(MaskLen > 0)
                    results += "\r\nMask = " + MaskValue + " (" + MaskLen + " bits)";

                return results;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                var results = string.Empty;

                // Empty when no UID is expected, so the summary shows nothing to check.
                if (!string.IsNullOrEmpty(_expectedUid))
                    results += "Expected UID = " + _expectedUid;

                return results;
            }
        }

        /// <summary>
        /// Look if the icstd is presents ?
        /// </summary>
        public override bool Exists(MPSDK.ICoupler coupler)
        {
            // Available only on contactless couplers whose vicinity feature set reports high-level
            // command support. A null coupler or another coupler type fails the as-cast and
            // returns false.
            CouplerContactless coupler2 = coupler as CouplerContactless;
            return coupler2 != null && coupler2.ProtocolVicinityFeatureSupported.HighLevelCommands;
        }

        public override string ToolTipText
        {
            get { return "Send an Inventory command (T5T: INVENTORY_REQ)"; }
        }

        public override string DescriptionText
        {
            get { return "Send an Inventory command and get the VICC UID.\r\nCommand name in NFC Forum Type 5 Tag specification: INVENTORY_REQ\r\nIf the number of slots is 16, the EOF will be handled automatically to switch to the next slot."
                                                                        + "\r\nNote: When no response from the DUT is received, the next EOF is sent ~2.5ms after the previous. The command Frame Waiting Time can be used to change this value."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            var fields = new List<PropertyField>();

            // Maps the display names of the two supported slot counts to their enum values for the
            // combo box.
            var nbSlotOptions = new Dictionary<string, object>
                                    {
                                        {VicinityNbSlotsExtension.Name(EVicinityNumberOfSlots.One),EVicinityNumberOfSlots.One},
                                        {VicinityNbSlotsExtension.Name(EVicinityNumberOfSlots.Sixteen),EVicinityNumberOfSlots.Sixteen},
                                    };
            _modeField = new ComboBoxPropertyField("Nb Slots",
                                                  "Select the number of slots requested (1 or 16).\r\nIf set to 1, all the VICC present in the field must answer.\r\nIf set to 16, the reader must send an EOF for each slot to discover all the VICC.\r\nA VICC must only answer in one slot.",
                                                  PropertyHelper<CR15693_Inventory>.GetProperty(t => t.NbSlot), this)
            {
                PossibleValues = nbSlotOptions,
                DefaultValue = VicinityNbSlotsExtension.Name(NbSlot)
            };
            fields.Add(_modeField);

            _selectAfiField = new CheckBoxPropertyField("Send AFI byte",
                                                        "If checked, the AFI byte will be send.",
                                                        PropertyHelper<CR15693_Inventory>.GetProperty(t => t.SendAfi), this,
                                                        this);
            fields.Add(_selectAfiField);

            UpdateAfi();
            _afiValueField = new StringTextBoxPropertyField("AFI",
                                            "AFI (Application Family Identifier) represents the type of application targeted by the VCD and is used to preselect VICCs.",
                                            PropertyHelper<CR15693_Inventory>.GetProperty(t => t.Afi),
                                            FieldType.HexaStringTextBox, 2, 0, this);
            fields.Add(_afiValueField);

            // Created with the one-slot maximum of 64; the UpdateMaskLen call that follows lowers
            // it to 60 when sixteen slots are selected.
            _maskLengthField = new ByteNumericUpDownField("Mask Length",
                                                          "Indicates the number of significant bits of the Mask Value\r\nIt can have any value between 0 and 60 when 16 slots are used and any value between 0 and 64 when 1 slot is used",
                                                          PropertyHelper<CR15693_Inventory>.GetProperty(t => t.MaskLen),FieldType.ByteNumericUpDown,0,MaxNbBitsMask1Slot, this){ Unit = " bits"};
            fields.Add(_maskLengthField);
            UpdateMaskLen();
            
            _maskValueField = new StringTextBoxPropertyField("Mask Value",
                                            "The mask value indicates the UID bits already retrieved by the VCD during the anticollision.",
                                            PropertyHelper<CR15693_Inventory>.GetProperty(t => t.MaskValue), FieldType.HexaStringTextBox, 16, 0, this);
            fields.Add(_maskValueField);

            var mf2 = new StringTextBoxPropertyField("Expected UID",
                                           "Expected UID",
                                           PropertyHelper<CR15693_Inventory>.GetProperty(t => t.ExpectedUid),
                                           FieldType.HexaStringTextBox, 16, 0, this);
            fields.Add(mf2); 
            return fields;
        }

        /// <summary>
        /// Contributes no command-specific fields, because this class returns its full field list
        /// from GetProperties.
        /// </summary>
        protected override IEnumerable<PropertyField> GetSpecificProperties()
        {
            return new List<PropertyField>();
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CR15693_Inventory(this);
            return clone;
        }

        #endregion
        protected override void Execute(ICoupler coupler, ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            

            var iSo15693 = (IR15693)coupler.GetProtocolInterface(EProtocolInterface.PROTOCOL15693);
            byte afi = 0;
            // The AFI text is parsed as a hex byte only when SendAfi is set. Otherwise 0 is passed
            // and the Afi text is never parsed, so its content cannot make an inventory without
            // AFI fail.
            if (SendAfi ) afi = CHexTools.HexToByte(Afi);

            // The mask length and value are passed as stored; MaskLen is clamped to the slot limit
            // only once the editor fields exist.
            var response = iSo15693.Inventory(NbSlot, SendAfi, afi,MaskLen,MaskValue);
            // Add the received (answer) to the generated (Command) content;
            AddResultLines(response);

            // A blank ExpectedUid skips the check. Otherwise the returned UID is compared through
            // CStringTools.EqualsWithChar with the characters xX, and a mismatch throws
            // MPM_VICC_TRANSCEIVE_RESPONSE_NOT_EXPECTED after the response has already been
            // logged.
            if(!string.IsNullOrWhiteSpace(_expectedUid) && !CStringTools.EqualsWithChar(_expectedUid,response.Uid,"xX",true))
                throw new CMPException(EErrorCode.MPM_VICC_TRANSCEIVE_RESPONSE_NOT_EXPECTED);
        }

        /// <summary>
        /// Applies the slot-dependent maximum to the Mask Length field and clamps MaskLen to it,
        /// then enables Mask Value only for a non-zero length. For example, switching from one to
        /// sixteen slots with MaskLen 64 sets the maximum to 60 and MaskLen to 60, and the value
        /// field stays enabled.
        /// </summary>
        private void UpdateMaskLen()
        {
            // Does nothing before GetProperties has built the length field, so constructed or
            // deserialized values are not clamped at that point.
            if(_maskLengthField == null)
                return;

            _maskLengthField.MaxValue = NbSlot == EVicinityNumberOfSlots.One ? MaxNbBitsMask1Slot : MaxNbBitsMask16Slot;
            if(MaskLen > _maskLengthField.MaxValue)
                MaskLen = _maskLengthField.MaxValue;

            // GetProperties builds the value field after the length field, so it can still be null
            // here.
            if (_maskValueField == null)
                return;

            // Disables the mask value field while MaskLen is zero and enables it otherwise.
            _maskValueField.Enable = MaskLen != 0;
        }

        private void UpdateAfi()
        {
            if(_afiValueField != null)
                _afiValueField.Enable = SendAfi;
        }
    }
}
