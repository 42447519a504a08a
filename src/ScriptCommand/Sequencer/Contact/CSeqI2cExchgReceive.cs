/*
 * Defines a sequencer step that reads a number of bytes from an I²C slave. The slave address and
 * the byte count are both stored in one CExchgI2cReceive created in the constructor. The
 * Characters and Address properties expose that same object, and each setter copies only its own
 * field, so the two serialized elements together restore the full state. GetProperties binds
 * editor fields to the nested properties, InParameter summarises them, and ExecuteNative hands the
 * object to the base native execution.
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
    public class CSeqI2cExchgReceive : CSeqCommandBase, IScriptCommand, IScriptSequence
    {
        private readonly string[] _arborescence = { "Sequencer", "Add (Exchange Data)", "I²C", "Receive I²C data" };

        /// <summary>
        /// Receive I²C Exchange, nb characters only
        /// </summary>
        private readonly CExchgI2cReceive _exchgReceive = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="CSeqI2cExchgReceive"/> class.
        /// </summary>
        public CSeqI2cExchgReceive()
        {
            // Created once and never replaced, since the field is readonly. The subscription
            // forwards the object's changes to parameter_PropertyChanged.
            _exchgReceive = new CExchgI2cReceive();
            _exchgReceive.PropertyChanged += parameter_PropertyChanged;
        }

        [XmlElement]
        public CExchgI2cReceive Characters
        {
            get { return _exchgReceive; }
            set
            {
                // Only NbCharacters is taken from the assigned object; the address arrives through
                // the Address property.
                if (_exchgReceive != null && value != null)
                {
                    _exchgReceive.NbCharacters = value.NbCharacters;
                }
            }
        }


        /// <summary>
        /// Returns the same object as Characters, so serialization writes it under both element
        /// names.
        /// </summary>
        [XmlElement]
        public CExchgI2cReceive Address
        {
            get { return _exchgReceive; }
            set
            {
                if (_exchgReceive != null && value != null)
                {
                    // Only the address is taken from the assigned object, leaving the byte count
                    // as set through Characters.
                    _exchgReceive.Address = value.Address;
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        Receive I²C data"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // The noun follows the count: address 80 with a count of 1 gives "Address 80: 1
            // character", and with 3 it gives "Address 80: 3 characters".
            get { return string.Format("Address {0}: {1}{2}", 
                                        _exchgReceive.Address,
                                        _exchgReceive.NbCharacters,
                                        (_exchgReceive.NbCharacters == 1) ? " character" : " characters"); }
        }

        /// <summary>
        /// Gets the dynamic keys.
        /// </summary>
        /// <returns>
        /// The list of properties.
        /// </returns>
        public override IEnumerable<PropertyField> GetProperties()
        {

            // Address range is 0 to AddressMax. The bound expression reaches into Characters,
            // which is also passed as the last argument.
            var fieldAddress =
                new NumericUpDownField("Address", 
                    "I²C Slave Address",
                    PropertyHelper<CSeqI2cExchgReceive>.GetProperty(t => t.Characters.Address),
                    FieldType.NumericUpDown,
                    0, Characters.AddressMax,
                    this,
                    Characters);

            // Byte count is limited to NbCharMin..NbCharMax, and the command's description text
            // doubles as the field help.
            var fieldChars =
                   new NumericUpDownField("Byte Number",
                                                 DescriptionText,
                                                 PropertyHelper<CSeqI2cExchgReceive>.GetProperty(t => t.Characters.NbCharacters),
                                                 FieldType.NumericUpDown,
                                                 Characters.NbCharMin,
                                                 Characters.NbCharMax,
                                                 this,
                                                 Characters);

            return new List<PropertyField>
                       {
                           fieldAddress,
                           fieldChars
                       };
        }

        public override bool Exists(ICoupler coupler)
        {
            // Checked against the I²C receive sequencer action.
            return Exists(coupler, ESeqAction.I2cExchangeReceive);
        }
        #region ICommand Members

        public override string ToolTipText
        {
            get { return "Receive I²C Data"; }
        }

        public override string DescriptionText
        {
            get { return "Defines the number of characters to be received from the smart card"; }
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
            var clone = new CSeqI2cExchgReceive();
            // Copy fills the clone's own object, and the Address setter then copies the address
            // field from this command's object as well.
            clone.Characters.Copy(Characters);
            clone.Address = Address;
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Both exposed properties return this field, so the object executed is the one the
            // editor fields changed. A false return marks Result as failed.
            if (!ExecuteNativeCommand(_exchgReceive, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }

        #endregion
    }
}
