/*
 * A sequencer command that sets rising and falling edge times, in ns, on one contact. One
 * CParameterRisingFallingEdge is built in the constructor and its changes go to
 * parameter_PropertyChanged. GetProperties keeps the two edge fields it creates. When Pin changes,
 * the new contact is stored first, then the stored fields get fresh bounds from the parameter
 * object's Min and Max values, and then the UI description change is raised. Before GetProperties
 * has run, the bound update does nothing.
 */
using System.Collections.Generic;
using MPModel.Tools.Enums;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Action;
using MPSDK.SmartCard;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CSeqRisingFallingEdge : CSeqCommandBase
    {
        /// <summary>
        /// Readonly and built once, so the subscription in the constructor covers the command's
        /// whole life.
        /// </summary>
        readonly CParameterRisingFallingEdge _fallingEdge;
        private readonly string[] _arborescence = { "Sequencer", "Add (Parameter)", "Rising/Falling Edge" };
        /// <summary>
        /// Kept only so a pin change can reset their bounds; both stay null until GetProperties
        /// runs.
        /// </summary>
        private NumericUpDownField _tgUpDownField;
        private NumericUpDownField _thUpDownField;


        public CSeqRisingFallingEdge()
        {
            _fallingEdge = CScriptPlugin.Coupler != null 
                ? new CParameterRisingFallingEdge(CScriptPlugin.Coupler) 
                : new CParameterRisingFallingEdge();
            _fallingEdge.PropertyChanged += parameter_PropertyChanged;
        }
            
        [System.Xml.Serialization.XmlElement]
        public CParameterRisingFallingEdge RisingFallingEdge
        {
            get
            {
                return _fallingEdge;
            }
            set
            {
                // The contact is assigned directly here, not through Pin, so deserializing does
                // not refresh field bounds or raise the UI event.
                if (_fallingEdge != null 
                    && value != null)
                {
                    _fallingEdge.ParameterContact = value.ParameterContact;
                    _fallingEdge.ParameterFallingEdge = value.ParameterFallingEdge;
                    _fallingEdge.ParameterRisingEdge = value.ParameterRisingEdge;
                }
            }
        }

        /// <summary>
        /// Ignored in XML because the contact is already serialized inside RisingFallingEdge.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public EPin Pin
        {
            get
            {
                return _fallingEdge.ParameterContact;
            }
            set
            {
                // Choosing the same pin again returns early, with no bound refresh and no event.
                if (_fallingEdge.ParameterContact == value)
                {
                    return;
                }
                // The contact must be set before UpdateMinMaxEdges, because the edge Min and Max
                // values are read from the parameter object afterwards.
                _fallingEdge.ParameterContact = value;
                UpdateMinMaxEdges();
                this.OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get { return "        Rising/Falling Edge"; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get
            {
                // For pin C7 with edges 10 and 20, this yields "Pin: C7 - Rising Edge: 10 ns -
                // Falling Edge: 20 ns".
                return string.Concat("Pin: ", _fallingEdge.ParameterContact, " - Rising Edge: ", _fallingEdge.ParameterRisingEdge, " ns - Falling Edge: ", _fallingEdge.ParameterFallingEdge, " ns");
            }
        }

        public override bool Exists(ICoupler coupler)
        {
            // Availability depends on the coupler supporting the CSeqActionParameterSetVIHVIL
            // action.
            return Exists(coupler, ESeqAction.CSeqActionParameterSetVIHVIL);
        }

        public override string ToolTipText
        {
            get { return "Rising/Falling Edge"; }
        }

        public override string DescriptionText
        {
            get { return "Set the rising and falling edges for a contact."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Initialize
            _tgUpDownField = new NumericUpDownField("Rising Edge",
                    "Rising edge expressed in ns.",
                    PropertyHelper<CSeqRisingFallingEdge>.GetProperty(t => t.RisingFallingEdge.ParameterRisingEdge),
                    FieldType.NumericUpDown, RisingFallingEdge.ParameterRisingEdgeMin, RisingFallingEdge.ParameterRisingEdgeMax,
                    this, 
                    RisingFallingEdge)
            {
                Unit = CMeasureUnitValues.Nanosecond
            };

            _thUpDownField = new NumericUpDownField("Falling Edge",
                    "Falling edge expressed in ns.",
                    PropertyHelper<CSeqRisingFallingEdge>.GetProperty(t => t.RisingFallingEdge.ParameterFallingEdge),
                    FieldType.NumericUpDown, RisingFallingEdge.ParameterFallingEdgeMin, RisingFallingEdge.ParameterFallingEdgeMax,
                    this, RisingFallingEdge)
            {
                Unit = CMeasureUnitValues.Nanosecond
            };

            // Maps each display name to its EPin for contacts C1 to C8; two equal display names
            // would make the dictionary initializer throw.
            var pins = new Dictionary<string, object>
                {
                    { EnumTypeConverter.GetDisplayName(EPin.C1), EPin.C1 },
                    { EnumTypeConverter.GetDisplayName(EPin.C2), EPin.C2 },
                    { EnumTypeConverter.GetDisplayName(EPin.C3), EPin.C3 },
                    { EnumTypeConverter.GetDisplayName(EPin.C4), EPin.C4 },
                    { EnumTypeConverter.GetDisplayName(EPin.C5), EPin.C5 },
                    { EnumTypeConverter.GetDisplayName(EPin.C6), EPin.C6 },
                    { EnumTypeConverter.GetDisplayName(EPin.C7), EPin.C7 },
                    { EnumTypeConverter.GetDisplayName(EPin.C8), EPin.C8 },
                };

            // Bound to Pin on the command itself, so a selection goes through the Pin setter and
            // triggers the bound refresh.
            var contacts = new ComboBoxPropertyField
                ("Pin",
                    "Contact",
                    PropertyHelper<CSeqRisingFallingEdge>.GetProperty(t => t.Pin),
                    this, this)
                {
                    PossibleValues = pins,
                    DefaultValue = EnumTypeConverter.GetDisplayName(Pin)
                };

            return new List<PropertyField> { contacts, _tgUpDownField, _thUpDownField };
        }

        private void UpdateMinMaxEdges()
        {
            // Returns quietly when GetProperties has not yet created the fields.
            if (_tgUpDownField == null 
                || _thUpDownField == null 
                || RisingFallingEdge == null)
            {
                return;
            }
            _tgUpDownField.MinValue = RisingFallingEdge.ParameterRisingEdgeMin;
            _tgUpDownField.MaxValue = RisingFallingEdge.ParameterRisingEdgeMax;
            _thUpDownField.MinValue = RisingFallingEdge.ParameterFallingEdgeMin;
            _thUpDownField.MaxValue = RisingFallingEdge.ParameterFallingEdgeMax;
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var cloned = new CSeqRisingFallingEdge();
            // The clone's constructor makes its own parameter object, and Copy transfers the
            // values.
            cloned.RisingFallingEdge.Copy(RisingFallingEdge);
            return cloned;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Uses the field directly; a false return marks the result as failed.
            if (!ExecuteNativeCommand(_fallingEdge, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
