/*
 * Sequencer parameter command that sets the bit width, in clock cycles, for incoming characters,
 * either as one width plus a protocol number or as a per-bit array. A single CParameterEtuWidth
 * created in the constructor holds every value, and XML loading copies into it instead of
 * replacing it. AllBitsEnabled selects the mode: when it is true, the per-bit array drives the
 * description and the single-width and protocol fields are disabled. GetProperties builds three
 * editor fields and keeps two of them, so later AllBitsEnabled changes can toggle them through
 * EnableControls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CSeqBitEtuWitdh : CSeqCommandBase, IScriptCommand, IScriptSequence
    {
        private readonly string[] _arborescence = new[] { "Sequencer", "Add (Parameter)", "Etu Width" };

        readonly CParameterEtuWidth _bitEtuWitdh;
        /// <summary>
        /// Set by GetProperties so EnableControls can toggle it; null before that.
        /// </summary>
        private NumericUpDownField _upDownField;
        private ComboBoxPropertyField _comboBoxPropertyField;
        #region "Properties"
        public CSeqBitEtuWitdh()
        {
            _bitEtuWitdh = new CParameterEtuWidth();
            // One subscription covers the object's whole life, since the field is readonly and the
            // setter only copies into it.
            _bitEtuWitdh.PropertyChanged += parameter_PropertyChanged;
        }

        [XmlElement] public CParameterEtuWidth BitEtuWidth
        {
            get { return _bitEtuWitdh; }
            set
            {
                if (_bitEtuWitdh != null && value != null)
                {
                    _bitEtuWitdh.AllBitEtuWidth = value.AllBitEtuWidth;
                    _bitEtuWitdh.AllBitsEnabled = value.AllBitsEnabled;
                    _bitEtuWitdh.BitsEtuWidth = value.BitsEtuWidth;
                    _bitEtuWitdh.Protocol = value.Protocol;
                }
            }
        }
        /// <summary>
        /// Serialized alongside BitEtuWidth; the setter also switches the enable state of the
        /// single-width and protocol fields.
        /// </summary>
        [XmlElement] public bool AllBitsEnabled
        {
            get { return BitEtuWidth.AllBitsEnabled; }
            set
            {
                BitEtuWidth.AllBitsEnabled = value;
                EnableControls();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        Etu Width"; }
        }
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                var ret = string.Empty;
                // Single-width mode: a width of 372 with protocol 0 gives "372 clock cycles -
                // Protocol T=0".
                if (!_bitEtuWitdh.AllBitsEnabled)
                {
                    return _bitEtuWitdh.AllBitEtuWidth + " clock cycles - Protocol T=" + _bitEtuWitdh.Protocol;
                }
                // Per-bit mode adds each width with a leading space, so {31, 32} becomes " 31 32
                // clk".
                ret = _bitEtuWitdh.BitsEtuWidth.Aggregate(ret, (current, t) => current + (" " + t));
                return ret + " clk";
            }
        }

        /// <summary>
        /// Bound to the bit-control field; a null array is ignored and raises no notification.
        /// </summary>
        protected int[] Bits
        {
            get { return BitEtuWidth.BitsEtuWidth; }
            set
            {
                if (value == null) return;
                if (BitEtuWidth != null)
                {
                    BitEtuWidth.BitsEtuWidth = value;
                }
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        #endregion
        #region "Overrides"
        public override IEnumerable<PropertyField> GetProperties()
        {
            // Bound directly to BitEtuWidth.AllBitEtuWidth, with BitEtuWidth passed as an extra
            // argument. It is limited to BitsEtuWidthMin..BitsEtuWidthMax and enabled only in
            // single-width mode.
            _upDownField = new NumericUpDownField("Etu width", "Defines bit width for all bits",
                                                    PropertyHelper<CSeqBitEtuWitdh>.GetProperty(t => t.BitEtuWidth.AllBitEtuWidth), FieldType.NumericUpDown,
                                                    BitEtuWidth.BitsEtuWidthMin,
                                                    BitEtuWidth.BitsEtuWidthMax, this, BitEtuWidth)
            {
                Unit = CMeasureUnitValues.ClockCycles,
                Enable =
                    !
                    AllBitsEnabled
            };

            // The display text T=0 or T=1 maps to the int 0 or 1 stored in BitEtuWidth.Protocol.
            // The default entry is formatted the same way, so it matches a key.
            var protocols = new List<string> { "0", "1" };
            _comboBoxPropertyField = new ComboBoxPropertyField("Protocol", "Current protocol (T=0 or T=1)",
                                                    PropertyHelper<CSeqBitEtuWitdh>.GetProperty(t => t.BitEtuWidth.Protocol), this, BitEtuWidth)
            {
                PossibleValues = protocols.ToDictionary(t => string.Format("T={0}", t), t => (object)int.Parse(t)),
                DefaultValue = string.Format("T={0}", BitEtuWidth.Protocol),
                Enable = !AllBitsEnabled
            };

            // The check box on this field mirrors AllBitsEnabled.
            var property3 = new BitControlField(string.Empty,
                                                "Defines bit witdth for the ten bits",
                                                PropertyHelper<CSeqBitEtuWitdh>.GetProperty(t => t.Bits),
                                                this)
            {
                IsChecked = AllBitsEnabled
            };

            return new List<PropertyField>
                   {
                       _upDownField,
                       _comboBoxPropertyField,
                       property3
                   };
        }

        private void EnableControls()
        {
            // Returns early when GetProperties has not built the fields yet.
            if (_upDownField == null || _comboBoxPropertyField == null) return;
            _upDownField.Enable = !AllBitsEnabled;
            _comboBoxPropertyField.Enable = !AllBitsEnabled;
        }
        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.Activation);
        }
        public override string ToolTipText
        {
            get { return "Bit sampling (on pin C7)"; }
        }

        public override string DescriptionText { get { return "For the incoming character, the sampling of each bit can be defined with a precision of one clock cycle. "; } }
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }
        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CSeqBitEtuWitdh();
            // All parameter values go into the clone's own object, which keeps the subscription
            // made in its constructor.
            clone.BitEtuWidth.Copy(_bitEtuWitdh);
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            if (!ExecuteNativeCommand(_bitEtuWitdh, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
        #endregion
    }
}
