/*
 * Base for Type B REQB/WUPB script commands, holding the request settings a user edits (slot
 * choice, AFI, extended ATQB flag) and the expected ATQB answer. Each setter raises the
 * user-interface description change only when the value actually differs, and InParameter and
 * OutParameter are rebuilt from the current fields. GetProperties binds editor fields to these
 * properties, with the slot combo box going through SlotNumberValue into NumSlot. Derived commands
 * supply IsoCommand and pass an ATQB string to ExecuteGetResultNative, which throws when it does
 * not match the expected one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MPModel.Enums;
using MPModel.Exceptions;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.SmartCard.P14443_3.TypeB;
using MPSDK.Tools;

namespace LanraRa.ScriptCommand.R14443.TypeB
{
    public abstract class CR14443_B_AbstractReqWup : CAbstractCommand
    {
        /// <summary>
        /// Source of the CClSlotNumber choices; both ListSlotNumber and the slot dictionary read
        /// its ListEClSlotNumber array.
        /// </summary>
        private readonly CTypeBFactory _factory = new CTypeBFactory();

        private string _expectedAtqb;

        private ESlotNumber _slotNumber;

        private Dictionary<string, object> _slotNumberDictionary;

        private bool _extendedAtqbSupported;

        private string _afi;

        /// <summary>
        /// Starts as a fresh CClSlotNumber rather than null, so the fallback in the NumSlot getter
        /// applies only after null has been assigned to NumSlot.
        /// </summary>
        private CClSlotNumber _clSlotNumber = new CClSlotNumber();

        protected CR14443_B_AbstractReqWup()
        {
            // AFI "00" is the default so that, as the field help text states, all PICCs process
            // the request.
            Afi = "00";
        }

        protected CR14443_B_AbstractReqWup(CR14443_B_AbstractReqWup toClone)
        {
            // With no source, the instance keeps its field defaults, and Afi then stays null
            // because this constructor does not set "00".
            if (toClone == null)
            {
                return;
            }

            Name = toClone.Name;
            ExpectedReturnCode = toClone.ExpectedReturnCode;
            SlotNumber = toClone.SlotNumber;
            NumSlot = toClone.NumSlot;
            ExpectedAtqb = toClone.ExpectedAtqb;
            Afi = toClone.Afi;
            ExtendedAtqbSupported = toClone.ExtendedAtqbSupported;
        }

        [XmlElement]
        public string Afi
        {
            get => _afi;
            set
            {
                if (_afi != value)
                {
                    _afi = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public ESlotNumber SlotNumber
        {
            get => _slotNumber;
            set
            {
                if (_slotNumber != value)
                {
                    _slotNumber = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public bool ExtendedAtqbSupported
        {
            get => _extendedAtqbSupported;
            set
            {
                if (_extendedAtqbSupported != value)
                {
                    _extendedAtqbSupported = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        private Dictionary<string, object> SlotNumberDictionary
        {
            // Built on first use and cached. Each factory entry's Label becomes a key and its
            // SlotNumber, boxed to object, becomes the value. ToDictionary throws
            // ArgumentException if two entries share a label.
            get { return _slotNumberDictionary ?? (_slotNumberDictionary = _factory.ListEClSlotNumber.Select(slot => slot).ToList().ToDictionary(t => t.Label, t => (object) t.SlotNumber)); }
        }

        [XmlElement]
        public string ExpectedAtqb
        {
            get => _expectedAtqb;
            set
            {
                if (_expectedAtqb != value)
                {
                    _expectedAtqb = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public CClSlotNumber[] ListSlotNumber => _factory.ListEClSlotNumber;

        [XmlElement]
        public CClSlotNumber NumSlot
        {
            get
            {
                // A null slot is replaced by the first factory entry, and the change is announced
                // just as the setter would announce it.
                if (_clSlotNumber == null)
                {
                    _clSlotNumber = (_factory.ListEClSlotNumber[0]);
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
                return _clSlotNumber;
            }
            set
            {
                if (_clSlotNumber != value)
                {
                    _clSlotNumber = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        public ESlotNumber SlotNumberValue
        {
            get => NumSlot.SlotNumber;
            // Looks up the factory entry whose SlotNumber equals the value. First throws
            // InvalidOperationException when no entry has it, so only values present in
            // ListSlotNumber can be assigned.
            set => NumSlot = ListSlotNumber.First(t => t.SlotNumber == value);
        }

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType => EScriptCommandType.ScriptContactLessTypeBCommand;

        [XmlIgnore]
        /// <summary>
        ///     Description for the InParameters zone
        /// </summary>
        public override string InParameter
        {
            get
            {
                var temp = string.Empty;
                // Example: if NumSlot.DataCode prints as 4 and Afi is "00", the text is "Slot
                // number: 4 - AFI: 00", with the extended ATQB suffix appended when that flag is
                // set.
                temp += "Slot number: " + NumSlot.DataCode + " - AFI: " + Afi;

                if (ExtendedAtqbSupported)
                {
                    temp += " - Extended ATQB supported";
                }

                return temp;
            }
        }

        [XmlIgnore]
        /// <summary>
        ///     Description for the OutParameters zone
        /// </summary>
        public override string OutParameter
        {
            get
            {
                var temp = string.Empty;
                // Stays empty when no expected ATQB is set, so no bare label is shown.
                if (!string.IsNullOrEmpty(_expectedAtqb))
                {
                    temp += "ATQB : " + _expectedAtqb;
                }

                return temp;
            }
        }

        protected abstract string IsoCommand { get; }

        public override IEnumerable<PropertyField> GetProperties()
        {
            var listProp = new List<PropertyField>
            {
                new ComboBoxPropertyField("Slot Number", "Defines the number of slots (1, 2 , 4, 8 or 16).\n"
                + "If the number is equals to one, all the cards in the field must respond. Otherwise, the PICC must "
                + "choose randomly a slot in which it must answer.", PropertyHelper<CR14443_B_AbstractReqWup>.GetProperty(t => t.SlotNumberValue), this)
                {
                    // Keys are the labels offered to the user and values are boxed ESlotNumber,
                    // the type of SlotNumberValue that this field is bound to.
                    PossibleValues = SlotNumberDictionary
                },
                new StringTextBoxPropertyField("AFI", "AFI (Application Family Identifier) represents the type of "
                + "application targeted by the PCD and is used to preselect PICCs before the ATQB. "
                + "Only PICCs with applications of the type indicated by the AFI may answer to a "
                + "REQB/WUPB command with AFI different to '00'. When AFI equals '00', all PICCs "
                + "shall process the REQB/WUPB.",
                    PropertyHelper<CR14443_B_AbstractReqWup>.GetProperty(t => t.Afi), FieldType.HexaStringTextBoxWithByteCount,
                    2, 0, this),
                new CheckBoxPropertyField("Extended ATQB Supported", "If set, the REQB/WUPB will indicate that the extended "
                + "ATQB is supported.\r\nThe optional Extended ATQB byte (4th byte of protocol info field) allows the "
                + "PICC to defines the Start-up Frame Guard time Integer (SFGI).",
                    PropertyHelper<CR14443_B_AbstractReqWup>.GetProperty(t => t.ExtendedAtqbSupported), this, this)
            };

            return listProp;
        }


        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            // Available only when the coupler returns an IR14443_TypeB for the Type B protocol
            // interface; a null coupler or any other returned object yields false.
            var product = coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeB) as IR14443_TypeB;

            return product != null;
        }

        protected virtual void ExecuteGetResultNative(string atqb)
        {
            // A null, empty or blank expected ATQB skips the check. Otherwise the two strings are
            // compared with CStringTools.EqualsWithChar, passing "xX" and true, and a mismatch
            // fails the command with ErrCmpBadResult.
            if (!string.IsNullOrWhiteSpace(_expectedAtqb) && !CStringTools.EqualsWithChar(_expectedAtqb, atqb, "xX", true))
            {
                throw new CMPException(EErrorCode.ErrCmpBadResult);
            }
        }
    }
}
