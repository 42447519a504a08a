/*
 * Defines a Type A script command that sets a parity error on a chosen upcoming transmitted byte.
 * ByteNb defaults to 1 and is edited through a numeric field that also receives MaxByteNumber. It
 * feeds both the ordinal text in InParameter and the value that ExecuteNative writes to the
 * protocol's CreateParityError property. Running the command sends no frame; it only sets that
 * property after the base step. Exists requires a CouplerContactless whose Tcl2Based flag is set.
 */
using System.Globalization;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol;
using System.Collections.Generic;

namespace LanraRa.ScriptCommand.R14443.TypeA
{
    public class CR14443_A_ParityError : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Upper value, 65536, passed to the Byte Number numeric field.
        /// </summary>
        private const int MaxByteNumber = 65536;

        [XmlElement]
        public int ByteNb
        {
            get
            {
                return _byte;
            }
            set
            {
                // Raises the description-changed event only when the value really changes, so
                // assigning the same number again is silent.
                if (_byte != value)
                {
                    _byte = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessTypeACommand;
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "ISO14443    ".Trim() + " Type A:Parity Error";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                string extension;
                string text = _byte.ToString(CultureInfo.InvariantCulture);
                // Null for one-character numbers, so they skip the 11/12/13 test and go straight
                // to the last-digit switch.
                string lastTwo = text.Length > 1 ? text.Substring(text.Length - 2, 2) : null;

                // Numbers ending in 11, 12 or 13 take "th". For example, 12 gives "12th" and 112
                // gives "112th", while 22 falls through to the switch and gives "22nd".
                if (lastTwo == "11" || lastTwo == "12" || lastTwo == "13")
                {
                    extension = "th";
                }
                else
                {
                    // The suffix comes from the final digit: 1 gives "st", 2 gives "nd", 3 gives
                    // "rd", and 0 or 4–9 give "th".
                    switch (text.Substring(text.Length - 1, 1))
                    {
                        case "1":
                            extension = "st";
                            break;
                        case "2":
                            extension = "nd";
                            break;
                        case "3":
                            extension = "rd";
                            break;
                        default:
                            extension = "th";
                            break;
                    }
                }

                // With the default of 1, this returns "on next 1st byte".
                return "on next " + _byte + extension + " byte";
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The field is bound to ByteNb through the property expression and receives _byte and
            // MaxByteNumber as its numeric arguments.
            List<PropertyField> result = new List<PropertyField>
                                             {
                                                 new NumericUpDownField(
                                                     "Byte Number", 
                                                     "Index of the next transmitted byte to be disrupted.", 
                                                     PropertyHelper<CR14443_A_ParityError>.GetProperty(t => t.ByteNb), 
                                                     FieldType.NumericUpDown, _byte, MaxByteNumber, this)
                                             };

            return result;
        }

        public override bool Exists(ICoupler coupler)
        {
            // An 'as' cast, so a null coupler or a coupler of another type counts as unavailable.
            // A CouplerContactless also needs Tcl2Based to be true.
            var coupler14443 = coupler as CouplerContactless;
            return ((coupler14443 != null) && coupler14443.Tcl2Based);
        }

        public override string ToolTipText
        {
            get
            {
                return "Index of the next transmitted byte to be disrupted.";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Index of the next transmitted byte to be disrupted.";
            }
        }

        private readonly string[] m_arborescence = new[] { "ISO14443    ", "Type A", "Parity Error" };
        public override string[] Arborescence
        {
            get
            {
                return m_arborescence;
            }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The copy goes through the ByteNb setter, which raises the change event on the new
            // object only if the value differs from its default of 1.
            CR14443_A_ParityError command = new CR14443_A_ParityError
                                {
                                    Name = Name,
                                    ExpectedReturnCode = ExpectedReturnCode,
                                    ByteNb = _byte
                                };

            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            IR14443_TypeA contactLessBasedProtocol = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeA);

            // Stores the byte index on the protocol object; this command transmits no frame
            // itself.
            contactLessBasedProtocol.CreateParityError = _byte;
        }

        /// <summary>
        /// Declared after the members but set before any constructor runs, so a new command targets
        /// byte 1.
        /// </summary>
        private int _byte = 1;
    }
}
