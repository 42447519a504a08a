/*
 * Defines a sequencer step that writes a hex-encoded frame to an I²C slave address, keeping both
 * values in one CExchgI2cSend created in the constructor. As in the receive step, Characters and
 * Address expose the same object and each setter copies one field. CharactersString gives the text
 * box direct access to the frame string. InParameter formats the frame as dash-separated byte
 * pairs for display, and ExecuteNative passes the object to the base native execution, marking the
 * result failed on a false return.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CSeqI2cExchgSend : CSeqCommandBase, IScriptCommand, IScriptSequence
    {
        private readonly string[] _arborescence = { "Sequencer", "Add (Exchange Data)", "I²C", "Send I²C data" };

        /// <summary>
        /// I²C Exchange, nb characters only
        /// </summary>
        private readonly CExchgI2cSend _exchgSend;

        /// <summary>
        /// Initializes a new instance of the <see cref="CSeqI2cExchgSend"/> class.
        /// </summary>
        public CSeqI2cExchgSend()
        {
            _exchgSend = new CExchgI2cSend();
            // The readonly field keeps one object for the command's lifetime, so this single
            // subscription covers every later change.
            _exchgSend.PropertyChanged += parameter_PropertyChanged;
        }

        [XmlElement]
        public CExchgI2cSend Characters
        {
            get { return _exchgSend; }
            set
            {
                if (_exchgSend != null && value != null)
                {
                    // Only the frame string is taken over; the address comes in through the
                    // Address property.
                    _exchgSend.Characters = value.Characters;
                }
            }
        }

        [XmlElement]
        public CExchgI2cSend Address
        {
            // Returns the same object as Characters.
            get { return _exchgSend; }
            set
            {
                if (_exchgSend != null && value != null)
                {
                    // Only the address is copied from the assigned object.
                    _exchgSend.Address = value.Address;
                }
            }
        }

        /// <summary>
        /// String wrapper that lets the text box field bind to the frame directly instead of
        /// through the nested object.
        /// </summary>
        public string CharactersString
        {
            get { return Characters.Characters; }
            set { Characters.Characters = value; }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        Send I²C data"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // A null or empty frame yields an empty summary, with no address shown.
                if (string.IsNullOrEmpty(_exchgSend.Characters))
                {
                    return string.Empty;
                } 
                string characters = string.Empty;
                int i = 0;
                // Walks the string two characters at a time and inserts a dash only when more
                // characters follow, so "A1B2C3" becomes "A1-B2-C3".
                while (i + 2 <= _exchgSend.Characters.Length)
                {
                    characters += _exchgSend.Characters.Substring(i, 2);
                    i += 2;
                    if (i >= _exchgSend.Characters.Length)
                        break;
                    characters += "-";
                }
                // With address 80, the example above displays "Address 80: A1-B2-C3".
                return string.Format("Address {0}: {1}", _exchgSend.Address, characters);
            }
        }

        /// <summary>
        /// Gets the dynamic keys.
        /// </summary>
        /// <returns>
        /// The list of properties.
        /// </returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // Address is limited to 0..AddressMax and bound through Characters, as in the receive
            // step.
            var fieldAddress =
                new NumericUpDownField("Address", 
                    "I²C Slave Address",
                PropertyHelper<CSeqI2cExchgSend>.GetProperty(t => t.Characters.Address),
                    FieldType.NumericUpDown, 
                    0, Characters.AddressMax,
                    this,
                    Characters);

            // The frame is edited as hex text, with MaxFrameSize passed as the size argument of
            // the text box field.
            var fieldChars =
                new StringTextBoxPropertyField("Frame",
                    DescriptionText,
                    PropertyHelper<CSeqI2cExchgSend>.GetProperty(t => t.CharactersString),
                    FieldType.HexaStringTextBox,
                    Characters.MaxFrameSize,
                    0,
                    this);

            return new List<PropertyField>
                       {
                           fieldAddress,
                           fieldChars
                       };
        }

        public override bool Exists(ICoupler coupler)
        {
            // Checked against the I²C write sequencer action.
            return Exists(coupler, ESeqAction.I2cExchangeWrite);
        }
        #region ICommand Members

        public override string ToolTipText
        {
            get { return "Send I²C data"; }
        }

        public override string DescriptionText
        {
            get { return "Contained the hexadecimal value of thes characters to be sent to the smart card"; }
        }

        /// Gets the arborescence.
        /// Example : { "Media", "Receive", "Pulsed Encode" }
        /// Represent the following tree view
        /// -Media
        ///  -Receive
        ///   Pulsed Encode.
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CSeqI2cExchgSend();
            // Copy fills the clone's own object, and the Address setter then copies the address as
            // well.
            clone.Characters.Copy(Characters);
            clone.Address = Address;
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // A false return marks Result as failed; nothing is thrown here.
            if (!ExecuteNativeCommand(_exchgSend, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }

        #endregion
    }
}
